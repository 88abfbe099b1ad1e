using System.Collections.Generic;

/// <summary>
/// 配置行：一行配置数据，按列名取值
/// </summary>
public class Config
{
    public string Id { get; private set; }
    private Dictionary<string, string> datas;

    /// <summary>
    /// Init must run first: before it datas is null and GetData throws.
    /// </summary>
    public void Init(string id, Dictionary<string, string> datas)
    {
        Id = id;
        this.datas = datas;
    }

    /// <summary>
    /// 获取指定列的值，不存在的列返回null
    /// </summary>
    /// <param name="column">列名</param>
    /// <returns></returns>
    public string GetData(string column)
    {
        string value;
        datas.TryGetValue(column, out value);
        return value;
    }
}
