/*
 * An abstract slot that ties a scene GridHandler to a string key and an untyped held item. The
 * constructor links the handler back to this slot, and subclasses override the empty enter, check,
 * exit and click hooks.
 */
using UnityEngine;
/// <summary>
/// 槽基类
/// </summary>
public abstract class BaseGrid
{
    public GridHandler Grid { get; private set; }
    public object Item { get; set; }
    public string Key { get; private set; }
    protected Vector3 FixedPos;

    public BaseGrid(GridHandler grid, string key)
    {
        grid.Grid = this;
        this.Grid = grid;
        this.Key = key;
    }
    public virtual void OnItemInit(object item)
    {
        Item = item;
    }
    public virtual void OnGridEnter(BaseGrid grid)
    {
    }
    public virtual void OnGridCheck()
    {
    }
    public virtual void OnItemExit()
    {
    }
    public virtual void OnGridClick()
    {
    }
}
