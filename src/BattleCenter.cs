/*
 * Runs one auto-battler run as a loop of three stages: waiting with a shop, attacking, and result.
 * BattleCenter is a singleton that owns the stage table, the role lists and the grids, and it
 * reads and writes its progress through a BattleData object that lives inside the saved player
 * data. BattleMono registers the scene's grid nodes into that singleton when it wakes. WaitStage
 * counts down, refreshes the shop, spawns the current wave's enemies and then hands over to the
 * attack stage. Gold, experience, the shop and win or loss rewards all pass through BattleCenter
 * so that the UI messages fire with each change.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Central battle state and rules. Roles move from PlayerRoles or EnemyRoles into DyingRoles when
/// they die, and leave DyingRoles through ClearRole.
/// </summary>
public class BattleCenter : Singleton<BattleCenter>
{

    /// <summary>
    /// One instance per stage, built once in the constructor. ChangeBattleStage and Update index it
    /// by CurrentStage, so CurrentStage must be one of its keys.
    /// </summary>
    private Dictionary<eBattleStage, BattleStage> BattleStage;                          //阶段
    public eBattleStage CurrentStage { get; set; }                                      //当前阶段
    public BattleData BattleData { get; set; }                                          //战斗数据
    public List<Role> PlayerRoles;                                                      //玩家角色
    public List<Role> EnemyRoles;                                                       //敌人角色
    public List<Role> DyingRoles;                                                       //濒死角色
    public GridCenter GridCenter { get; set; }                                          //网格中心

    /// <summary>
    /// Returns a new list, so callers can filter or reorder the result without touching the live
    /// role lists. Any camp other than Player gets the player roles as targets.
    /// </summary>
    public List<Role> GetTargetRoles(eCamp camp)
    {
        if (camp == eCamp.Player) return new List<Role>(EnemyRoles);
        else return new List<Role>(PlayerRoles);
    }
    /// <summary>
    /// Copies the camp's own list in the same way. Any non-Player camp is treated as the enemy
    /// side.
    /// </summary>
    public List<Role> GetFriendRoles(eCamp camp)
    {
        if (camp == eCamp.Player) return new List<Role>(PlayerRoles);
        else return new List<Role>(EnemyRoles);
    }

    //构造阶段
    public BattleCenter()
    {
        // Only Wait, Attack and Result have stage objects, so switching to any other stage value
        // throws on lookup.
        BattleStage = new Dictionary<eBattleStage, BattleStage>()
        {
            { eBattleStage.Wait,new WaitStage()},
            { eBattleStage.Attack,new AttackStage()},
            { eBattleStage.Result,new ResultStage()}
        };
        GridCenter = new BattleGridCenter();
        PlayerRoles = new List<Role>();
        EnemyRoles = new List<Role>();
        DyingRoles = new List<Role>();
    }
    /// <summary>
    /// 开始战斗
    /// </summary>
    public void StartBattle()
    {
        // Empties the role lists and the grid bookkeeping before rebuilding them, so a restart
        // does not keep roles from the previous run.
        PlayerRoles.Clear();
        EnemyRoles.Clear();
        DyingRoles.Clear();
        GridCenter.Clear();

        // Any role still sitting on a grid has its scene objects destroyed and is detached, so no
        // model or card outlives the battle it belonged to.
        foreach (var grid in GridCenter.Grids.Values)
        {
            if (grid.Item != null)
            {
                Role role = (Role)grid.Item;
                if (role.Model != null) GameObject.Destroy(role.Model);
                if (role.Card != null) GameObject.Destroy(role.Card);
                grid.OnItemExit();
            }
        }

        // A saved run is rebuilt from its stored role ids. Without one, a fresh run for chapter
        // "1" is created and attached to the save.
        GameDataManager.Instance.Load();
        if (GameDataManager.Instance.gameData.playerdata.BattleData != null)
        {
            BattleData = GameDataManager.Instance.gameData.playerdata.BattleData;
            // Slot i of the saved PlayerRoles array goes onto PlayerGrids[i], so the grid list
            // must have at least as many entries as any filled slot index. Null or empty ids mark
            // empty slots.
            for (int i = 0; i < BattleData.PlayerRoles.Length; i++)
            {
                if (BattleData.PlayerRoles[i] != null && BattleData.PlayerRoles[i] != "")
                {
                    Role role = new Role();
                    role.OnInit(GameCenter.Instance.GetConfig("role", BattleData.PlayerRoles[i]));
                    GridCenter.PlayerGrids[i].OnItemInit(role);
                }
            }
            // Benched roles also get a card object at their keep grid's position, which board
            // roles do not get here.
            for (int i = 0; i < BattleData.KeepRoles.Length; i++)
            {
                if (BattleData.KeepRoles[i] != null && BattleData.KeepRoles[i] != "")
                {
                    Role role = new Role();
                    role.OnInit(GameCenter.Instance.GetConfig("role", BattleData.KeepRoles[i]));
                    role.CreatCard(GridCenter.KeepGrids[i].Grid.transform.position);
                    GridCenter.KeepGrids[i].OnItemInit(role);
                }
            }
        }
        else
        {
            BattleData = new BattleData("1");
            GameDataManager.Instance.gameData.playerdata.BattleData = BattleData;
        }

        // CurrentStage is set to Wait first so that ChangeBattleStage ends a stage that exists in
        // the table. WaitStage.OnStageEnd is empty, so this effectively only starts the wait
        // stage.
        CurrentStage = eBattleStage.Wait;
        ChangeBattleStage(eBattleStage.Wait);

        Singleton<KS_MsgCenter>.Instance.SendMessage("刷新生命值");
    }
    /// <summary>
    /// 切换阶段
    /// </summary>
    public void ChangeBattleStage(eBattleStage stage)
    {
        // The outgoing stage is ended before CurrentStage changes and the new stage is started
        // afterwards, so each stage sees a matched start and end.
        BattleStage[CurrentStage].OnStageEnd();
        CurrentStage = stage;
        BattleStage[CurrentStage].OnStageStart();
    }
    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        // The stage ticks first and then every role on both sides. Dying roles keep updating until
        // ClearRole removes them.
        BattleStage[CurrentStage]?.OnStageUpdate();
        for (int i = 0; i < PlayerRoles.Count; i++)
        {
            PlayerRoles[i].Update();
        }
        for (int i = 0; i < EnemyRoles.Count; i++)
        {
            EnemyRoles[i].Update();
        }
        for (int i = 0; i < DyingRoles.Count; i++)
        {
            DyingRoles[i].Update();
        }
    }
    /// <summary>
    /// 角色死亡
    /// </summary>
    /// <param name="role">角色</param>
    public void OnRoleDead(Role role)
    {
        // Deaths outside the attack stage are ignored, so roles removed during setup or results do
        // not trigger a result.
        if(CurrentStage != eBattleStage.Attack) return;
        if (PlayerRoles.Contains(role))
        {
            // The role is moved rather than dropped, so it keeps receiving Update calls while in
            // DyingRoles.
            DyingRoles.Add(role);
            PlayerRoles.Remove(role);
        }
        else if (EnemyRoles.Contains(role))
        {
            DyingRoles.Add(role);
            EnemyRoles.Remove(role);
        }
        // The result stage starts as soon as either side has no living roles left. A dead role
        // that was in neither list can still trigger it if a side is already empty.
        if(PlayerRoles.Count <= 0 || EnemyRoles.Count <= 0)
        {
            ChangeBattleStage(eBattleStage.Result);
        }
    }
    /// <summary>
    /// 角色彻底死亡
    /// </summary>
    /// <param name="role">角色</param>
    public void ClearRole(Role role)
    {
        if (DyingRoles.Contains(role))
        {
            DyingRoles.Remove(role);
        }
    }

    //战斗结算
    /// <summary>
    /// 战斗结算
    /// </summary>
    public void BattleResult()
    {
        // Interest is 10% of current gold, rounded down. For example, 37 gold gives floor(3.7) =
        // 3, before the wave bonus from LevelGolds is added.
        int count = Mathf.FloorToInt(BattleData.Gold * BattleData.GoldRate);
        count += MathG.GetMaxValueInDic(BattleData.Wave, BattleData.LevelGolds);
        // Surviving enemies mean a loss. Each survivor deals damage equal to its config Level.
        if (EnemyRoles.Count > 0)     //失败
        {
            int damage = 0;
            foreach (var enemy in EnemyRoles)
            {
                damage += int.Parse(enemy.Config.GetData("Level"));
            }
            count += MathG.GetMaxValueInDic(BattleData.LoseCount, BattleData.LoseGolds);

            // A loss resets the win streak and extends the loss streak. The next reward lookup
            // uses the updated count.
            BattleData.WinCount = 0;
            BattleData.LoseCount += 1;

            BattleData.Hp -= damage;
            // Hp is clamped so it never goes below zero. NextTurnCheck treats 0 as game over.
            if (BattleData.Hp < 0) BattleData.Hp = 0;
            Singleton<KS_MsgCenter>.Instance.SendMessage("刷新生命值");
            foreach (var enemy in EnemyRoles)
            {
                if (!enemy.PropertyGroup.IsDead) enemy.SetState(eActionState.Cheer);
            }
            foreach (var player in PlayerRoles)
            {
                if (!player.PropertyGroup.IsDead) player.SetState(eActionState.Idle);
            }
            AudioManager.Instance.PlayOnce("Battle_Lose");
        }
        else                        //胜利
        {
            count += MathG.GetMaxValueInDic(BattleData.WinCount, BattleData.WinGolds);
            // A win pays one extra coin on top of the streak bonus.
            count += 1;

            BattleData.LoseCount = 0;
            BattleData.WinCount += 1;
            foreach (var player in PlayerRoles)
            {
                if (!player.PropertyGroup.IsDead) player.SetState(eActionState.Cheer);
            }
            foreach (var enemy in EnemyRoles)
            {
                if (!enemy.PropertyGroup.IsDead) enemy.SetState(eActionState.Idle);
            }
            AudioManager.Instance.PlayOnce("Battle_Win");
        }
        // Keeps the reward from pushing gold over the cap of 100. For example, 95 gold and a
        // reward of 8 becomes 5, and gold already over 100 gets 0.
        if (count + BattleData.Gold > 100) count = Mathf.Max(0, 100 - BattleData.Gold);
        AddCoin(count);
        // Every battle gives 1 experience and advances the wave, whatever the outcome. The save
        // happens after all of these changes.
        AddExp(1);
        BattleData.Wave += 1;
        GameDataManager.Instance.Save();
    }
    /// <summary>
    /// 下回合检查
    /// </summary>
    public void NextTurnCheck()
    {
        // Wave was already advanced by BattleResult, so Wave greater than Waves.Length means the
        // last wave has been fought. Hp is checked first, so losing on the final wave still ends
        // in defeat.
        if (BattleData.Hp <= 0) GameLose();
        else if (BattleData.Wave > BattleData.Waves.Length) GameWin();
        else ChangeBattleStage(eBattleStage.Wait);
    }
    /// <summary>
    /// 游戏胜利
    /// </summary>
    public void GameWin() => Singleton<KS_MsgCenter>.Instance.SendMessage("游戏胜利");
    /// <summary>
    /// 游戏失败
    /// </summary>
    public void GameLose() => Singleton<KS_MsgCenter>.Instance.SendMessage("游戏失败");

    //商店
    /// <summary>
    /// 刷新商店
    /// </summary>
    public void FreshShop()
    {
        // The global Unity random state is saved and restored around the shop draw, so seeding it
        // here does not disturb random numbers used elsewhere. The same saved seed reproduces the
        // same five draws.
        var tempState = Random.state;
        Random.InitState(GameDataManager.Instance.gameData.playerdata.BattleData.ShopRandomSeed);
        //卡池抽卡
        for (int i = 0; i < 5; i++)
        {
            int level = 1;
            // Picks a rarity tier from the player's level. Each Prioritys list sums to 100, so a
            // roll of 0 to 99 always stops inside the list. For example, at Level 3 a roll of 97
            // fails 60 (37 left) and 35 (2 left) and stops at 5, which gives tier 3.
            int roll = Random.Range(0, 100);
            for (int j = 0; j < BattleData.Prioritys[BattleData.Level].Count; j++)
            {
                if (roll < BattleData.Prioritys[BattleData.Level][j]) break;
                roll -= (int)BattleData.Prioritys[BattleData.Level][j];
                level += 1;
            }
            // Each id in the tier appears as many times as its pool count, which makes the draw
            // weighted by copies. All counts start at 4.
            List<string> ids = new List<string>();
            foreach (var item in BattleData.CardPool[level].Keys)
            {
                for (int j = 0; j < BattleData.CardPool[level][item]; j++)
                {
                    ids.Add(item);
                }
            }
            string id = ids[Random.Range(0, ids.Count)];
            BattleData.Shops[i] = id;
            Singleton<KS_MsgCenter>.Instance.SendMessage("刷新商店栏位", i);
        }
        // The next seed comes from the advanced random state and is stored in the save, so the
        // following refresh gives a different shop.
        GameDataManager.Instance.gameData.playerdata.BattleData.ShopRandomSeed = Random.state.GetHashCode();
        Random.state = tempState;
        // Any refresh clears the lock. WaitStage skips the automatic refresh only while this is
        // true.
        BattleData.Locked = false;
    }

    //按钮回调
    /// <summary>
    /// 按钮：重启游戏
    /// </summary>
    public void Btn_Restart()
    {
        // Starts a new chapter "1" run with a seed taken from the current millisecond (0 to 999),
        // saves it, and then rebuilds the battle through StartBattle.
        BattleData = new BattleData("1");
        GameDataManager.Instance.gameData.playerdata.BattleData = BattleData;
        GameDataManager.Instance.gameData.playerdata.BattleData.ShopRandomSeed = System.DateTime.Now.Millisecond;
        GameDataManager.Instance.Save();
        StartBattle();
    }
    /// <summary>
    /// 按钮：买经验
    /// </summary>
    public void Btn_AddExp()
    {
        // The level check comes first, so at level 10 no gold is taken. Otherwise 5 gold buys 5
        // experience.
        if (BattleData.Level < 10 && RemoveCoin(5)) AddExp(5);
    }
    /// <summary>
    /// 按钮：刷新商店
    /// </summary>
    public void Btn_FreshShop()
    {
        // The shop only refreshes and reopens if the 2 gold was actually paid.
        if (RemoveCoin(2))
        {
            FreshShop();
            Singleton<UI_Center>.Instance.Open("UI_Shop");
        }
    }

    /// <summary>
    /// 购买角色
    /// </summary>
    /// <param name="index">栏位索引</param>
    public void BuyGrid(int index, Vector3 pos)
    {
        Role role = new Role();
        role.OnInit(GameCenter.Instance.GetConfig("role", BattleData.Shops[index]));
        // The price is the role's Rare value. Gold is only taken once a free bench slot is found,
        // so a full bench costs nothing.
        var rare = int.Parse(role.Config.GetData("Rare"));
        bool bought = false;
        foreach (var item in GridCenter.KeepGrids)
        {
            if (item.Item == null)
            {
                // If gold is short, RemoveCoin shows its own warning and the method exits with the
                // shop slot unchanged.
                if (!RemoveCoin(rare)) return;
                role.CreatCard(pos);
                item.OnItemInit(role);
                // Clearing the shop slot and sending the slot-refresh message lets the UI show
                // that the slot is empty.
                BattleData.Shops[index] = null;
                Singleton<KS_MsgCenter>.Instance.SendMessage("刷新商店栏位", index);
                bought = true;
                break;
            }
        }
        if (!bought)
        {
            Singleton<KS_MsgCenter>.Instance.SendMessage("行为阻挡");
            BattleInfoCenter.Instance.PopInfo("Info_WarnMessage", TextManager.GetText("UI_FullGrids"));
        }
    }
    /// <summary>
    /// 出售角色
    /// </summary>
    /// <param name="role">角色</param>
    public void SellGrid(Role role)
    {
        Singleton<KS_MsgCenter>.Instance.SendMessage("刷新上阵数量");
        var level = int.Parse(role.Config.GetData("Level"));
        if (role.Card != null)
        {
            GameObject.Destroy(role.Card);
        }
        // The refund is half the role's level, rounded up. For example, level 1 gives 1, level 2
        // gives 1 and level 3 gives 2.
        var coin = Mathf.CeilToInt(level / 2f);
        AddCoin(coin);
    }

    //金币经验
    /// <summary>
    /// 获得经验
    /// </summary>
    /// <param name="count">获得数量</param>
    public void AddExp(int count)
    {
        // At max level the method returns before any experience or messages, so experience stops
        // growing at 10.
        if (BattleData.Level >= 10) return;
        BattleData.Exp += count;
        int preLevel = BattleData.Level;
        while (BattleData.Level < 10 && BattleData.Exp >= BattleData.ExpLevels[BattleData.Level]) BattleData.Level += 1;
        // The level-related refresh message is only sent when at least one level was gained.
        if (BattleData.Level > preLevel) Singleton<KS_MsgCenter>.Instance.SendMessage("刷新上阵数量");
        Singleton<KS_MsgCenter>.Instance.SendMessage("获得经验", count);
        Singleton<KS_MsgCenter>.Instance.SendMessage("刷新经验等级");
    }
    /// <summary>
    /// 获得金币
    /// </summary>
    /// <param name="count">获得金币</param>
    public void AddCoin(int count)
    {
        BattleData.Gold += count;
        // Gold is capped at 100. The gain message still reports the requested amount even when the
        // cap cut it.
        if(BattleData.Gold > 100) BattleData.Gold = 100;
        Singleton<KS_MsgCenter>.Instance.SendMessage("刷新金币");
        Singleton<KS_MsgCenter>.Instance.SendMessage("获得金币", count);
    }
    /// <summary>
    /// 移除金币
    /// </summary>
    /// <param name="count">消耗数量</param>
    /// <returns>移除是否成功</returns>
    public bool RemoveCoin(int count)
    {
        // On a shortage, gold is left unchanged, a no-gold warning pops up and a blocking message
        // is sent, so callers only need the return value.
        if (BattleData.Gold >= count)
        {
            BattleData.Gold -= count;
            Singleton<KS_MsgCenter>.Instance.SendMessage("消耗金币", count);
            Singleton<KS_MsgCenter>.Instance.SendMessage("刷新金币");
            return true;
        }
        else
        {
            BattleInfoCenter.Instance.PopInfo("Info_WarnMessage", TextManager.GetText("UI_NoGold"));
            Singleton<KS_MsgCenter>.Instance.SendMessage("行为阻挡");
            return false;
        }
    }
    /// <summary>
    /// 是否可以支持相应数额的消耗
    /// </summary>
    /// <param name="count">检查数额</param>
    /// <returns>能否支持</returns>
    public bool CheckCoin(int count)
    {
        // The same test as RemoveCoin, but with no side effects or warnings.
        return BattleData.Gold >= count;
    }

    /// <summary>
    /// 战斗方向
    /// </summary>
    /// <param name="camp">阵营</param>
    /// <returns>方向</returns>
    public Vector3 BattleDirection(eCamp camp)
    {
        switch (camp)
        {
            case eCamp.Player: return Vector3.forward;
            case eCamp.Monster: return Vector3.back;
        }
        // Any camp other than Player or Monster faces right.
        return Vector3.right;
    }


}
/// <summary>
/// Saved per-run progress plus fixed rule tables. The tables are marked XmlIgnore, so they are
/// rebuilt by the constructors rather than saved.
/// </summary>
public class BattleData
{
    /// <summary>
    /// Used when the data is deserialized. It builds only the rule tables and the card pool, and
    /// the saved properties fill the rest.
    /// </summary>
    public BattleData()
    {
        GoldRate = 0.1f;
        ExpLevels = new Dictionary<int, int>()
        {
            { 1,   1 }, { 2,   2 },
            { 3,   4 }, { 4,   8 }, { 5,  16 },
            { 6,  32 }, { 7,  56 }, { 8,  88 },
            { 9, 128 }
        };
        LevelGolds = new Dictionary<int, int>()
        {
            {  1, 1 },  { 2, 2 },
            {  5, 3 },  {10, 4 }, { 15, 5 }
        };
        WinGolds = new Dictionary<int, int>()
        {
            { 3, 1 },
            { 6, 2 },
            { 9, 3 },
            { 12, 4 }
        };
        LoseGolds = new Dictionary<int, int>()
        {
            { 3, 1 },
            { 5, 2 },
            { 7, 3 },
            { 9, 4 }
        };
        Prioritys = new Dictionary<int, List<float>>()
        {
            { 1,  new List<float>(){ 100 } },
            { 2,  new List<float>(){ 70, 30 } },
            { 3,  new List<float>(){ 60, 35, 5 } },
            { 4,  new List<float>(){ 50, 35, 15 } },
            { 5,  new List<float>(){ 40, 35, 23, 2 } },
            { 6,  new List<float>(){ 33, 30, 30, 7 } },
            { 7,  new List<float>(){ 30, 30, 30, 10 } },
            { 8,  new List<float>(){ 24, 30, 30, 15, 1 } },
            { 9,  new List<float>(){ 22, 30, 25, 20, 3 } },
            { 10, new List<float>(){ 19, 25, 25, 25, 6 } }
        };
        CardPool = new Dictionary<int, Dictionary<string, int>>
        {
            { 1, new Dictionary<string, int>() },
            { 2, new Dictionary<string, int>() },
            { 3, new Dictionary<string, int>() },
            { 4, new Dictionary<string, int>() },
            { 5, new Dictionary<string, int>() }
        };
        // Only level-1 roles enter the pool, with 4 copies each, grouped by their Rare value. Rare
        // must be 1 to 5 to match a pool key.
        foreach (Config item in GameCenter.Instance.GetConfigGroups("role", true))
        {
            if (int.Parse(item.GetData("Level")) != 1) continue;
            var index = int.Parse(item.GetData("Rare"));
            CardPool[index][item.Id] = 4;
        }
    }
    /// <summary>
    /// Starts a fresh run for the given chapter. The wave list comes from the chapter config's
    /// "Waves" entry, split on ';'.
    /// </summary>
    public BattleData(string id)
    {
        GoldRate = 0.1f;
        ExpLevels = new Dictionary<int, int>()
        {
            { 1,   1 }, { 2,   2 },
            { 3,   4 }, { 4,   8 }, { 5,  16 },
            { 6,  32 }, { 7,  56 }, { 8,  88 },
            { 9, 128 }
        };
        LevelGolds = new Dictionary<int, int>()
        {
            {  1, 1 },  { 2, 2 },
            {  5, 3 },  {10, 4 }, { 15, 5 }
        };
        WinGolds = new Dictionary<int, int>()
        {
            { 3, 1 },
            { 6, 2 },
            { 9, 3 },
            { 12, 4 }
        };
        LoseGolds = new Dictionary<int, int>()
        {
            { 3, 1 },
            { 5, 2 },
            { 7, 3 },
            { 9, 4 }
        };
        Prioritys = new Dictionary<int, List<float>>()
        {
            { 1,  new List<float>(){ 100 } },
            { 2,  new List<float>(){ 70, 30 } },
            { 3,  new List<float>(){ 60, 35, 5 } },
            { 4,  new List<float>(){ 50, 35, 15 } },
            { 5,  new List<float>(){ 40, 35, 23, 2 } },
            { 6,  new List<float>(){ 33, 30, 30, 7 } },
            { 7,  new List<float>(){ 30, 30, 30, 10 } },
            { 8,  new List<float>(){ 24, 30, 30, 15, 1 } },
            { 9,  new List<float>(){ 22, 30, 25, 20, 3 } },
            { 10, new List<float>(){ 19, 25, 25, 25, 6 } }
        };
        CardPool = new Dictionary<int, Dictionary<string, int>>
        {
            { 1, new Dictionary<string, int>() },
            { 2, new Dictionary<string, int>() },
            { 3, new Dictionary<string, int>() },
            { 4, new Dictionary<string, int>() },
            { 5, new Dictionary<string, int>() }
        };

        ChapterId = id;
        Config config = GameCenter.Instance.GetConfig("chapter", ChapterId);
        Waves = config.GetData("Waves").Split(';');
        // The array sizes set the limits used elsewhere: 5 shop slots (FreshShop fills exactly 5),
        // 30 board slots and 8 bench slots.
        Shops = new string[5];
        PlayerRoles = new string[10 * 3];
        KeepRoles = new string[8];

        // Starting values are level 1, 40 Hp, 2 gold and wave 1. Wave is 1-based because WaitStage
        // reads Waves[Wave - 1].
        Level = 1;
        Hp = 40;
        Gold = 2;
        Wave = 1;
        Locked = false;

        foreach (Config item in GameCenter.Instance.GetConfigGroups("role", true))
        {
            if (int.Parse(item.GetData("Level")) != 1) continue;
            var index = int.Parse(item.GetData("Rare"));
            CardPool[index][item.Id] = 4;
        }
    }
    public string ChapterId { get; set; }                                           //章节id
    public int Hp { get; set; }                                                     //生命值
    public int Gold { get; set; }                                                   //金币
    public int Exp { get; set; }                                                    //经验
    public int Level { get; set; }                                                  //级别
    public int Wave { get; set; }                                                   //波次
    public int WinCount { get; set; }                                               //连胜  
    public int LoseCount { get; set; }                                              //连败
    /// <summary>
    /// The interest rate applied to gold in BattleResult.
    /// </summary>
    public float GoldRate;                                                          //赚钱效率
    public string[] Shops { get; set; }                                             //商店
    public string[] PlayerRoles { get; set; }                                       //我方角色
    public string[] KeepRoles { get; set; }                                         //暂存角色
    public string[] Waves { get; set; }                                             //波次字符串
    public bool Locked { get; set; }                                                //商店锁定
    public int ShopRandomSeed { get; set; }                                         //随机种子
    [System.Xml.Serialization.XmlIgnore]
    public Dictionary<int, int> ExpLevels;                                          //等级及对应经验
    [System.Xml.Serialization.XmlIgnore]
    public Dictionary<int, int> LevelGolds;                                         //等级连续及对应金币奖励
    [System.Xml.Serialization.XmlIgnore]
    public Dictionary<int, int> WinGolds;                                           //胜利连续及对应金币奖励
    [System.Xml.Serialization.XmlIgnore]
    public Dictionary<int, int> LoseGolds;                                          //失败连续及对应金币奖励
    [System.Xml.Serialization.XmlIgnore]
    public Dictionary<int, List<float>> Prioritys;                                  //优先级眼级别对应概率
    [System.Xml.Serialization.XmlIgnore]
    public Dictionary<int, Dictionary<string, int>> CardPool;                       //角色卡池
}
/// <summary>
/// Scene component that holds node references. On Awake it turns the node groups into battle grids
/// for BattleCenter.
/// </summary>
public class BattleMono : MonoBehaviour
{
    public static BattleMono Instance { get; private set; }
    public Material[] Materials;
    public GroupNodes[] GroupNodes;
    public Transform[] Nodes;
    public Color[] RareColors;
    private void Awake()
    {
        Instance = this;
        // GroupNodes[0] holds the player nodes and GroupNodes[1] the enemy nodes, so at least two
        // groups must be set. Each grid is named by its index in the group.
        var playerNodes = GroupNodes[0].Nodes;
        for (int i = 0; i < playerNodes.Length; i++)
        {
            BattleCenter.Instance.GridCenter.PlayerGrids.Add(new BattleGrid(playerNodes[i].GetComponent<GridHandler>(),i.ToString()));
        }
        var enemyNodes = GroupNodes[1].Nodes;
        for (int i = 0; i < enemyNodes.Length; i++)
        {
            BattleCenter.Instance.GridCenter.EnemyGrids.Add(new EnemyGrid(enemyNodes[i].GetComponent<GridHandler>(),i.ToString()));
        }
    }

    private void Start()
    {
        Ads.ShowAds(Ads.AdsType.banner);
    }
    public Transform GetNode(int index)
    {
        return Nodes[index];
    }
    public Transform GetGroupNodes(int a,int b)
    {
        return GroupNodes[a].Nodes[b];
    }
}
[System.Serializable]

public class GroupNodes
{
    public Transform[] Nodes;
}
/// <summary>
/// Base for battle stages. BattleCenter calls start, then update once per frame, then end. time is
/// a per-stage countdown that subclasses set.
/// </summary>
public abstract class BattleStage
{
    public abstract void OnStageStart();
    public abstract void OnStageUpdate();
    public abstract void OnStageEnd();
    protected float time;
}
public class WaitStage : BattleStage
{
    public override void OnStageEnd()
    {
        
    }

    public override void OnStageStart()
    {
        Singleton<UI_Center>.Instance.OpenUIGroupById("Battle");

        // The wait stage lasts 40 seconds, counted down in whole seconds by OnStageUpdate.
        time = 40;

        //玩家行为
        foreach (var item in BattleCenter.Instance.GridCenter.PlayerGrids)
        {
            // Each player grid's role is re-initialised on its own grid, which resets it for the
            // new round.
            if (item.Item != null) item.OnItemInit(item.Item);
        }
        if (!BattleCenter.Instance.BattleData.Locked) BattleCenter.Instance.FreshShop();

        //情景构造
        foreach (var item in BattleCenter.Instance.GridCenter.EnemyGrids)
        {
            // Last round's enemies are removed before the new wave is placed.
            if (item.Item != null) item.OnItemExit();
        }
        // Wave is 1-based. NextTurnCheck only comes back here while Wave is no more than
        // Waves.Length, so the index stays in range.
        string wave = BattleCenter.Instance.BattleData.Waves[BattleCenter.Instance.BattleData.Wave - 1];
        // Each key is an enemy role id, and its value is the index of the enemy grid it goes on.
        var enemys = MathG.ListValues(GameCenter.Instance.GetConfig("wave", wave).GetData("Enemys"));
        foreach (var item in enemys.Keys)
        {
            Role role = new Role();
            role.OnInit(GameCenter.Instance.GetConfig("role", item));
            // Enemies scale by (85 + Wave)%. For example, wave 1 gives 0.86, so 200 health becomes
            // 172. Current health is set to the new maximum so enemies start full, and attack is
            // scaled by the same rate.
            float rate = (85f + BattleCenter.Instance.BattleData.Wave) / 100f;
            role.PropertyGroup.Propertys[ePropertyType.Health] = Mathf.Round(role.PropertyGroup.Propertys[ePropertyType.Health] * rate);
            role.PropertyGroup.DynamicPropertys[ePropertyType.Health] = role.PropertyGroup.Propertys[ePropertyType.Health];
            role.PropertyGroup.Propertys[ePropertyType.Attack] = Mathf.Round(role.PropertyGroup.Propertys[ePropertyType.Attack] * rate);
            BattleCenter.Instance.GridCenter.EnemyGrids[enemys[item]].OnItemInit(role);
        }

        //信息
        Singleton<KS_MsgCenter>.Instance.SendMessage("刷新经验等级");
        Singleton<KS_MsgCenter>.Instance.SendMessage("刷新上阵数量");
        Singleton<KS_MsgCenter>.Instance.SendMessage("刷新金币");
        Singleton<KS_MsgCenter>.Instance.SendMessage("刷新收入");
        Singleton<KS_MsgCenter>.Instance.SendMessage("刷新波次信息", BattleCenter.Instance.BattleData.Wave + "/" + BattleCenter.Instance.BattleData.Waves.Length);
        Singleton<KS_MsgCenter>.Instance.SendMessage("进入等待阶段");

        // Both timers are reset here because the same WaitStage object is reused every round.
        timeC = 0;
        stageTime = 0;
    }

    float timeC;
    float stageTime;
    public override void OnStageUpdate()
    {
        // timeC builds up frame time and gives back one second for each tick. This keeps the
        // leftover fraction, so the countdown does not drift.
        timeC += Time.deltaTime;
        // The shop opens once, 1.25 seconds after the stage starts. stageTime stops growing after
        // that, so this block does not run again.
        if (stageTime < 1.25f)
        {
            stageTime += Time.deltaTime;
            if (stageTime >= 1.25f)
            {
                Singleton<UI_Center>.Instance.Close("UI_StageAnim");
                Singleton<UI_Center>.Instance.Open("UI_Shop");
            }
        }
        if (timeC >= 1)
        {
            time--;
            timeC--;
            Singleton<KS_MsgCenter>.Instance.SendMessage("等待倒计时", time);
            // The attack stage starts when the countdown reaches zero.
            if (time <= 0)
            {
                BattleCenter.Instance.ChangeBattleStage(eBattleStage.Attack);
            }
        }

    }

}
