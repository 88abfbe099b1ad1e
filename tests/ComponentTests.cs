/*
 * Drives engine-only game components in-process. Each test resets the shared host with Host.Reset,
 * builds GameObjects and attaches components. It then either advances fixed 1/30 s frames through
 * Frames or calls the engine's callbacks directly (SendMessage, pointer and drag handlers).
 * Finally it checks positions, delegate calls, messages and the console lines captured by
 * BattleScene.Capture. Because every test starts with Host.Reset, expectations never depend on
 * objects left over from another test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The components of the first commit that need only the engine, each attached to an object as Unity would
/// attach it and driven by frames or by the engine's own calls.
/// </summary>
[Collection("Components")]
public class ComponentTests
{
    /// <summary>
    /// Each frame is exactly 1/30 s, so 30 frames make one second; the timings and distances
    /// asserted below are worked out from this step.
    /// </summary>
    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Host.Step(1 / 30f);
    }

    /// <summary>
    /// Only the screen position is set; handlers under test read nothing else from the event, and
    /// no event system is passed.
    /// </summary>
    static PointerEventData At(float x, float y) => new PointerEventData(null) { position = new Vector2(x, y) };

    /// <summary>
    /// Positions are compared within 1e-3 rather than exactly, since they build up from float steps
    /// over several frames; the message shows both vectors on failure.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);

    /// <summary>A panel handler as the game's UI_* handlers are.</summary>
    class PanelHandler : UI_HandlerBase
    {
        /// <summary>
        /// Counts the clicks that reach the button registered in Init.
        /// </summary>
        public int Closed;
        public PanelHandler(UI_Prefab p) : base(p) { }
        /// <summary>
        /// The button path is relative to the panel; the sorting test builds exactly this
        /// Bottom/Close hierarchy under the panel.
        /// </summary>
        public override void Init() => RegisterButtonEvent("Bottom/Close", () => Closed++);
        public override void Open() { }
        public override void Close() { }
    }

    /// <summary>
    /// The plain string after the dictionary lets the XML test check that reading carries on
    /// correctly past the dictionary's element.
    /// </summary>
    public class SaveBag
    {
        public SerializableDictionary<string, int> Items = new SerializableDictionary<string, int>();
        public string After;
    }

    [Fact]
    public void CameraCtrClosesFollowLerpTimesDeltaTimeOfTheGapEachFrame()
    {
        Host.Reset();
        var cam = new GameObject("Main Camera").AddComponent<CameraCtr>();
        var node = new GameObject("Node").transform;
        node.position = new Vector3(10, 0, -20);
        cam.Node = node;
        cam.FollowLerp = 5;
        // Init places the camera at the origin, so the gap to the node starts at (10, 0, -20).
        cam.Init(Vector3.zero);
        Frames(1);
        // 5 x 1/30 closes a sixth of the gap.
        Near(new Vector3(10 / 6f, 0, -20 / 6f), cam.transform.position);
        // The second frame closes a sixth of the remaining 5/6: 1/6 + 5/36 = 11/36 of the way to
        // the node.
        Frames(1);
        Near(new Vector3(10 * 11 / 36f, 0, -20 * 11 / 36f), cam.transform.position);
    }

    [Fact]
    public void CameraRootTakesTheClosePositionOnA1920x1080Screen()
    {
        Host.Reset();
        var cam = new GameObject("Main Camera").AddComponent<CameraRoot>();
        // No frame is stepped, so the position is taken as soon as the component is added, from
        // the screen size the host reports.
        Near(new Vector3(4.7f, 7.48f, 5.42f), cam.transform.position);
    }

    [Fact]
    public void MapCtrHandsOutSpawnPointsLastToFirstThenWraps()
    {
        Host.Reset();
        var map = new GameObject("Map").AddComponent<MapCtr>();
        map.EnemyBorns = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            map.EnemyBorns[i] = new GameObject("Born" + i).transform;
            map.EnemyBorns[i].SetParent(map.transform);
        }
        // Init runs only after every spawn point exists and is parented, so it sees all three.
        map.Init();
        var order = new List<int>();
        // Indices are recovered from the returned transforms: three calls give 2, 1, 0 and the
        // fourth wraps back to 2.
        for (int i = 0; i < 4; i++) order.Add(Array.IndexOf(map.EnemyBorns, map.GetEnemyBornPoint()));
        Assert.Equal(new[] { 2, 1, 0, 2 }, order);
    }

    [Fact]
    public void ActionStraightMovesItsRangeStopsOnceThenRemovesItselfAfterItsDelay()
    {
        Host.Reset();
        var act = new GameObject("Popup").AddComponent<Action_Straight>();
        act.Range = 0.9f;
        // At speed 10 each 1/30 s frame moves 1/3, so two frames reach 2/3, still short of the 0.9
        // range.
        act.Speed = 10;
        act.Direction = Vector3.right;
        act.Delay = 0.5f;
        int stops = 0;
        act.StopAction = () => stops++;
        Frames(2);
        Assert.Equal(0, stops);
        Frames(1);
        // Three steps of 1/3: the last overshoots the range by 0.1.
        Assert.Equal(1, stops);
        Near(new Vector3(1, 0, 0), act.transform.position);
        // The 0.5 s delay is 15 frames. The object still exists 13 frames after the stop and is
        // gone 17 frames after it, which leaves slack around the 15-frame mark.
        Frames(13);
        Assert.True(act.gameObject != null);
        Frames(4);
        Assert.True(act.gameObject == null);
        // Further frames after the stop do not call StopAction a second time.
        Assert.Equal(1, stops);
    }

    [Fact]
    public void AnimationEventsReachUnitPrefabAndAnimCallerWhenTheStateHasPlayedThatLong()
    {
        Host.Reset();
        var model = new GameObject("Warrior");
        // The object stays inactive until both receivers and their delegates are attached, so the
        // Attack state starts with every listener already in place.
        model.SetActive(false);
        var anim = model.AddComponent<Animator>();
        anim.defaultState = "Attack";
        anim.events.Add(new AnimationEventData { state = "Attack", time = 0.15f, method = "OnAnimCall", argument = "ActionDone" });
        anim.events.Add(new AnimationEventData { state = "Attack", time = 0.25f, method = "AnimCall", argument = "Hit" });
        var keys = new List<string>();
        model.AddComponent<Unit_Prefab>().AnimCall = key => keys.Add("unit " + key);
        model.AddComponent<AnimCaller>().StrDelegate = key => keys.Add("caller " + key);
        model.SetActive(true);
        // Events fire once the state has played their time: 4 frames are 0.133 s (< 0.15), 5
        // frames are 0.167 s (past 0.15), 7 frames are 0.233 s (< 0.25) and 8 frames are 0.267 s
        // (past 0.25).
        Frames(4);
        Assert.Empty(keys);
        Frames(1);
        // The OnAnimCall event reaches only Unit_Prefab and the AnimCall event reaches only
        // AnimCaller, as the prefixes in the recorded keys show.
        Assert.Equal(new[] { "unit ActionDone" }, keys);
        Frames(2);
        Assert.Equal(new[] { "unit ActionDone" }, keys);
        Frames(1);
        Assert.Equal(new[] { "unit ActionDone", "caller Hit" }, keys);
    }

    [Fact]
    public void UnitRoleAndSkillTriggersPassATriggerContactOn()
    {
        Host.Reset();
        var other = new GameObject("Arrow").AddComponent<BoxCollider>();
        var got = new List<object>();
        // Role and skill triggers are stored as UnitTrigger, so each shares its base's delMessage
        // field.
        UnitTrigger[] triggers =
        {
            new GameObject("Unit").AddComponent<UnitTrigger>(),
            new GameObject("Role").AddComponent<RoleTrigger>(),
            new GameObject("Skill").AddComponent<SkillTrigger>()
        };
        foreach (var t in triggers)
        {
            t.delMessage = msg => got.Add(msg[0]);
            // SendMessage invokes OnTriggerEnter by name, the way the engine delivers a contact,
            // with the other collider as its argument.
            t.SendMessage("OnTriggerEnter", other);
        }
        // Each trigger passes the colliding collider as the first element of its message.
        Assert.Equal(new object[] { other, other, other }, got);
    }

    [Fact]
    public void DragTestAndDragTargetAnswerThePointerAndDragCallbacks()
    {
        Host.Reset();
        var card = new GameObject("Card");
        card.AddComponent<RectTransform>();
        var test = card.AddComponent<DragTest>();
        var target = card.AddComponent<DragTarget_UI>();
        var calls = new List<string>();
        target.DragBegin = msg => calls.Add("begin");
        target.DragEnd = msg => calls.Add("end");
        // Capture collects what the handlers print while the action runs, so the order of the
        // lines follows the order of the calls.
        string output = BattleScene.Capture(() =>
        {
            test.OnPointerEnter(At(10, 10));
            test.OnBeginDrag(At(10, 10));
            target.OnBeginDrag(At(10, 10));
            test.OnDrag(At(300, 200));
            target.OnDrag(At(300, 200));
            test.OnEndDrag(At(300, 200));
            target.OnEndDrag(At(300, 200));
        });
        Assert.Equal(new[] { "鼠标进入Card", "开始拖动Card", "ui开始拖动", "正在拖动Card", "正在拖动Card", "拖动结束Card" },
            output.Trim().Split('\n'));
        // The drag moves the card to the pointer's last position, (300, 200).
        Near(new Vector3(300, 200, 0), card.transform.position);
        // Only begin and end reach the DragTarget_UI delegates; its OnDrag raises neither.
        Assert.Equal(new[] { "begin", "end" }, calls);
    }

    [Fact]
    public void ADragGridSendsItsRegionAndIndexOnA2DTriggerTheRegionNothing()
    {
        Host.Reset();
        var region = new GameObject("Keep").AddComponent<DragRegion_UI>();
        region.Region = eRoleRegion.Keep;
        var grid = new GameObject("Keep3").AddComponent<DragGrid_UI>();
        grid.transform.SetParent(region.transform);
        grid.Region = eRoleRegion.Keep;
        grid.Index = 3;
        var test = new GameObject("Probe").AddComponent<DragTest>();
        var arrow = new GameObject("Arrow").AddComponent<BoxCollider2D>();
        var got = new List<object[]>();
        DelMessageDelivery receive = msg => got.Add(msg);
        // The receiver listens on the shared message-center singleton under the region-node key
        // that the grid sends.
        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("拖进区域节点", receive);
        string output;
        try
        {
            output = BattleScene.Capture(() =>
            {
                region.SendMessage("OnTriggerEnter2D", arrow);
                grid.SendMessage("OnTriggerEnter2D", arrow);
                test.SendMessage("OnTriggerEnter2D", arrow);
                test.SendMessage("OnTriggerStay2D", arrow);
                test.SendMessage("OnTriggerExit2D", arrow);
            });
        }
        finally
        {
            // Removal sits in finally so the receiver never stays subscribed after this test, even
            // when the captured action throws.
            Singleton<KS_MsgCenter>.Instance.RemoveMessage("拖进区域节点", receive);
        }
        // Exactly one message arrives, and it comes from the grid: its region and index. The
        // region object also received the contact but sent nothing.
        Assert.Equal(new object[] { eRoleRegion.Keep, 3 }, Assert.Single(got));
        // Only the DragTest probe prints, one line each for enter, stay and exit of the 2D
        // contact.
        Assert.Equal(new[] { "进来了2dProbe", "一直在碰撞2dProbe", "出去了2dProbe" }, output.Trim().Split('\n'));
    }

    [Fact]
    public void DraggingAnImageBgStretchesAndTurnsTheArrowThenHidesIt()
    {
        Host.Reset();
        var arrowObject = new GameObject("Arrow");
        var rect = arrowObject.AddComponent<RectTransform>();
        // Width 20 is kept throughout; only the height is stretched by the drag.
        rect.sizeDelta = new Vector2(20, 0);
        rect.localScale = new Vector3(2, 2, 1);
        var arrow = arrowObject.AddComponent<Arrow>();
        // Adding the component registers it as Arrow.Instance and hides its object until a drag
        // starts.
        Assert.Same(arrow, Arrow.Instance);
        Assert.False(arrowObject.activeSelf);
        var bgObject = new GameObject("ImageBg");
        bgObject.AddComponent<RectTransform>().position = new Vector3(100, 100, 0);
        var bg = bgObject.AddComponent<ImageBg>();

        bg.OnBeginDrag(At(100, 100));
        Assert.True(arrowObject.activeSelf);
        Near(new Vector3(100, 100, 0), arrowObject.transform.position);
        // The host mouse position and the event position are both (-100, 100), so the expected
        // size holds whichever one the arrow reads.
        Host.SetMousePosition(new Vector3(-100, 100, 0));
        bg.OnDrag(At(-100, 100));
        // 200 pixels at scale 2, pointing left (180) turned by -90.
        Assert.Equal(new Vector2(20, 100), rect.sizeDelta);
        Assert.Equal(90, arrowObject.transform.localRotation.eulerAngles.z, 3);
        bg.OnEndDrag(At(-100, 100));
        Assert.False(arrowObject.activeSelf);
        // Ending the drag sets the height back to 0 and clears the rotation, while the width stays
        // 20.
        Assert.Equal(new Vector2(20, 0), rect.sizeDelta);
        Assert.Equal(Quaternion.identity, rect.localRotation);
    }

    [Fact]
    public void NavTestTurnsAndWalksToItsTargetAndStopsWithinOne()
    {
        Host.Reset();
        var target = new GameObject("Target").transform;
        target.position = new Vector3(6, 0, 0);
        var nav = new GameObject("Walker").AddComponent<NavTest>();
        nav.target = target;
        nav.speed = 3;
        nav.rotaPow = 30;
        // With rotaPow 30, after a third of a second the walker already faces mostly toward +x,
        // where the target lies.
        Frames(10);
        Assert.True(nav.transform.forward.x > 0.5f, "turned to " + nav.transform.forward);
        // At 3 units/s the 6-unit walk takes about 2 s, well within the 4 s stepped by now.
        Frames(110);
        Vector3 stop = nav.transform.position;
        Assert.True((target.position - stop).magnitude < 1, "stopped at " + stop);
        // Each frame moves 0.1, so halting once within 1 leaves the walker a little under 1 away;
        // the 0.8 bound allows for the path being bent by turning.
        Assert.True((target.position - stop).magnitude > 0.8f, "stopped at " + stop);
        Frames(30);
        // Thirty more frames leave the position unchanged: once stopped, the walker does not creep
        // on.
        Assert.Equal(stop, nav.transform.position);
    }

    [Fact]
    public void TestModleReflectsItsVectorWhenMIsPressed()
    {
        Host.Reset();
        var modle = new GameObject("Modle").AddComponent<TestModle>();
        modle.test1 = new Vector3(1, 2, 0);
        Frames(1);
        // Without the key, a frame leaves the vector as it is.
        Assert.Equal(new Vector3(1, 2, 0), modle.test1);
        Host.PressKey(KeyCode.M);
        Frames(1);
        // With M held, one frame negates y and leaves x and z unchanged in this case.
        Assert.Equal(new Vector3(1, -2, 0), modle.test1);
    }

    [Fact]
    public void TestMovePullMovesByItsDirectionAlongItsOwnAxes()
    {
        Host.Reset();
        var pull = new GameObject("Pull").AddComponent<TestMovePull>();
        pull.transform.rotation = Quaternion.Euler(0, 90, 0);
        pull.direct = new Vector3(0, 0, 3);
        Frames(30);
        // Its forward is world +x after the turn: 3 units in one second.
        Near(new Vector3(3, 0, 0), pull.transform.position);
    }

    [Fact]
    public void AITakesTheNavMeshAgentOfItsRolesModel()
    {
        Host.Reset();
        var model = new GameObject("Warrior(Clone)");
        var agent = model.AddComponent<NavMeshAgent>();
        // The role knows only its model; the agent is found on that model.
        var role = new Role { Model = model };
        var ai = new AI();
        // InitRole keeps the role and takes the NavMeshAgent component from the role's Model.
        ai.InitRole(role);
        Assert.Same(role, ai.Role);
        Assert.Same(agent, ai.Agent);
    }

    [Fact]
    public void AtlasFindsItsSpritesByNameOnlyAfterInit()
    {
        Host.Reset();
        var atlas = new GameObject("Atlas").AddComponent<Atlas>();
        var sword = new Sprite { name = "sword" };
        var shield = new Sprite { name = "shield" };
        atlas.sprites.Add(new SpritePair("Icon_Sword", sword));
        atlas.sprites.Add(new SpritePair("Icon_Shield", shield));
        // Lookup goes by the pair's key, not by the sprite's own name, and the key table exists
        // only after Init; before it, even a listed key throws KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => atlas.GetSpriteByName("Icon_Sword"));
        atlas.Init();
        Assert.Same(sword, atlas.GetSpriteByName("Icon_Sword"));
        Assert.Same(shield, atlas.GetSpriteByName("Icon_Shield"));
    }

    [Fact]
    public void UIPrefabListsMakeInstancesUnderTheirNodeAndClearThemAtTheEndOfTheFrame()
    {
        Host.Reset();
        var panel = new GameObject("UI_Test").AddComponent<UI_Prefab>();
        var content = new GameObject("Content").transform;
        content.SetParent(panel.transform);
        var list = new UI_ListManager { Node = content, Prefab = Resources.Load<GameObject>("Prefab/UI/HpBar_Division") };
        panel.Lists = new List<UI_ListManager> { list };
        // Each call makes a new instance of the list's prefab under the list's Node; index 0 picks
        // the only list.
        var a = panel.GetListIns(0);
        var b = panel.GetListIns(0);
        Assert.Equal("HpBar_Division(Clone)", a.name);
        Assert.NotNull(a.GetComponent<Image>());
        Assert.Equal(2, content.childCount);
        Assert.Same(content, b.transform.parent);
        // Clear destroys the instances, but they still compare as non-null until the frame ends.
        list.Clear();
        Assert.True(a != null && b != null);
        Frames(1);
        // After one frame Unity's overloaded == reports the destroyed instances as null, and the
        // content node is empty.
        Assert.True(a == null && b == null);
        Assert.Equal(0, content.childCount);
    }

    [Fact]
    public void UIHandlerBaseRegistersAChildButtonAndSetsAndResetsThePanelsSorting()
    {
        Host.Reset();
        var panel = new GameObject("UI_Test");
        var canvas = panel.AddComponent<Canvas>();
        var prefab = panel.AddComponent<UI_Prefab>();
        var bottom = new GameObject("Bottom").transform;
        bottom.SetParent(panel.transform);
        var close = new GameObject("Close").AddComponent<Button>();
        close.transform.SetParent(bottom);
        var handler = new PanelHandler(prefab);
        // Init finds the button by its path under the panel and hooks the handler's callback onto
        // its onClick.
        handler.Init();
        close.onClick.Invoke();
        Assert.Equal(1, handler.Closed);
        handler.SetSorting(7);
        Assert.True(canvas.overrideSorting);
        Assert.Equal(7, canvas.sortingOrder);
        // ResetSorting only turns the override off and leaves the sorting order at 7.
        handler.ResetSorting();
        Assert.False(canvas.overrideSorting);
        Assert.Equal(7, canvas.sortingOrder);
    }

    [Fact]
    public void SerializableDictionaryRoundTripsThroughXmlAndTheReaderGoesOnAfterIt()
    {
        Host.Reset();
        var bag = new SaveBag { After = "end" };
        bag.Items["101"] = 2;
        bag.Items["204"] = 5;
        var serializer = new XmlSerializer(typeof(SaveBag));
        var text = new StringWriter();
        serializer.Serialize(text, bag);
        // Whitespace and line breaks are stripped before comparing, so only the structure counts:
        // the first pair is written as typed key and value elements inside a
        // SerializableDictionary element of its own.
        Assert.Contains("<SerializableDictionary><key><string>101</string></key><value><int>2</int></value></SerializableDictionary>",
            text.ToString().Replace("\n", "").Replace("\r", "").Replace(" ", ""));
        var back = (SaveBag)serializer.Deserialize(new StringReader(text.ToString()));
        Assert.Equal(bag.Items, back.Items);
        // Reading After correctly shows that the dictionary's reader consumed its whole element
        // and left the reader on the next field.
        Assert.Equal("end", back.After);

        // No pairs: the empty element is written self-closing.
        text = new StringWriter();
        serializer.Serialize(text, new SaveBag { After = "end" });
        // An empty dictionary must also read back without swallowing the following After element.
        back = (SaveBag)serializer.Deserialize(new StringReader(text.ToString()));
        Assert.Empty(back.Items);
        Assert.Equal("end", back.After);
    }

    [Fact]
    public void GridCenterAddGridReplacesARepeatedNameAndLeavesTheTypedListsAlone()
    {
        Host.Reset();
        var first = new KeepGrid(new GameObject("Keep0").AddComponent<GridHandler>(), "Keep0");
        var second = new KeepGrid(new GameObject("Keep0").AddComponent<GridHandler>(), "Keep0");
        var other = new KeepGrid(new GameObject("Keep1").AddComponent<GridHandler>(), "Keep1");
        var center = new BattleGridCenter();
        center.AddGrid("Keep0", first);
        center.AddGrid("Keep1", other);
        // A repeated name replaces the earlier grid, leaving two entries.
        center.AddGrid("Keep0", second);
        Assert.Equal(2, center.Grids.Count);
        Assert.Same(second, center.Grids["Keep0"]);
        Assert.Same(other, center.Grids["Keep1"]);
        // AddGrid fills only the name-keyed Grids, even for a KeepGrid; the typed lists stay
        // empty.
        Assert.Empty(center.PlayerGrids);
        Assert.Empty(center.EnemyGrids);
        Assert.Empty(center.KeepGrids);
    }
}
