using UnityEngine;

/// <summary>
/// A bench slot. Its role is held as a card, and the occupant's config Id is kept at this grid's
/// index in KeepGrids within BattleData.KeepRoles.
/// </summary>
public class KeepGrid : BaseGrid
{
    public KeepGrid(GridHandler grid, string key) : base(grid, key)
    {
    }

    //放置卡牌
    public override void OnItemInit(object item)
    {
        base.OnItemInit(item);

        Role r = (Role)Item;
        int index = Singleton<BattleCenter>.Instance.GridCenter.KeepGrids.IndexOf(this);
        Singleton<BattleCenter>.Instance.BattleData.KeepRoles[index] = r.Config.Id;

        // Bench slots are UI, so their position is already a screen point.
        Pointer.Instance.ReturnGrid(this, r.Card.transform, Grid.transform.position, null);
    }

    public override void OnGridClick()
    {
        base.OnGridClick();
        if (Item != null)
        {
            Role role = Item as Role;
            Singleton<KS_MsgCenter>.Instance.SendMessage("刷新角色信息", role);
        }
    }

    //放置角色
    public override void OnGridEnter(BaseGrid grid)
    {
        // grid is the slot or square the role is dragged from; dropping it back on itself changes
        // nothing.
        if (grid == this) return;

        Role dragged = (Role)grid.Item;
        object own = Item;

        //1.本格角色出列
        if (own != null) OnItemExit();

        //2.拖出的角色出列，桌面角色失去模型并生成卡牌
        grid.OnItemExit();
        if (!(grid is KeepGrid))
        {
            dragged.CreatCard(Camera.main.WorldToScreenPoint(grid.Grid.transform.position));
        }

        //3.拖出格子使用本格原有角色
        if (own != null) grid.OnItemInit(own);

        //4.本格使用拖入的角色
        OnItemInit(dragged);
    }

    //角色出列
    public override void OnItemExit()
    {
        // The card stays with the role; whoever takes the role moves or destroys it.
        Item = null;
        int index = Singleton<BattleCenter>.Instance.GridCenter.KeepGrids.IndexOf(this);
        Singleton<BattleCenter>.Instance.BattleData.KeepRoles[index] = null;
    }
}
