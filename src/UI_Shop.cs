/*
 * Five-slot shop panel that shows the role ids in BattleData.Shops. Init wires everything once.
 * Each slot's buy button sends its index and icon position to BattleCenter.BuyGrid. The refresh
 * button rerolls and clears the lock toggle, the toggle mirrors into BattleData.Locked, and a
 * "刷新商店栏位" message redraws a single slot. Open redraws all five slots and sets the pointer to
 * Hang, and Close resets it to None. FreshShopGrid builds a throwaway Role from config to read
 * name, rarity, icon and skills.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Shop : UI_HandlerBase
{
    /// <summary>
    /// Per-slot lists (keys 0 to 4) of spawned skill-name labels, emptied before each redraw so
    /// labels do not pile up.
    /// </summary>
    Dictionary<int, List<GameObject>> ShopFates;

    public UI_Shop(UI_Prefab p) : base(p)
    {
        ShopFates = new Dictionary<int, List<GameObject>> {
            {0,new List<GameObject>() },
            {1,new List<GameObject>() },
            {2,new List<GameObject>() },
            {3,new List<GameObject>() },
            {4,new List<GameObject>() }
        };
    }

    public override void Close()
    {
        Pointer.Instance.State = ePointerState.None;
        AudioManager.Instance.PlayOnceSingle("UI_CommonClose", 0.2f);
    }

    public override void Init()
    {
        for (int i = 0; i < 5; i++)
        {
            // Copy of i so each click handler captures its own slot rather than the final loop
            // value.
            int slot = i;
            UI_Prefab grid = Prefab.GetNode(i).GetComponent<UI_Prefab>();
            // Node 5 of a slot is the buy button; FreshShopGrid hides it for empty slots, so an
            // empty slot cannot be bought.
            grid.GetNode(5).GetComponent<Button>().onClick.AddListener(()=>
            {
                //传递当前位置，消息处理后，我们知道此时选择了的哪个槽
                Singleton<BattleCenter>.Instance.BuyGrid(slot, grid.GetNode(3).transform.position);
            });
        }

        //刷新栏位
        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("刷新商店栏位", (msg) =>
        {
            FreshShopGrid((int)msg[0]);
        });
        
        // The panel's own node 5 closes it through UI_Center, which leads to Close.
        Prefab.GetNode(5).GetComponent<Button>().onClick.AddListener(()=>
        {
            Singleton<UI_Center>.Instance.Close("UI_Shop");
        });
        Prefab.GetNode(6).GetComponent<Button>().onClick.AddListener(() =>
        {
            // Setting the toggle off afterwards fires onValueChanged when it was on, which clears
            // BattleData.Locked through the listener below.
            Singleton<BattleCenter>.Instance.Btn_FreshShop();
            //刷新完商店后，解除锁定
            Prefab.GetNode(7).GetComponent<Toggle>().isOn = false;
        });
        Prefab.GetNode(7).GetComponent<Toggle>().onValueChanged.AddListener((v) =>
        { 
            // Locked simply mirrors the toggle value.
            if(v)
                Singleton<BattleCenter>.Instance.BattleData.Locked = true;
            else
                Singleton<BattleCenter>.Instance.BattleData.Locked = false;
        });
    }

    public override void Open()
    {
        //刷新棋子
        for (int i = 0; i < 5; i++)
        {
            FreshShopGrid(i);
        }

        Pointer.Instance.State = ePointerState.Hang;
        AudioManager.Instance.PlayOnce("UI_CommonOpen");
    }

    /// <summary>
    /// Redraws one slot from the shop list; index is the slot index and must be 0 to 4.
    /// </summary>
    void FreshShopGrid(int index)
    {
        UI_Prefab grid = Prefab.GetNode(index).GetComponent<UI_Prefab>();
        string roleId = Singleton<BattleCenter>.Instance.BattleData.Shops[index];

        // A null or empty id marks an empty slot. It hides the name, icon and buy nodes, shows "-"
        // and disables the info button, removing its listener so it cannot send a stale role.
        if (roleId == null || roleId == "")
        {
            grid.GetNode(0).gameObject.SetActive(false);
            grid.GetNode(1).gameObject.SetActive(false);
            grid.GetNode(4).GetComponent<Text>().text = "-";
            grid.GetNode(5).gameObject.SetActive(false);
            var btn = grid.GetNode(7).GetComponent<Button>();
            btn.interactable = false;
            btn.onClick.RemoveAllListeners();
            return;
        }
        // Built on every redraw only to read its config; the info button below also sends this
        // instance.
        Role role = new Role();
        role.OnInit(Singleton<GameCenter>.Instance.GetConfig("role", roleId));

        MathG.ClearList(ShopFates[index]);

        var cfg = role.Config;
        // Rare is a 1-based rank used to index RareColors, so rare 1 uses RareColors[0]; a rank
        // below 1 or past the array length throws.
        int rare = int.Parse(cfg.GetData("Rare"));

        grid.GetNode(0).gameObject.SetActive(true);
        grid.GetNode(0).GetComponent<Text>().text = TextManager.GetText(cfg.GetData("Name"));

        grid.GetNode(1).gameObject.SetActive(true);
        grid.GetNode(2).GetComponent<Image>().color = BattleMono.Instance.RareColors[rare - 1];
        grid.GetNode(3).GetComponent<Image>().sprite = AtlasManager.GetSprite(cfg.GetData("Icon"));
        grid.GetNode(4).GetComponent<Text>().text = rare.ToString();

        //等级标示
        grid.GetNode(5).gameObject.SetActive(true);

        //商店选项
        var button = grid.GetNode(7).GetComponent<Button>();
        button.interactable = true;
        // Clearing listeners before adding keeps exactly one handler across repeated redraws.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            Singleton<KS_MsgCenter>.Instance.SendMessage("刷新角色信息", new object[] { role});
        });


        //显示天生性格

        string [] fates = cfg.GetData("Skill").Split(';');

        // Skill is a semicolon-separated list of skill ids in which "0" means no skill; a value of
        // "x;0;y" yields two labels.
        for (int i = 0; i < fates.Length; i++)
        {
            if(fates[i]=="0")
            {
                continue;
            }
            Config fateConfig = Singleton<GameCenter>.Instance.GetConfig("skill", fates[i]);
            UI_Prefab prefab = GameObject.Instantiate(ResourceManager.LoadPrefabSync("Prefab/UI/UI_FateSkillName"),
                grid.GetNode(6)).GetComponent<UI_Prefab>();

            ShopFates[index].Add(prefab.gameObject);
            prefab.GetNode(0).GetComponent<Text>().text = TextManager.GetText(fateConfig.GetData("Name"));
        }
    }
}
