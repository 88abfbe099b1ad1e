using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 配置表：以首列(Xml为Id属性)为键的配置行集合
/// </summary>
public class CfgData<T> : ConfigCtr where T : Config, new()
{
    private Dictionary<string, T> datas = new Dictionary<string, T>();

    public Dictionary<string, T>.KeyCollection Keys { get { return datas.Keys; } }
    public Dictionary<string, T>.ValueCollection Values { get { return datas.Values; } }

    /// <summary>
    /// 由文本表构造：首行为列名，其后每行一条配置，空行跳过
    /// </summary>
    /// <param name="lines">Beacon.Logic.Config.ReadfileByData的结果</param>
    public CfgData(List<string[]> lines)
    {
        // An unreadable or empty table gives an empty set.
        if (lines == null || lines.Count == 0) return;
        string[] columns = lines[0];
        for (int i = 1; i < lines.Count; i++)
        {
            string[] line = lines[i];
            if (line[0].Trim() == "") continue;
            Dictionary<string, string> row = new Dictionary<string, string>();
            // Fields missing at the end of a row read as empty.
            for (int j = 0; j < columns.Length; j++)
            {
                row[columns[j]] = j < line.Length ? line[j] : "";
            }
            Add(line[0], row);
        }
    }

    /// <summary>
    /// 由Xml节点构造：每个元素一条配置，属性为列
    /// </summary>
    public CfgData(XmlNodeList xmlNodeList)
    {
        LoadCfg(xmlNodeList);
    }

    protected override void LoadFunc(XmlElement element)
    {
        Dictionary<string, string> row = new Dictionary<string, string>();
        foreach (XmlAttribute attr in element.Attributes)
        {
            row[attr.Name] = attr.Value;
        }
        string id = element.GetAttribute("Id");
        if (id == "") return;
        Add(id, row);
    }

    void Add(string id, Dictionary<string, string> row)
    {
        T cfg = new T();
        cfg.Init(id, row);
        datas[id] = cfg;
    }

    /// <summary>
    /// 获取配置，不存在时返回null
    /// </summary>
    public T GetCfgData(string key)
    {
        T cfg;
        datas.TryGetValue(key, out cfg);
        return cfg;
    }

    public bool ContainsCfg(string key)
    {
        // A null key (e.g. a missing column) is simply not contained.
        return key != null && datas.ContainsKey(key);
    }
}
