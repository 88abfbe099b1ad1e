/*
 * Builds the persistent keep slots and the sell slot, and registers them with the grid centre. It
 * also wires the shop button and the add-experience button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 常驻格子界面
/// </summary>
public class UI_KeepGrids : UI_HandlerBase
{
    public UI_KeepGrids(UI_Prefab p) : base(p)
    {
    }

    public override void Close()
    {
    }

    public override void Init()
    {
        // 初始化常驻格子
        List<GameObject> keepGoList = Prefab.GetListGroup(0).List;
      
        // Each slot becomes a KeepGrid named by its index, so the first slot is "0" and KeepGrids
        // keeps the prefab list order.
        for (int i = 0; i < keepGoList.Count; i++)
        {
            BattleCenter.Instance.GridCenter.KeepGrids.Add(new KeepGrid(keepGoList[i].GetComponent<GridHandler>(), i.ToString()));
            IconGridHandler gridHandler = keepGoList[i].GetComponent<IconGridHandler>();
            // Beginning a press on an icon hands its grid straight to Pointer.StartDrag, which
            // cancels if the grid holds no item. A click goes directly to the grid's click
            // handler.
            gridHandler.DelBegin = (p) =>
            {
                Pointer.Instance.StartDrag(gridHandler.Grid);
            };

            gridHandler.DelClick = (p) =>
            {
                BaseGrid grid = gridHandler.Grid;
                if(grid != null) grid.OnGridClick();
            };
        }

        Prefab.GetNode(0).GetComponent<Button>().onClick.AddListener(() =>
        {
            UI_Center.Instance.Open("UI_Shop");
        });

        Prefab.GetNode(1).GetComponent<Button>().onClick.AddListener(() =>
        {
            BattleCenter.Instance.Btn_AddExp();
        });

        // Node 2 is registered as the sell grid, named "0".
        var sellGrid = Prefab.GetNode(2).GetComponent<GridHandler>();
        BattleCenter.Instance.GridCenter.SellGrid = new SellGrid(sellGrid, "0");
    }

    public override void Open()
    {
    }
}
