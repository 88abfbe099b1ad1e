using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Starts the program's scenes in this process as the player would reach the battle through the Loading scene
/// (GameCenter.LoadScene from the logo), noting what the loading screen showed on the way.
/// </summary>
public class BattleScene
{
    /// <summary>
    /// One entry per stepped frame on which a Loading object with a LoadManager existed; at the
    /// same index, Bars holds the loadbar value, Percents the loadpercent text and CoverWhite the
    /// green channel of initcorver's color.
    /// </summary>
    public readonly List<float> Bars = new List<float>();
    public readonly List<string> Percents = new List<string>();
    public readonly List<float> CoverWhite = new List<float>();

    public BattleScene()
    {
        Host.Reset();
        // Points the persistent data path at a new, uniquely named folder under the temp directory
        // before any scene loads, so each fixture gets a path no earlier run used.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
        Program.RegisterScenes();
        Host.LoadScene(0);
        GameCenter.Instance.LoadScene("Battle");
        // At most 300 frames, ten seconds of game time. The check runs before each step, so the
        // last sample comes from the frame on which CenterMono appeared. If it never appears, the
        // loop just ends and nothing fails here, leaving that to the tests' own checks.
        for (int i = 0; i < 300 && GameObject.Find("CenterMono") == null; i++)
        {
            Step();
            var load = GameObject.Find("Loading")?.GetComponent<LoadManager>();
            if (load == null) continue;
            Bars.Add(load.loadbar.value);
            Percents.Add(load.loadpercent.text);
            CoverWhite.Add(load.initcorver.color.g);
        }
        // Two more seconds, 60 frames, before any test sees the scene.
        Wait(2);
    }

    public static void Step() => Host.Step(1 / 30f);

    /// <summary>
    /// Steps while the index is below seconds × 30, so Wait(0.5f) is 15 frames and Wait(3) is 90; a
    /// fractional product rounds up, so 0.55 s gives 17.
    /// </summary>
    public static void Wait(float seconds)
    {
        for (int i = 0; i < seconds * 30; i++) Step();
    }

    /// <summary>
    /// Swaps Console.Out for a StringWriter only while action runs, and puts the old writer back
    /// even if action throws. It returns everything written in between.
    /// </summary>
    public static string Capture(Action action)
    {
        var old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return output.ToString();
    }
}

/// <summary>
/// xUnit builds one BattleScene for the whole collection and passes that same instance to every
/// test class in it; tests in one collection don't run in parallel with each other.
/// </summary>
[CollectionDefinition("Battle scene")]
public class BattleSceneCollection : ICollectionFixture<BattleScene> { }

[Collection("Battle scene")]
public class BattleSceneTests
{
    readonly BattleScene scene;

    public BattleSceneTests(BattleScene scene)
    {
        this.scene = scene;
    }

    /// <summary>
    /// Builds a role that is not put on any grid square. Its config is read by id, its model stands
    /// at the given x in a row at z = -50, and it is given the Player camp. Each test places its
    /// pair one unit apart, and ten units from the other test's pair.
    /// </summary>
    static Role NewRole(string id, float x)
    {
        var role = new Role();
        role.OnInit(GameCenter.Instance.GetConfig("role", id));
        // Far from the board, so the board's roles never come nearer than the target set here.
        role.InitModel(new Vector3(x, 0.5f, -50), Quaternion.identity);
        role.Camp = eCamp.Player;
        return role;
    }

    /// <summary>
    /// Reads DynamicPropertys, the table Power is also read from, while settings such as Critical
    /// are written to Propertys.
    /// </summary>
    static float Health(Role role) => role.PropertyGroup.DynamicPropertys[ePropertyType.Health];

    [Fact]
    public void TheLoadingSceneFillsItsBarThenTheBattleStarts()
    {
        Assert.NotEmpty(scene.Bars);
        // The bar must still read 0 on the first frame the Loading scene is seen, and 1 on the
        // last sampled frame.
        Assert.Equal(0f, scene.Bars.First());
        Assert.Equal(1f, scene.Bars.Last());
        Assert.Equal("100%", scene.Percents.Last());
        Assert.True(scene.CoverWhite.Last() > 0.5f);
        Assert.Equal(eBattleStage.Wait, BattleCenter.Instance.CurrentStage);
        Assert.NotNull(GameObject.Find("Board"));
    }

    [Fact]
    public void ABasicHitTakesArmorIntoAccountDoublesOnACriticalAndGivesPower()
    {
        // Critical is set to 0 here and to 100 later, which the checks expect to mean no critical
        // and a certain critical.
        var attacker = NewRole("101", 100);
        var target = NewRole("401", 101);
        attacker.PropertyGroup.Target = target;
        attacker.PropertyGroup.Propertys[ePropertyType.Critical] = 0;
        attacker.SkillGroup.Attack.OnSkillStart();
        BattleScene.Wait(0.5f);
        // 50 x 100 / (100 + 35)
        Assert.Equal(900 - 5000f / 135, Health(target), 2);
        Assert.Equal(10, attacker.PropertyGroup.DynamicPropertys[ePropertyType.Power]);
        Assert.Equal("Attack", attacker.Animator.currentState);

        attacker.PropertyGroup.Propertys[ePropertyType.Critical] = 100;
        attacker.SkillGroup.Attack.OnSkillStart();
        BattleScene.Wait(0.5f);
        // The critical hit doubles the 37.04, so 37.04 + 74.07 = 111.11 is taken in all, leaving
        // 788.89.
        Assert.Equal(900 - 3 * 5000f / 135, Health(target), 2);

        // A dead role takes no more damage.
        target.PropertyGroup.SetProperty(ePropertyType.Health, 0);
        attacker.SkillGroup.Attack.OnSkillStart();
        BattleScene.Wait(0.5f);
        Assert.Equal(0, Health(target));
        Assert.Equal(eActionState.Dead, target.CurrentState);
        // Three attacks were started, and power stands at 20, twice the 10 after the first.
        Assert.Equal(20, attacker.PropertyGroup.DynamicPropertys[ePropertyType.Power]);
    }

    [Fact]
    public void FullPowerFiresThePowerSkillWithMagicDamage()
    {
        var attacker = NewRole("101", 110);
        var target = NewRole("401", 111);
        attacker.PropertyGroup.Target = target;
        attacker.SkillGroup.OnBattleStart();
        attacker.SetState(eActionState.Idle);
        // Starting at 95, so the 10 from one hit would overshoot to 105.
        attacker.PropertyGroup.SetProperty(ePropertyType.Power, 95);
        attacker.SkillGroup.Attack.OnSkillStart();
        BattleScene.Wait(0.5f);
        // The hit fills power to its maximum of 100, no further.
        Assert.Equal(100, attacker.PropertyGroup.DynamicPropertys[ePropertyType.Power]);
        float afterHit = Health(target);

        // With the basic attack on a cooldown of 10, the single Update below is expected to start
        // the power skill. The damage of 50, power back at 0 and the "Skill" animation confirm it.
        // These are checked with no frame stepped, unlike the basic hit, which needed half a
        // second.
        attacker.SkillGroup.Attack.CoolDown = 10;
        attacker.SetState(eActionState.Idle);
        attacker.Update();
        // mAttack 30 x 2 x 100 / (100 + mArmor 20)
        Assert.Equal(afterHit - 50, Health(target), 2);
        Assert.Equal(0, attacker.PropertyGroup.DynamicPropertys[ePropertyType.Power]);
        Assert.Equal(eActionState.Attack, attacker.CurrentState);
        Assert.Equal("Skill", attacker.Animator.currentState);
    }

    [Fact]
    public void ADeathThatEmptiesASideEndsTheFightAndTheDeadComeBackNextWave()
    {
        var center = BattleCenter.Instance;
        var role = new Role();
        role.OnInit(GameCenter.Instance.GetConfig("role", "101"));
        // This role goes onto player square 4 through OnItemInit, unlike NewRole's roles, and the
        // stage is set to Attack before its health drops to 0.
        center.GridCenter.PlayerGrids[4].OnItemInit(role);
        center.ChangeBattleStage(eBattleStage.Attack);
        role.PropertyGroup.SetProperty(ePropertyType.Health, 0);
        // Result is expected straight after SetProperty with no frame stepped, so the death's
        // effects run inside that call.
        Assert.Equal(eBattleStage.Result, center.CurrentStage);
        Assert.Contains(role, center.DyingRoles);
        Assert.False(role.Model.GetComponent<CapsuleCollider>().enabled);
        // 90 frames for Result to pass and the next wave to start; the role is then expected back
        // with 600 health as the only player role.
        BattleScene.Wait(3);
        Assert.Equal(eBattleStage.Wait, center.CurrentStage);
        Assert.Equal(2, center.BattleData.Wave);
        Assert.Equal(600, role.PropertyGroup.DynamicPropertys[ePropertyType.Health]);
        Assert.Equal(new[] { role }, center.PlayerRoles);
        Assert.Empty(center.DyingRoles);
    }

    [Fact]
    public void EverySoundPlaysByItsId()
    {
        string[] ids = { "Battle_Win", "Battle_Lose", "Battle_Start", "Battle_Miss", "Battle_LevelUp", "Battle_Born", "UI_Purchase",
            "UI_GetCoin", "UI_GetExp", "UI_Refused", "UI_CardArrived", "UI_CommonOpen", "UI_CommonClose" };
        // Each PlayOnce is expected to print exactly one "[audio] id" line, in call order, and
        // nothing else while captured.
        string output = BattleScene.Capture(() =>
        {
            foreach (var id in ids) AudioManager.Instance.PlayOnce(id);
        });
        // Trimming the whole output drops the final newline so no empty entry is compared, and
        // trimming each line drops a \r left by \r\n line ends.
        Assert.Equal(ids.Select(id => "[audio] " + id), output.Trim().Split('\n').Select(l => l.Trim()));

        // A stopped single-play frees its id; an unlisted id is nothing to stop.
        AudioManager.Instance.PlayOnceSingle("UI_GetCoin", 0.2f);
        AudioManager.Instance.StopAudioSingle("UI_GetCoin");
        AudioManager.Instance.StopAudioSingle("Unlisted");
        Assert.False(AudioManager.Instance.CheckAudioSingle("UI_GetCoin"));
    }

    [Fact]
    public void ADragDropsOnlyOnASlotStillUnderItAndAStageChangeCancelsIt()
    {
        var keeps = BattleCenter.Instance.GridCenter.KeepGrids;
        var role = new Role();
        role.OnInit(GameCenter.Instance.GetConfig("role", "101"));
        // The role's card is created at slot 6's grid position, and slot 6 then holds the role;
        // the arrow is a bare BoxCollider2D that the slots' trigger handlers receive.
        role.CreatCard(keeps[6].Grid.transform.position);
        keeps[6].OnItemInit(role);
        var arrow = new GameObject("Arrow").AddComponent<BoxCollider2D>();
        var drag = keeps[6].Grid.GetComponent<IconGridHandler>();
        // Off the board, so the pointer's ray finds no square.
        Host.SetMousePosition(new Vector3(-1000, -1000, 0));
        drag.OnBeginDrag(new PointerEventData(null));
        BattleScene.Step();
        // The triggers are sent by hand: slot 7 sees the arrow enter and then leave before the
        // mouse is released. It is therefore no longer under the drag when it drops, and the role
        // must stay on slot 6.
        keeps[7].Grid.SendMessage("OnTriggerEnter2D", arrow);
        keeps[7].Grid.SendMessage("OnTriggerExit2D", arrow);
        Host.ReleaseMouse();
        BattleScene.Wait(0.5f);
        Assert.Same(role, keeps[6].Item);
        Assert.Null(keeps[7].Item);

        // With the shop closed, as when the countdown runs out during a drag.
        UI_Center.Instance.Close("UI_Shop");
        drag.OnBeginDrag(new PointerEventData(null));
        BattleScene.Step();
        // Changing the stage mid-drag is expected to cancel the drag and set the pointer back to
        // None.
        BattleCenter.Instance.ChangeBattleStage(eBattleStage.Wait);
        Assert.Equal(ePointerState.None, Pointer.Instance.State);
        // Slot 6 is emptied and the card and arrow are destroyed because the scene is shared with
        // the other tests in the collection.
        keeps[6].OnItemExit();
        GameObject.Destroy(role.Card);
        GameObject.Destroy(arrow.gameObject);
    }
}
