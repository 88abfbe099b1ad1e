/*
 * Scene singleton that creates skills and projectiles and ticks every registered projectile each
 * frame; a second instance throws in Awake. NewSkill builds a skill by reflection from the Class
 * name in its config. NewProjectile instantiates a prefab under Node_Projectile, wraps it in a
 * handler picked by type and registers it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillCenter : MonoBehaviour
{
    public static SkillCenter Instance{get;private set;}

    public Transform Node_Projectile;

    public List<PrjHandlerBase> Projectiles{get;private set;}
    private void Awake() {
        if (Instance==null)
        {
            Instance=this;
            Projectiles=new List<PrjHandlerBase>();
        }
        else
        {
            throw new System.Exception("技能控制中心重复");
        }
    }

    private void Update() {
        // Count is read on each pass, so projectiles added during an update are ticked in the same
        // frame.
        for (int i = 0; i < Projectiles.Count; i++)
        {
            Projectiles[i].Update();
        }
    }



    //获取指定技能实例
    public BaseSkill NewSkill(string id){
        Config skillConfig=Singleton<GameCenter>.Instance.GetConfig("skill",id);
        BaseSkill skill=null;
        try
        {
            // Type.GetType returns null for an unknown name, so CreateInstance throws and the
            // catch rethrows with the class name.
            skill =(BaseSkill)System.Activator.CreateInstance(System.Type.GetType(skillConfig.GetData("Class")));
        }
        catch
        {
            throw new System.Exception("技能id错误"+skillConfig.GetData("Class"));
        }
        
        return skill;
    }

    //获取指定飞行道具实例
    public PrjHandlerBase NewProjectile(ePrjType ePrj,string prjName,Vector3 pos,Quaternion rota)
    {
        PrjHandlerBase prj;
        switch (ePrj)
        {
            case ePrjType.RangePrj:
            prj=new RangePrj();
            break;
            case ePrjType.DelayPrj:
            prj=new DelayPrj();
            break;
            // Any other type throws before a prefab is instantiated.
            default:
            throw new System.Exception("未指定飞行道具类型");
        }

        Debug.Log(prjName);

        prj.Projectile=Instantiate(ResourceManager.LoadPrefabSync(prjName),pos,rota,Node_Projectile).transform;
        Projectiles.Add(prj);
        return prj;
    }

    public PrjHandlerBase NewProjectile(ePrjType ePrj,string prjName,Transform node)
    {
        return NewProjectile(ePrj,prjName,node.position,node.rotation);
    }
}
