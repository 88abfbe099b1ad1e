/*
 * Plays the whole game end to end. Each test runs fresh host processes through GameRun, sometimes
 * after writing a save, and sends a script of wait, show, click and drag commands. It then reads
 * the printed dump: Screens splits the output at each "scene: " header, and Values picks the
 * "path: value" lines whose path ends with a given suffix. Model lines give positions as "(x, y,
 * z)". Because xUnit makes a new instance of the class for each test, every test gets its own
 * GameRun and save folder, which Dispose deletes.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>The running game, one process a test, driven by the host's commands.</summary>
public class GameTests : IDisposable
{
    // The logo plays 1.5 s and waits 2 s, the battle starts 1 s after its scene and the shop opens 1.25 s later.
    const string Start = "wait 6\n";
    /// <summary>
    /// Prefixes of the spawned panels' paths, combined with child names such as Level or
    /// Slot0/Name.
    /// </summary>
    const string Status = "UI_PlayerStatus(Clone)/";
    const string Shop = "UI_Shop(Clone)/";
    const string Bench = "UI_KeepGrids(Clone)/";

    /// <summary>
    /// Each test owns one run, and with it one save folder shared by every Play call in that test.
    /// </summary>
    readonly GameRun run = new GameRun();

    public void Dispose() => run.Dispose();

    /// <summary>What each `show` printed for paths ending in <paramref name="path"/>, in order.</summary>
    static string[] Values(string output, string path) => output.Split('\n')
        .Where(l => l.Contains(path + ": "))
        .Select(l => l.Substring(l.IndexOf(path + ": ") + path.Length + 2).Trim()).ToArray();

    /// <summary>
    /// Text before the first header is dropped, so screens[0] is the first show.
    /// </summary>
    static string[] Screens(string output) => output.Split("scene: ").Skip(1).ToArray();

    /// <summary>
    /// The Name of each of the five shop slots from the screen, joined by commas; a slot without a
    /// Name line leaves an empty entry.
    /// </summary>
    static string ShopNames(string screen) => string.Join(",", Enumerable.Range(0, 5).Select(i => Values(screen, Shop + "Slot" + i + "/Name").FirstOrDefault()));

    [Fact]
    public void StartShowsTheLogoThenTheBattleWithANewRun()
    {
        // The first show runs before any wait, so it still sees the logo scene.
        string output = run.Play("show\n" + Start + "show");
        var screens = Screens(output);
        Assert.StartsWith("Logo", screens[0]);
        Assert.StartsWith("Battle", screens[1]);
        // Startup logs each table it reads and the ads banner request.
        Assert.Contains("读取配置:role", output);
        Assert.Contains("[ads] banner", output);
        Assert.Equal("Lv.1", Values(screens[1], Status + "Level").Single());
        Assert.Equal("40", Values(screens[1], Status + "HealthValue").Single());
        Assert.Equal("2", Values(screens[1], Status + "GoldValue").Single());
        Assert.Equal("0/1", Values(screens[1], Status + "Count").Single());
        Assert.Equal("Wave:1/15", Values(screens[1], "UI_Time(Clone)/Wave").Single());
        Assert.Equal("Warrior,Warrior,Warrior,Warrior,Warrior", ShopNames(screens[1]));
    }

    [Fact]
    public void TextsFollowTheSystemLanguage()
    {
        // The LANG handed to the process picks the text language: zh_CN gives the Chinese wave
        // label and en_US the English one.
        Assert.Contains("UI_Time(Clone)/Wave: 波次:1/15", run.Play(Start + "show", "zh_CN.UTF-8"));
        Assert.Contains("UI_Time(Clone)/Wave: Wave:1/15", run.Play(Start + "show", "en_US.UTF-8"));
    }

    [Fact]
    public void ARoundCountsDownFightsPaysAndBringsTheNextWave()
    {
        // A role with id 103 on board square 4 gives the player a side in the fight.
        run.Save(board: "4:103");
        string output = run.Play(Start + "show\nwait 2\nshow\nclick UI_Time(Clone)/Skip\nwait 1\nshow\nwait 25\nshow");
        var times = Values(output, "UI_Time(Clone)/Time").Select(int.Parse).ToArray();
        // The countdown falls by exactly the two seconds waited between the first two shows.
        Assert.True(times[1] == times[0] - 2, string.Join(",", times));
        var screens = Screens(output);
        // One second after Skip, the stage banner announces the battle.
        Assert.Equal("Battle Start", Values(screens[2], "UI_StageAnim(Clone)/Banner").Single());
        Assert.Contains("[audio] Battle_Win", output);
        Assert.Equal("Wave:2/15", Values(screens[3], "UI_Time(Clone)/Wave").Single());
        // After the won fight, the next wave begins with gold risen from 2 to 4.
        Assert.Equal("4", Values(screens[3], Status + "GoldValue").Single());
    }

    [Fact]
    public void TheShopDrawsFromTheSavedSeedRedrawsForTwoGoldAndTheLockKeepsIt()
    {
        // Level 8 with 10 gold and an unlocked shop drawn from seed 7; the first run only records
        // the shop that this save draws.
        run.Save(level: 8, gold: 10, locked: false, seed: 7);
        string first = run.Play(Start + "show");
        string output = run.Play(Start + "show\nclick " + Shop + "Refresh\nshow\nclick " + Shop + "Lock\nclick UI_Time(Clone)/Skip\nwait 6\nshow");
        var screens = Screens(output);
        // The same save draws the same shop, from more than one rarity at level 8.
        Assert.Equal(ShopNames(Screens(first)[0]), ShopNames(screens[0]));
        Assert.True(ShopNames(screens[0]).Split(',').Distinct().Count() > 1);
        // Refresh draws a different shop and costs 2, taking the gold from 10 to 8.
        Assert.NotEqual(ShopNames(screens[0]), ShopNames(screens[1]));
        Assert.Equal("8", Values(screens[1], Status + "GoldValue").Single());
        // With the lock on, the shop drawn after the refresh is still there once the next wave has
        // started.
        Assert.Equal(ShopNames(screens[1]), ShopNames(screens[2]));
    }

    [Fact]
    public void BuyingPaysTheRareIntoTheFirstFreeSlotOrWarns()
    {
        // Bench slot 0 is taken and the shop holds ids 101 to 501, with 4 gold.
        run.Save(bench: "0:101", shops: "101,201,301,401,501", gold: 4);
        string output = run.Play(Start + "click " + Shop + "Slot1/Buy\nwait 1\nclick " + Shop + "Slot3/Buy\nshow");
        // Buying slot 1 costs 2, taking the gold from 4 to 2, and the Archer lands in Keep1, the
        // first free bench slot.
        Assert.Equal("2", Values(output, Status + "GoldValue").Single());
        Assert.Equal("[Icon_Archer]", Values(output, Bench + "Keep1/RoleCard(Clone)/Icon").Single());
        Assert.Contains("Not enough gold", output);
        // The slot 3 purchase is refused for lack of gold, so its Knight stays in the shop.
        Assert.Equal("Knight", Values(output, Shop + "Slot3/Name").Single());
        // The bought slot no longer shows the role's fate skill name.
        Assert.DoesNotContain(output.Split('\n'), l => l.Contains(Shop + "Slot1/") && l.Contains("UI_FateSkillName"));

        // All eight bench slots are filled, so buying is refused and the gold stays at 10.
        run.Save(bench: "0:101,1:101,2:101,3:101,4:101,5:101,6:101,7:101", gold: 10);
        output = run.Play(Start + "click " + Shop + "Slot0/Buy\nshow");
        Assert.Contains("The bench is full", output);
        Assert.Equal("10", Values(output, Status + "GoldValue").Single());
    }

    [Fact]
    public void RolesDragBetweenBenchAndBoardAndSwap()
    {
        run.Save(bench: "0:101,1:201");
        string output = run.Play(Start + "click " + Shop + "Close\ndrag " + Bench + "Keep0 Board/Player/4\nshow\n" +
            "drag Board/Player/4 " + Bench + "Keep1\nshow");
        var screens = Screens(output);
        // Board square 4 puts the model at (4.0, 0.5, 4.0), and the count shows one of one allowed
        // at level 1.
        Assert.Contains("model Warrior(Clone) at (4.0, 0.5, 4.0)", screens[0]);
        Assert.Empty(Values(screens[0], Bench + "Keep0/RoleCard(Clone)/Icon"));
        Assert.Equal("1/1", Values(screens[0], Status + "Count").Single());
        // Dropping the Archer on the occupied square swaps them: the Archer stands on the board
        // and the Warrior goes back to bench slot Keep1.
        Assert.Contains("model Archer(Clone) at (4.0, 0.5, 4.0)", screens[1]);
        Assert.DoesNotContain("model Warrior(Clone) at (4.0, 0.5, 4.0)", screens[1]);
        Assert.Equal("[Icon_Warrior]", Values(screens[1], Bench + "Keep1/RoleCard(Clone)/Icon").Single());
    }

    [Fact]
    public void ThreeLevelOneRolesOnTheBoardMergeIntoTheLevelTwoRole()
    {
        // Two 101 Warriors already stand on the board and the third waits on the bench, at level
        // 3.
        run.Save(board: "4:101,5:101", bench: "0:101", level: 3);
        string output = run.Play(Start + "drag " + Bench + "Keep0 Board/Player/6\nwait 1\nshow");
        Assert.Contains("合成高级卡片", output);
        Assert.Contains("[audio] Battle_LevelUp", output);
        Assert.DoesNotContain("[audio] Battle_Miss", output);
        var screen = Screens(output).Last();
        // Only one Warrior model is left on the z = 4 row, and its bar shows two star lines.
        Assert.Single(screen.Split('\n'), l => l.StartsWith("model Warrior") && l.Contains(", 0.5, 4.0)"));
        Assert.Equal(2, Values(screen, "PlayerRoleBar(Clone)/Star1").Length + Values(screen, "PlayerRoleBar(Clone)/Star0").Length);
        // The merged role counts as one of the three allowed at level 3.
        Assert.Equal("1/3", Values(screen, Status + "Count").Single());
    }

    [Fact]
    public void SellingPaysHalfTheLevelRoundedUp()
    {
        run.Save(bench: "0:103,1:101", gold: 2);
        string output = run.Play(Start + "drag " + Bench + "Keep0 " + Bench + "Sell\nshow\ndrag " + Bench + "Keep1 " + Bench + "Sell\nshow");
        // Gold goes from 2 to 4 to 5: the first sale pays 2 and the second pays 1.
        Assert.Equal(new[] { "4", "5" }, Values(output, Status + "GoldValue"));
        // After both sales, no role card is left anywhere.
        Assert.Empty(Values(Screens(output).Last(), "RoleCard(Clone)/Icon"));
    }

    [Fact]
    public void BuyingExperiencePaysFiveAndLevelsUp()
    {
        run.Save(gold: 7);
        string output = run.Play(Start + "click " + Bench + "Exp\nshow\nclick " + Bench + "Exp\nshow");
        // The first purchase takes the level to 4; the second is refused, so both shows print Lv.4
        // and gold 2.
        Assert.Equal(new[] { "Lv.4", "Lv.4" }, Values(output, Status + "Level"));
        Assert.Equal(new[] { "2", "2" }, Values(output, Status + "GoldValue"));
        // At level 4 the board count allows four roles.
        Assert.Equal("0/4", Values(output, Status + "Count").First());
        Assert.Contains("Not enough gold", output);

        // At the level cap nothing is sold.
        run.Save(gold: 7, level: 10);
        output = run.Play(Start + "click " + Bench + "Exp\nshow");
        // At level 10 the click does nothing and the gold stays at 7.
        Assert.Equal("7", Values(output, Status + "GoldValue").Single());
    }

    [Fact]
    public void TheFightRunsUntilOneSideIsDeadAndTheDeadComeBack()
    {
        run.Save(board: "4:101", level: 1);
        string output = run.Play(Start + "click UI_Time(Clone)/Skip\nwait 4\nshow\nwait 30\nshow");
        var screens = Screens(output);
        // The two warriors walked toward each other and hit: health and power bars moved, damage popped up.
        var z = screens[0].Split('\n').Where(l => l.StartsWith("model Warrior")).Select(l => l.Split(", ")[2]).ToArray();
        // Neither model still stands on its starting row, z = 7 for one and z = 4 for the other.
        Assert.NotEqual(new[] { "7.0)", "4.0)" }, z);
        Assert.Contains(Values(screens[0], "PlayerRoleBar(Clone)/Hp"), v => float.Parse(v) < 1);
        Assert.Contains(Values(screens[0], "EnemyRoleBar(Clone)/Power"), v => float.Parse(v) > 0);
        Assert.NotEmpty(Values(screens[0], "Info_Damage(Clone)/Text"));
        Assert.Contains("[audio] Battle_", output);
        // Next wave: the player's role stands on its square again at full health.
        Assert.Contains("model Warrior(Clone) at (4.0, 0.5, 4.0) Ground", screens[1]);
        // A health bar of 1.00 shows the player's role back at full health.
        Assert.Equal("1.00", Values(screens[1], "PlayerRoleBar(Clone)/Hp").Single());
    }

    [Fact]
    public void ALostRoundCostsHealthAndPaysInterestAndWaveIncome()
    {
        run.Save(gold: 10);
        string output = run.Play(Start + "click UI_Time(Clone)/Skip\nwait 5\nshow");
        Assert.Contains("[audio] Battle_Lose", output);
        // 10 + a tenth of 10 + 1 for wave 1, and one health for the level-1 enemy left standing.
        Assert.Equal("12", Values(output, Status + "GoldValue").Single());
        Assert.Equal("39", Values(output, Status + "HealthValue").Single());
        // The round also raises the level from 1 to 2.
        Assert.Equal("Lv.2", Values(output, Status + "Level").Single());
    }

    [Fact]
    public void GameOverOffersARestartAndSettingsRestartToo()
    {
        // With 1 health left on wave 3, losing the round ends the game.
        run.Save(hp: 1, gold: 20, wave: 3);
        string output = run.Play(Start + "click UI_Time(Clone)/Skip\nwait 5\nshow\nclick UI_GameResult(Clone)/Defeat/Restart\nwait 3\nshow\n" +
            "click UI_KeepGrids(Clone)/Exp\nclick " + Status + "Settings\nclick UI_Setting(Clone)/Restart\nwait 3\nshow");
        var screens = Screens(output);
        Assert.Equal("0", Values(screens[0], Status + "HealthValue").Single());
        // The defeat panel reports wave 4.
        Assert.Equal("4", Values(screens[0], "UI_GameResult(Clone)/Defeat/Wave").Single());
        // The Exp purchase made just before the Settings restart does not survive it: both screens
        // after a restart show a fresh run with no defeat panel.
        foreach (var screen in screens.Skip(1))
        {
            Assert.Equal("40", Values(screen, Status + "HealthValue").Single());
            Assert.Equal("2", Values(screen, Status + "GoldValue").Single());
            Assert.Equal("Lv.1", Values(screen, Status + "Level").Single());
            Assert.Equal("Wave:1/15", Values(screen, "UI_Time(Clone)/Wave").Single());
            Assert.Empty(Values(screen, "UI_GameResult(Clone)/Defeat/Wave"));
        }
    }

    [Fact]
    public void TheDetailPanelShowsARoleFromTheShopOrTheBoard()
    {
        run.Save(board: "4:401", shops: "201,201,201,201,201");
        string output = run.Play(Start + "click " + Shop + "Slot0/Detail\nshow\nclick UI_RoleDetail(Clone)/Skill1\nshow\n" +
            "click UI_RoleDetail(Clone)/Close\nclick " + Shop + "Close\nclick Board/Player/4\nshow\n" +
            "click UI_RoleDetail(Clone)/Close\nclick Board/Enemy/4\nwait 0.1\nshow");
        var screens = Screens(output);
        // The shop's Archer shows 450 health and its icon.
        Assert.Equal("450", Values(screens[0], "UI_RoleDetail(Clone)/Attrs/Health/value").Single());
        Assert.Contains("[Icon_Archer]", screens[0]);
        // Clicking Skill1 switches the skill shown in the panel.
        Assert.NotEqual(Values(screens[0], "UI_RoleDetail(Clone)/SkillName").Single(), Values(screens[1], "UI_RoleDetail(Clone)/SkillName").Single());
        // Clicking the Knight on board square 4 opens the same panel with its own 900 health.
        Assert.Equal("900", Values(screens[2], "UI_RoleDetail(Clone)/Attrs/Health/value").Single());
        Assert.Equal("Knight", Values(screens[2], "UI_RoleDetail(Clone)/Name").Single());
        // The wave-1 enemy Warrior hits with its scaled Attack, 50 x 0.86.
        Assert.Equal("43", Values(screens[3], "UI_RoleDetail(Clone)/Attrs/Attack/value").Single());
    }

    [Fact]
    public void TheRunIsSavedAfterEachFightAndANewStartContinuesIt()
    {
        // No save is written first: the first process starts a new run, buys slot 0 and loses the
        // fight, which writes the save.
        run.Play(Start + "click " + Shop + "Slot0/Buy\nwait 1\nclick UI_Time(Clone)/Skip\nwait 5");
        string output = run.Play(Start + "show");
        // A second process continues that save: wave 2, the bought Warrior on the bench and one
        // health lost.
        Assert.Equal("Wave:2/15", Values(output, "UI_Time(Clone)/Wave").Single());
        Assert.Equal("[Icon_Warrior]", Values(output, Bench + "Keep0/RoleCard(Clone)/Icon").Single());
        Assert.Equal("39", Values(output, Status + "HealthValue").Single());
    }
}
