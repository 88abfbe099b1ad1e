/*
 * Fills and shows a role's detail panel: rarity colour, icon, name, stars, eight stats and its
 * skills. The role-info message stores the role and fills the panel before opening it. Each skill
 * toggle in list group 0 shows its skill's name, description and effect text when switched on.
 * While the panel is open, Pointer is set to Hang so board presses are ignored; closing sets it
 * back to None.
 */
using KahaGameCore.Tools;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_RoleDetail : UI_HandlerBase
{
    /// <summary>
    /// Set by InitRoleDetail and read by ShowSkill, so toggles work only after a role has been
    /// shown.
    /// </summary>
    private Role Role;

    public UI_RoleDetail(UI_Prefab p) : base(p)
    {
    }

    public override void Close()
    {
        Pointer.Instance.State = ePointerState.None;
        AudioManager.Instance.PlayOnceSingle("UI_CommonClose",0.2f);
    }

    public override void Init()
    {
        KS_MsgCenter.Instance.ReceiveMessage("刷新角色信息", (msg) =>
        {
            InitRoleDetail((Role)msg[0]);

            UI_Center.Instance.Open("UI_RoleDetail");
        });

        int index = 0;
        foreach (var node in Prefab.GetListGroup(0).List)
        {
            // Copies the counter so each listener keeps its own slot index instead of the shared,
            // final value of index.
            int skillIndex = index;
            node.GetComponent<Toggle>().onValueChanged.AddListener((arg0) =>
            {
                // Only the toggle being switched on shows its skill; switching off is ignored.
                if (arg0)
                    ShowSkill(skillIndex);
            });
            index++;
        }

        Prefab.GetNode(8).GetComponent<Button>().onClick.AddListener(() =>
        {
            UI_Center.Instance.Close("UI_RoleDetail");
        });


    }

    public override void Open()
    {
        Pointer.Instance.State = ePointerState.Hang;
        AudioManager.Instance.PlayOnce("UI_CommonOpen");
    }

    private void InitRoleDetail(Role role)
    {
        // Keeps the role for ShowSkill. Rare in the config is 1-based, so Rare 1 uses
        // RareColors[0].
        Role = role;
        // 稀有等级
        Prefab.GetNode(0).GetComponent<Image>().color = BattleMono.Instance.RareColors[int.Parse(role.Config.GetData("Rare")) - 1];

        // 角色图标
        Prefab.GetNode(1).GetComponent<Image>().sprite = AtlasManager.GetSprite(role.Config.GetData("Icon"));

        // 名字
        Prefab.GetNode(2).GetComponent<Text>().text = TextManager.GetText(role.Config.GetData("Name"));

        // 角色星星

        var groups = Prefab.GetNode(3).GetComponent<UI_Prefab>();

        // All three stars are hidden, then the first Level of them are shown; Level 2 shows two.
        List<Image> starImages = new List<Image>()
        {
            groups.GetNode(0).GetComponent<Image>(), groups.GetNode(1).GetComponent<Image>(), groups.GetNode(2).GetComponent<Image>()
        };
        foreach (var img in starImages)
        {
            img.gameObject.SetActive(false);
        }

        for (int i = 0; i < int.Parse(role.Config.GetData("Level")); i++)
        {
            starImages[i].gameObject.SetActive(true);
        }

        // 角色属性
        var attrs = Prefab.GetNode(4).GetComponent<UI_Prefab>();
        // Rows 0 to 7 of node 4 are bound by position, so the prefab row order must match this
        // property order.
        attrs.GetNode(0).Find("value").GetComponent<Text>().text = role.GetProperty(ePropertyType.Health).ToString();
        attrs.GetNode(1).Find("value").GetComponent<Text>().text = role.GetProperty(ePropertyType.Attack).ToString();
        attrs.GetNode(2).Find("value").GetComponent<Text>().text = role.GetProperty(ePropertyType.Armor).ToString();
        attrs.GetNode(3).Find("value").GetComponent<Text>().text = role.GetProperty(ePropertyType.mAttack).ToString();
        attrs.GetNode(4).Find("value").GetComponent<Text>().text = role.GetProperty(ePropertyType.mArmor).ToString();
        attrs.GetNode(5).Find("value").GetComponent<Text>().text = role.GetProperty(ePropertyType.AttackSpeed).ToString();
        attrs.GetNode(6).Find("value").GetComponent<Text>().text = role.GetProperty(ePropertyType.AttackRange).ToString();
        attrs.GetNode(7).Find("value").GetComponent<Text>().text = role.GetProperty(ePropertyType.Critical).ToString();

        // 角色技能
        foreach (var node in Prefab.GetListGroup(0).List)
        {
            // Every skill slot is disabled and blanked first, so slots this role does not use show
            // nothing left over from a previous role.
            Toggle skillGroup = node.GetComponent<Toggle>();
            UI_Prefab skillNodeGroups = skillGroup.GetComponent<UI_Prefab>();
            skillGroup.enabled = false;
            skillNodeGroups.GetNode(0).gameObject.SetActive(false);
        }

        // Ids are PowerSkill followed by Skill, split on ';', so the power skill takes slot 0.
        // PowerSkill "101" with Skill "201;202" fills slots 0 to 2.
        string[] strSkillReps = (role.Config.GetData("PowerSkill") + ";" + role.Config.GetData("Skill")).Split(';');
        for (int i = 0; i < strSkillReps.Length; i++)
        {
            Config skillConfig = GameCenter.Instance.GetConfig("skill", strSkillReps[i]);
            Toggle skillGroup = Prefab.GetListGroup(0).List[i].GetComponent<Toggle>();
            skillGroup.enabled = true;
            UI_Prefab skillNodeGroups = skillGroup.GetComponent<UI_Prefab>();
            skillNodeGroups.GetNode(0).gameObject.SetActive(true);
            skillNodeGroups.GetNode(1).GetComponent<Image>().sprite = AtlasManager.GetSprite(skillConfig.GetData("Icon"));
            skillNodeGroups.GetNode(2).GetComponent<Text>().text = TextManager.GetText(skillConfig.GetData("Name"));
        }

        // Slot 0, the power skill, is shown by default.
        ShowSkill(0);

       
    }

    private void ShowSkill(int index)
    {
        // Rebuilds the same id list as InitRoleDetail, so the index matches the slot order.
        string[] skillIds = (Role.Config.GetData("PowerSkill") + ";" + Role.Config.GetData("Skill")).Split(';');
        Config skillConfig = GameCenter.Instance.GetConfig("skill", skillIds[index]);
        Prefab.GetNode(5).GetComponent<Text>().text = TextManager.GetText(skillConfig.GetData("Name"));
        Prefab.GetNode(6).GetComponent<Text>().text = TextManager.GetText(skillConfig.GetData("Desc"));

        string effectDesc =  TextManager.GetText(skillConfig.GetData("EffectDesc"));
        // Config text stores line breaks as a backslash followed by n; these become real newlines.
        effectDesc = effectDesc.Replace("\\n","\n");
        Prefab.GetNode(7).GetComponent<Text>().text =effectDesc;
    }
}
