/*
 * Scene component that gives UI_Center its screen prefabs and parent nodes, registers itself as
 * Instance and survives scene loads.
 */
using Beacon.Logic;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// UI中心使用的场景脚本（提供界面预制体列表与挂载节点）
/// </summary>
public class UI_CenterMono : MonoBehaviour
{
    public List<GameObject> List;

    public  Transform[] Nodes;

    public static UI_CenterMono Instance { get; private set; }

    private RectTransform m_rectTransform;
    public RectTransform RectTransform => m_rectTransform;

    private void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();
        Instance = this;

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// UI_Center uses index 0 as the parent of hidden screens and 1 for shown ones. An index
    /// outside Nodes throws.
    /// </summary>
    public Transform GetNode(int index)
    {
        return Nodes[index];
    }


}
