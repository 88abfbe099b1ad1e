/*
 * Player battlefield square that places, swaps and removes roles and keeps BattleData.PlayerRoles
 * in step, using the square's index in PlayerGrids as the slot. Dropping a role here swaps it with
 * the square it came from, or just moves it when this square is empty. Placing a role builds its
 * model and HP bar, registers it with BattleCenter, and merges it with two other squares holding
 * the same role id into the config named by Next. Messages toggle node 0, the square display, and
 * node 1, the check highlight.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using Beacon.Logic;

public class BattleGrid : BaseGrid
{
    /// <summary>
    /// Each instance subscribes its own handlers, so every battle square reacts to each broadcast.
    /// </summary>
    public BattleGrid(GridHandler grid, string key) : base(grid, key) {
        FixedPos = new Vector3(0,0.5f,0);

        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("显示战场格子",(msg)=>
        {
            grid.GetNode(0).gameObject.SetActive(true);
        });

        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("隐藏战场格子",(msg)=>
        {
            grid.GetNode(0).gameObject.SetActive(false);
        });

        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("清空检查格子",(msg) => {
            grid.GetNode(1).gameObject.SetActive(false);
        });

    }

    //防置格子
    public override void OnItemInit(object item) {
        base.OnItemInit(item);

        Role r=(Role)Item;
        int index = Singleton<BattleCenter>.Instance.GridCenter.PlayerGrids.IndexOf(this);
        Singleton<BattleCenter>.Instance.BattleData.PlayerRoles[index]=r.Config.Id;

        // A role still shown as a card first flies the card to the square's screen position, and
        // the model is built only in the completion callback.
        if (r.Card != null)
        {
            Pointer.Instance.ReturnGrid(this,r.Card.transform,Camera.main.WorldToScreenPoint(Grid.transform.position+FixedPos),InitRoleModel);
        }
        else
        {
            InitRoleModel();
        }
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

    //防置角色
    public override void OnGridEnter(BaseGrid grid) {
        // grid is the square the role is dragged from. This square takes grid's role, and grid
        // takes this square's previous role if there was one.
        // Captured before any exit, because OnItemExit clears Item.
        object dragged = grid.Item;
        if (Item != null) {
            object own = Item;
            //1.角色出列
            OnItemExit();

            //2.区分格子类型,桌面角色表面生成卡牌
            if (grid is KeepGrid)
            {
                Role ownRole=own as Role;
                ownRole.CreatCard(Camera.main.WorldToScreenPoint(grid.Grid.transform.position));
            }
            //3.拖出格子使用本格角色
            grid.OnItemInit(own);
            //4.本格使用拖入的角色
            OnItemInit(dragged);
        } else {
            //2.拖出格子角色出列
            grid.OnItemExit();
            //3.本格使用拖入的角色
            OnItemInit(dragged);
        }
    }

    //角色出列
    public override void OnItemExit() {
        // Item is cleared first, so callers that still need the role must read Item before
        // calling, as OnGridEnter and the merge do.
        Role r = (Role)Item;
        Item = null;

        Singleton<BattleCenter>.Instance.PlayerRoles.Remove(r);

        EffectCenter.Instance.NewEffect("VFX_PickUp",r.Model);
        AudioManager.Instance.PlayOnceSingle("Battle_Miss",0.2f);
        // The model is destroyed before OnDestory runs, and the BattleData slot is then nulled so
        // the saved layout drops this role.
        GameObject.Destroy(r.Model);
        r.OnDestory?.Invoke();

        //将信息同步给配置
        int index = Singleton<BattleCenter>.Instance.GridCenter.PlayerGrids.IndexOf(this);

        Singleton<BattleCenter>.Instance.BattleData.PlayerRoles[index]=null;

        Singleton<KS_MsgCenter>.Instance.SendMessage("刷新上阵数量");
    }

    //初始化角色模型
    void InitRoleModel(){
        Role r = Item as Role;
        r.InitModel(Grid.transform.position + FixedPos,Grid.transform.rotation);

        Vector3 targetPos=r.Model.transform.position+new Vector3(0,1,0);
        (BattleInfoCenter.Instance.NewInfo("PlayerRoleBar",eInfoType.Hp,Camera.main.WorldToScreenPoint(targetPos)) as HpInfo).SetParam(r);

        //初始化角色属性
        r.Camp = eCamp.Player;
        // A role placed again is not listed twice, nor left among the dying.
        Singleton<BattleCenter>.Instance.ClearRole(r);
        if (!Singleton<BattleCenter>.Instance.PlayerRoles.Contains(r))
        {
            Singleton<BattleCenter>.Instance.PlayerRoles.Add(r);
        }

        //查询是否可以合成
        string nextId = r.Config.GetData("Next");
        // Merging needs a Next config. The scan stops at three: this square plus the first two
        // others with the same Id, so with four copies on the board only three merge.
        if (Singleton<GameCenter>.Instance.HasConfig("role",nextId))
        {
            List<BaseGrid> sameRole=new List<BaseGrid>();
            sameRole.Add(this);

            foreach (BaseGrid item in Singleton<BattleCenter>.Instance.GridCenter.PlayerGrids)
            {
                if (item.Item !=null && item !=this)
                {
                    if ((item.Item as Role).Config.Id == r.Config.Id)
                    {
                        sameRole.Add(item);
                    }

                    if (sameRole.Count >= 3)
                    {
                        break;
                    }
                }
            }

            if (sameRole.Count >= 3)
            {
                Debug.Log("合成高级卡片");

                Role build=new Role();
                build.OnInit(Singleton<GameCenter>.Instance.GetConfig("role",nextId));

                // The partners are read before their exits clear Item; GameObject.Destroy takes
                // effect at the end of the frame, so their models can still anchor the effects
                // below.
                Role roleOne=(Role)sameRole[1].Item;
                Role roleTwo=(Role)sameRole[2].Item;
                sameRole[1].OnItemExit();
                sameRole[2].OnItemExit();
                OnItemExit();

                GameObject.Destroy(r.Model);

                // The merged role goes through the same placement path, so it can set off a
                // further merge.
                OnItemInit(build);

                EffectCenter.Instance.NewEffect("VFX_BuildMiss",roleOne.Model);
                EffectCenter.Instance.NewEffect("VFX_BuildMiss",roleTwo.Model);
                EffectCenter.Instance.NewEffect("VFX_LevelUp",build.Model);
                // Stops the pickup sound queued by the exits so the level-up sound plays alone.
                if (AudioManager.Instance.CheckAudioSingle("Battle_Miss"))
                {
                    AudioManager.Instance.StopAudioSingle("Battle_Miss");
                }
                AudioManager.Instance.PlayOnceSingle("Battle_LevelUp",0.2f);
            }
        }

        // The born sound is skipped while a level-up sound is pending or still holding its slot.
        if (!AudioManager.Instance.CheckAudioSingle("Battle_LevelUp"))
        {
            AudioManager.Instance.PlayOnceSingle("Battle_Born",0.2f);
        }

        

        EffectCenter.Instance.NewEffect("VFX_Born",r.Model);

        r.PropertyGroup.ResetPropertys();
        r.PropertyGroup.ResetDynamicPropertys();

        Singleton<KS_MsgCenter>.Instance.SendMessage("刷新上阵数量");
    }

    /// <summary>
    /// The broadcast clears node 1 on every battle square and node 0 on every sell square, so only
    /// this square's highlight stays on.
    /// </summary>
    public override void OnGridCheck()
    {
        //关闭其他格子检查
        Singleton<KS_MsgCenter>.Instance.SendMessage("清空检查格子");

        Grid.GetNode(1).gameObject.SetActive(true);
    }
}
