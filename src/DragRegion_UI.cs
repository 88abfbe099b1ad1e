/*
 * Tags a drag area with the eRoleRegion value assigned to it.
 */
using UnityEngine;

/// <summary>
/// 拖拽的区域
/// </summary>

public class DragRegion_UI : MonoBehaviour
{
    public eRoleRegion Region;

    public void OnTriggerEnter2D(Collider2D collision)
    {

    }
}
