/*
 * Holds enemy roles on battlefield squares. OnItemInit builds the model only when the role has
 * none, attaches an enemy HP bar, sets the Monster camp and adds the role to
 * BattleCenter.EnemyRoles; OnItemExit destroys any card and model, clears the square and removes
 * the role from that list. Clicking an occupied square broadcasts its role for the info panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyGrid : BaseGrid
{
    public EnemyGrid(GridHandler grid, string key) : base(grid, key) {
        FixedPos = new Vector3(0,0.5f,0);
    }

    public override void OnItemInit(object item) {
        base.OnItemInit(item);

        Role r = (Role)Item;

        if (r.Model == null)
        {
            r.InitModel(Grid.transform.position + FixedPos,Grid.transform.rotation);
        }
        Vector3 targetPos=r.Model.transform.position+new Vector3(0,1,0);
        (BattleInfoCenter.Instance.NewInfo("EnemyRoleBar",eInfoType.Hp,Camera.main.WorldToScreenPoint(targetPos)) as HpInfo).SetParam(r);

        r.Camp = eCamp.Monster;
        Singleton<BattleCenter>.Instance.EnemyRoles.Add(r);
    }

    public override void OnGridClick()
    {
        base.OnGridClick();
        if (Item!=null)
        {
            Role role=Item as Role;
            Singleton<KS_MsgCenter>.Instance.SendMessage("刷新角色信息",role);
        }
    }

    //角色出列
    public override void OnItemExit() {
        Role r = (Role)Item;
        if (r.Card != null)
        {
            GameObject.Destroy(r.Card);
        }
        if (r.Model != null)
        {
            GameObject.Destroy(r.Model);
            // OnDestory is invoked only when a model existed to destroy.
            r.OnDestory?.Invoke();
        }
        Item = null;
        Singleton<BattleCenter>.Instance.EnemyRoles.Remove(r);
    }
}
