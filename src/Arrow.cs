/*
 * A singleton arrow hint that is hidden on Awake, shown at the drag's start point by StartDrag,
 * stretched and turned on each drag update by OnDraging, and reset and hidden by EndDrag.
 */
using UnityEngine;
/// <summary>
/// 操作提示
/// </summary>
public class Arrow : MonoBehaviour
{
    public static Arrow Instance;

    RectTransform rt;
    Vector3 angleV3;

    private void Awake()
    {
        Instance = this;
        this.gameObject.SetActive(false);
        rt = this.GetComponent<RectTransform>();
        angleV3 = new Vector3(0, 0, 0);
    }

    public void StartDrag(Vector3 imageBgPosition)
    {
        this.gameObject.SetActive(true);
        this.transform.position = imageBgPosition;
    }

    /// <summary>
    /// 传入两个参数，指定图片方法
    /// </summary>
    public void OnDraging(float distance, float angle)
    {
        // The height is divided by the local y scale so the drawn length matches distance: a
        // distance of 200 at scale 2 gives a height of 100. Subtracting 90 means an angle of 90
        // gives zero rotation.
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, distance / this.transform.localScale.y);
        angleV3.z = angle - 90;
        this.transform.localRotation = Quaternion.Euler(angleV3);
    }

    public void EndDrag()
    {
        this.gameObject.SetActive(false);
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, 0);
        this.transform.localRotation = Quaternion.identity;
    }
}
