/*
 * Holds the board's slots: a name-keyed dictionary of all grids, the player, enemy and keep lists,
 * and one sell slot. Clear walks the three lists. For each occupied slot it destroys the role's
 * model and card objects and calls the slot's exit hook. The grids themselves stay in their lists
 * and in the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 槽中心基类
/// </summary>
public abstract class GridCenter
{
    /// <summary>
    /// 所有槽
    /// </summary>
    public Dictionary<string, BaseGrid> Grids { get; set; }
    /// <summary>
    /// 角色槽
    /// </summary>
    public List<BaseGrid> PlayerGrids { get; set; }
    /// <summary>
    /// 敌人槽
    /// </summary>
    public List<BaseGrid> EnemyGrids { get; set; }
    /// <summary>
    /// 备战槽
    /// </summary>
    public List<BaseGrid> KeepGrids { get; set; }
    /// <summary>
    /// 售出槽
    /// </summary>
    public BaseGrid SellGrid { get; set; }

    public GridCenter()
    {
        Grids = new Dictionary<string, BaseGrid>();
        PlayerGrids = new List<BaseGrid>();
        EnemyGrids = new List<BaseGrid>();
        KeepGrids = new List<BaseGrid>();
    }

    public void AddGrid(string name, BaseGrid grid)
    {
        // Indexer assignment replaces an earlier grid with the same name instead of throwing, as
        // Add would.
        Grids[name] = grid;
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    public void Clear()
    {
        ClearGrids(PlayerGrids);
        ClearGrids(EnemyGrids);
        ClearGrids(KeepGrids);
    }
    private void ClearGrids(List<BaseGrid> list)
    {
        foreach (var item in list)
        {
            if (item.Item != null)
            {
                // Every occupied slot is taken to hold a Role; any other item type throws
                // InvalidCastException here.
                Role role = (Role)item.Item;
                if (role.Model != null)
                {
                    GameObject.Destroy(role.Model);
                }
                if (role.Card != null)
                {
                    GameObject.Destroy(role.Card);
                }
                item.OnItemExit();
            }
        }
    }
}
