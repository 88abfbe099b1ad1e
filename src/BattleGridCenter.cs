/// <summary>
/// 战斗槽中心
/// </summary>
public class BattleGridCenter : GridCenter
{
}
