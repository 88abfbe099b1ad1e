/*
 * Loads assets by id from one Resources folder and caches each one found in this instance; a
 * missing asset logs a warning, returns null and is not cached, so every later call for it tries
 * the load again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源组：按id读取Resources下某个文件夹中的资源，读过的资源被缓存
/// </summary>
public class RscData<T> where T : Object
{
    private string folder;
    private Dictionary<string, T> rscs = new Dictionary<string, T>();

    public RscData(string folder)
    {
        this.folder = folder;
    }

    /// <summary>
    /// 获取资源，不存在时返回null
    /// </summary>
    /// <param name="id">资源名（不含扩展名）</param>
    public T GetRsc(string id)
    {
        T rsc;
        // Unity's overloaded == makes a destroyed cached asset count as null, so it is loaded
        // again.
        if (!rscs.TryGetValue(id, out rsc) || rsc == null)
        {
            rsc = Resources.Load(folder + "/" + id) as T;
            if (rsc == null)
            {
                Debug.LogWarning("缺少资源:" + folder + "/" + id);
                return null;
            }
            rscs[id] = rsc;
        }
        return rsc;
    }
}
