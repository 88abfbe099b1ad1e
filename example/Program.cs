// The host: plays Unity's part for the game and no more. It registers the scenes in build order, builds each
// scene's objects when it loads (as Unity would from the scene files), steps frames at 1/30 s, turns the typed
// commands into mouse and UI events, and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The fixed frame step. Wait turns seconds into whole frames: wait 1 runs 30 steps, wait 0.5
    /// runs 15, and anything under half a frame runs none.
    /// </summary>
    const float Frame = 1f / 30f;
    /// <summary>
    /// Every board square is put on this layer, and the Pointer's TriggerLayerMask is 1 &lt;&lt; 8
    /// = 256, so the pointer's raycasts see only the squares.
    /// </summary>
    const int GridLayer = 8;
    /// <summary>
    /// Each name is loaded from Prefab/UI/&lt;name&gt;, in this order, into UI_CenterMono.List.
    /// </summary>
    static readonly string[] Panels = { "UI_KeepGrids", "UI_Time", "UI_PlayerStatus", "UI_Shop", "UI_RoleDetail",
        "UI_Setting", "UI_StageAnim", "UI_GameResult", "UI_StartBtn", "UI_Level" };
    /// <summary>
    /// Set by each scene builder and printed at the top of show.
    /// </summary>
    static string sceneName;
    /// <summary>
    /// Set only when Battle is built. Drag hands it to UI slots as the arrow's trigger collider, so
    /// before Battle it is null.
    /// </summary>
    static Collider2D arrowCollider;

    /// <summary>
    /// Commands are read until input ends or a quit is requested. A failing command, such as a
    /// missing argument or an unknown object, prints its error and the loop goes on.
    /// </summary>
    public static void Main()
    {
        RegisterScenes();
        Host.LoadScene(0);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("[error] " + e.Message);
            }
        }
    }

    public static void RegisterScenes()
    {
        // Logo comes first, so it is index 0, which Main loads.
        Host.RegisterScene("Logo", BuildLogo);
        Host.RegisterScene("Battle", BuildBattle);
        Host.RegisterScene("Loading", BuildLoading);
    }

    /// <summary>
    /// The Animator starts in Logo and fires OnAnimComplete at 1.5 s. logoAnim is handed the
    /// LogoScene on the root.
    /// </summary>
    static void BuildLogo()
    {
        sceneName = "Logo";
        var root = new GameObject("Logo");
        var anim = Child(root, "LogoAnim", Vector3.zero);
        anim.AddComponent<logoAnim>().logoScene = root.AddComponent<LogoScene>();
        var animator = anim.AddComponent<Animator>();
        animator.defaultState = "Logo";
        animator.events = new List<AnimationEventData> { new AnimationEventData { state = "Logo", time = 1.5f, method = "OnAnimComplete" } };
    }

    static void BuildLoading()
    {
        sceneName = "Loading";
        var root = new GameObject("Loading");
        var load = root.AddComponent<LoadManager>();
        // These positions are screen pixels, since UI objects are located directly in screen
        // space.
        load.loadbar = Child(root, "Bar", new Vector3(960, 300, 0)).AddComponent<Slider>();
        load.loadpercent = Child(root, "Percent", new Vector3(960, 350, 0)).AddComponent<Text>();
        load.initcorver = Child(root, "Cover", new Vector3(960, 540, 0)).AddComponent<Image>();
        load.initcorver.color = Color.black;
    }

    static void BuildBattle()
    {
        sceneName = "Battle";
        var cam = new GameObject("Main Camera");
        // The MainCamera tag is what lets Camera.main find this camera for ScreenPoint, Damage and
        // the card positions.
        cam.tag = "MainCamera";
        var camera = cam.AddComponent<Camera>();
        cam.AddComponent<CameraRoot>();

        var ui = new GameObject("UI");
        ui.tag = "UI_CenterMono";
        ui.AddComponent<RectTransform>();
        ui.AddComponent<Canvas>();
        var center = ui.AddComponent<UI_CenterMono>();
        // Nodes are indexed 0 Hidden, 1 Open, 2 Top.
        center.Nodes = new[] { Child(ui, "Hidden", Vector3.zero).transform, Child(ui, "Open", Vector3.zero).transform, Child(ui, "Top", Vector3.zero).transform };
        center.List = Panels.Select(p => (GameObject)Resources.Load("Prefab/UI/" + p)).ToList();
        var infos = Child(ui, "Infos", Vector3.zero);
        var arrow = Child(ui, "Arrow", Vector3.zero);
        arrow.AddComponent<RectTransform>();
        // Kept so Drag can pass it to a UI slot's OnTriggerEnter2D.
        arrowCollider = arrow.AddComponent<BoxCollider2D>();
        arrow.AddComponent<Arrow>();

        new GameObject("BattleInfoCenter").AddComponent<BattleInfoCenter>().Node = infos.transform;
        var pointer = new GameObject("Pointer").AddComponent<Pointer>();
        pointer.Camera = camera;
        pointer.TriggerLayerMask = 1 << GridLayer;
        var audio = new GameObject("AudioManager");
        var audioManager = audio.AddComponent<AudioManager>();
        audioManager.AudioSource = audio.AddComponent<AudioSource>();
        audioManager.MusicSource = audio.AddComponent<AudioSource>();
        var skills = new GameObject("SkillCenter");
        skills.AddComponent<SkillCenter>().Node_Projectile = skills.transform;
        var effects = new GameObject("EffectCenter");
        effects.AddComponent<EffectCenter>().Node = effects.transform;

        var board = new GameObject("Board");
        var battle = board.AddComponent<BattleMono>();
        // Player rows at z 4, 3, 2 and enemy rows at z 7, 8, 9: index 0-9 is each side's front row.
        battle.GroupNodes = new[] { Squares(board, "Player", 4, -1), Squares(board, "Enemy", 7, 1) };
        battle.RareColors = new[] { Color.white, Color.green, Color.blue, new Color(0.6f, 0.2f, 0.8f, 1), new Color(1, 0.6f, 0, 1) };
        new GameObject("CenterMono").AddComponent<CenterMono>();
    }

    /// <summary>
    /// Builds 30 squares, with column i % 10 and z = front + step × (i / 10). For example, Player
    /// square 23 lands at x 3, z 4 − 2 = 2, and Enemy square 23 at x 3, z 9.
    /// </summary>
    static GroupNodes Squares(GameObject board, string name, float front, float step)
    {
        var group = Child(board, name, Vector3.zero);
        var nodes = new Transform[30];
        for (int i = 0; i < nodes.Length; i++)
        {
            var square = Child(group, i.ToString(), new Vector3(i % 10, 0, front + step * (i / 10)));
            square.layer = GridLayer;
            // A thin collider so the pointer's ray can hit the square.
            square.AddComponent<BoxCollider>().size = new Vector3(1, 0.1f, 1);
            var show = Child(square, "Show", Vector3.zero);
            var check = Child(square, "Check", Vector3.zero);
            show.SetActive(false);
            check.SetActive(false);
            // The Show and Check markers start hidden and are handed over in that order.
            square.AddComponent<GridHandler>().Nodes = new[] { show.transform, check.transform };
            nodes[i] = square.transform;
        }
        return new GroupNodes { Nodes = nodes };
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>
    /// Words are split on spaces with empty entries dropped, so extra spaces are harmless. A blank
    /// line does nothing and does not step a frame.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            // The invariant culture makes 0.5 parse the same under any system locale.
            case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "click": Click(Find(words[1])); break;
            case "drag": Drag(Find(words[1]), Find(words[2])); break;
            case "key":
                // Key names match case-insensitively, and one frame follows so the game sees the
                // press.
                Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                Step();
                break;
            case "show": Show(); break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
    }

    static void Step() => Host.Step(Frame);

    static void Wait(float seconds)
    {
        // Stops early if a quit is requested partway through.
        for (int i = Mathf.RoundToInt(seconds / Frame); i > 0 && !Host.QuitRequested; i--) Step();
    }

    /// <summary>
    /// Tries a Button first, then a Toggle, then any click handler, then a board square. A button
    /// that is not interactable does nothing, and every click ends with one frame.
    /// </summary>
    static void Click(GameObject go)
    {
        var button = go.GetComponent<Button>();
        var toggle = go.GetComponent<Toggle>();
        var clicker = Handler<IPointerClickHandler>(go);
        if (button != null)
        {
            if (button.interactable) button.onClick.Invoke();
        }
        else if (toggle != null) toggle.isOn = !toggle.isOn;
        else if (clicker != null) clicker.OnPointerClick(new PointerEventData(null) { position = go.transform.position });
        else if (go.GetComponent<GridHandler>() != null)
        {
            // A board square gets a real mouse press at its screen point, held for one frame, so
            // the Pointer finds it by its ray.
            Host.SetMousePosition(ScreenPoint(go));
            Host.PressMouse();
            Step();
            Host.ReleaseMouse();
        }
        Step();
    }

    /// <summary>
    /// Presses at the source and starts a drag, then moves in six lerped steps of 1/6 each so the
    /// last lands exactly on the target. It then drops, releases, and lets 0.5 s (15 frames) pass
    /// for the result to settle.
    /// </summary>
    static void Drag(GameObject from, GameObject to)
    {
        Vector3 start = ScreenPoint(from), end = ScreenPoint(to);
        Host.SetMousePosition(start);
        Host.PressMouse();
        Handler<IBeginDragHandler>(from)?.OnBeginDrag(new PointerEventData(null) { position = start });
        Step();
        for (int i = 1; i <= 6; i++)
        {
            Host.SetMousePosition(Vector3.Lerp(start, end, i / 6f));
            Step();
        }
        // A UI slot learns of the arrow from its 2D trigger; a board square is found by the pointer's ray.
        if (to.GetComponent<BoxCollider>() == null) to.SendMessage("OnTriggerEnter2D", arrowCollider);
        Step();
        Host.ReleaseMouse();
        Wait(0.5f);
    }

    /// <summary>
    /// The first component on go that implements T, or null when none does.
    /// </summary>
    static T Handler<T>(GameObject go) where T : class => go.GetComponents<Component>().OfType<T>().FirstOrDefault();

    // A board object is seen through the camera; a UI object's position is already in screen pixels.
    static Vector3 ScreenPoint(GameObject go) =>
        go.GetComponent<BoxCollider>() != null ? Camera.main.WorldToScreenPoint(go.transform.position) : go.transform.position;

    /// <summary>
    /// Matches a full path or a suffix after a slash, so "Player/3" finds "Board/Player/3". The
    /// first active match in Host.AllObjects wins, and inactive objects are never found, so hidden
    /// panels cannot be clicked.
    /// </summary>
    static GameObject Find(string path)
    {
        var go = Host.AllObjects.FirstOrDefault(o => o.activeInHierarchy && (PathOf(o) == path || PathOf(o).EndsWith("/" + path)));
        if (go == null) throw new Exception("no active object " + path);
        return go;
    }

    /// <summary>
    /// Built by recursing up the parents, for example Board/Player/3.
    /// </summary>
    static string PathOf(GameObject go) =>
        go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

    /// <summary>
    /// Prints only active objects: text, slider value to two places, toggle on or off, sprite name,
    /// and for each model its position and animator state.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("scene: " + sceneName);
        foreach (var go in Host.AllObjects.Where(o => o.activeInHierarchy).ToList())
        {
            var text = go.GetComponent<Text>();
            var slider = go.GetComponent<Slider>();
            var toggle = go.GetComponent<Toggle>();
            var image = go.GetComponent<Image>();
            var model = go.GetComponent<Unit_Prefab>();
            if (text != null) Console.WriteLine(PathOf(go) + ": " + text.text);
            if (slider != null) Console.WriteLine(PathOf(go) + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            if (toggle != null) Console.WriteLine(PathOf(go) + ": " + (toggle.isOn ? "on" : "off"));
            if (image != null && image.sprite != null) Console.WriteLine(PathOf(go) + ": [" + image.sprite.name + "]");
            if (model != null)
            {
                var p = go.transform.position;
                var animator = go.GetComponent<Animator>();
                // A line reads like "model X at (3.0, 0.0, 2.0) Attack", and the state is left
                // empty when there is no Animator.
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "model {0} at ({1:0.0}, {2:0.0}, {3:0.0}) {4}",
                    go.name, p.x, p.y, p.z, animator != null ? animator.currentState : ""));
            }
        }
    }
}
