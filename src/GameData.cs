using UnityEngine;
/// <summary>
/// 玩家数据
/// </summary>
public class GameData
{
    public string key;
    /// <summary>
    /// Each GameData builds its own PlayerData rather than sharing another instance.
    /// </summary>
    public PlayerData playerdata = new PlayerData();
}
