/*
 * A player profile singleton with an id, a display name set to a default, a level id and battle
 * data.
 */
using UnityEngine;
/// <summary>
/// 玩家数据
/// </summary>
public class PlayerData : Singleton<PlayerData>
{
    public int id;
    public string name;

    public int LevelId;
    public BattleData BattleData;
    public PlayerData()
    {
        name = "无名";
    }
}
