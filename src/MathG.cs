/*
 * Shared static helpers for table lookups and lists: a floor search in an int-keyed map, parsing
 * of semicolon-separated id:index text, and destroying a list's objects before clearing it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 通用计算
/// </summary>
public static class MathG
{
    /// <summary>
    /// 取不大于key的最大键对应的值，没有时为0
    /// 例：键1,2,5,10,15，key为7时取键5的值
    /// </summary>
    public static int GetMaxValueInDic(int key, Dictionary<int, int> dic)
    {
        int maxKey = int.MinValue;
        int value = 0;
        foreach (var item in dic)
        {
            // The >= lets a key of int.MinValue itself be chosen. With keys 1, 2, 5, 10 and 15 and
            // key 7, only 1, 2 and 5 pass, and 5 is the largest, so its value is returned. With
            // key 0 none pass and the result is 0.
            if (item.Key <= key && item.Key >= maxKey)
            {
                maxKey = item.Key;
                value = item.Value;
            }
        }
        return value;
    }

    /// <summary>
    /// 解析"id:index;id:index"为id到index的字典，空项跳过
    /// </summary>
    public static Dictionary<string, int> ListValues(string str)
    {
        Dictionary<string, int> values = new Dictionary<string, int>();
        foreach (string item in str.Split(';'))
        {
            if (item.Trim() == "") continue;
            string[] pair = item.Split(':');
            // For example, "a:1; b:2;" gives a→1 and b→2. A part with no colon or a non-integer
            // index throws, and a repeated id keeps its last index.
            values[pair[0].Trim()] = int.Parse(pair[1]);
        }
        return values;
    }

    /// <summary>
    /// 销毁列表中的物体并清空列表
    /// </summary>
    public static void ClearList(List<GameObject> list)
    {
        foreach (var item in list)
        {
            // Entries that are already null are skipped, but the list is still emptied.
            if (item != null) GameObject.Destroy(item);
        }
        list.Clear();
    }
}
