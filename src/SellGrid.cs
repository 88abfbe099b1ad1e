/*
 * Sells a role dropped onto it: the role leaves its source square, gets a card, and the card is
 * flown to this square before BattleCenter.SellGrid runs. It also shows its own check highlight
 * and clears it through the shared message.
 */
using UnityEngine;

public class SellGrid : BaseGrid
{
    public SellGrid(GridHandler grid, string key) : base(grid, key) {
        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("清空检查格子",(msg)=>
        {
            grid.GetNode(0).gameObject.SetActive(false);
        });
    }

    //回收角色
    public override void OnGridEnter(BaseGrid grid) {
        //获取配置删除项
        Role role =(Role)grid.Item;
        grid.OnItemExit();

        //坐在桌子上的角色 直接生成卡片
        if (grid is KeepGrid)
        {
            role.CreatCard(grid.Grid.transform.position);
        }
        else
        {
            role.CreatCard(Camera.main.WorldToScreenPoint(grid.Grid.transform.position));

        }

        //返还格子
        Pointer.Instance.ReturnGrid(this,role.Card.transform,Grid.transform.position+new Vector3(-100,100,0),()=>
        {
            Singleton<BattleCenter>.Instance.SellGrid(role);
        });
    }

    public override void OnGridCheck()
    {
        base.OnGridCheck();
        //关闭其他格子检查
        Singleton<KS_MsgCenter>.Instance.SendMessage("清空检查格子");

        Grid.GetNode(0).gameObject.SetActive(true);
    }
}
