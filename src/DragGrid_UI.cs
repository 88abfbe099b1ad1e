/*
 * Reports through the message center which region and cell index something entered, whenever a 2D
 * trigger touches this grid cell.
 */
using UnityEngine;

/// <summary>
/// 拖动区域中的格子
/// </summary>
public class DragGrid_UI : MonoBehaviour
{
    public eRoleRegion Region;
    public int Index;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        Singleton<KS_MsgCenter>.Instance.SendMessage("拖进区域节点", Region, Index);
    }
}
