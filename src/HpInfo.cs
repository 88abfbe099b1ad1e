/*
 * Health bar that tracks a Role's model on screen, showing health, a trailing damage bar, power
 * and level stars. SetInfoInstance resolves the sliders. SetParam binds the Role and subscribes to
 * its health and power changes and its destruction. SetParam must run before the first Update,
 * since Role is set nowhere else. Stop undoes those subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;
public class HpInfo : BattleInfoHandler
{
    private Role Role;

    private Slider hpSlider;
    private Slider hpSliderCache;
    private Slider powerSlider;
    
    private float cacheSpeed = 4;
    private float cacheDelay = 0.2f;
    public override void SetInfoInstance(UI_Prefab p)
    {
        base.SetInfoInstance(p);
        hpSlider = Info.GetNode(0).GetComponent<Slider>();
        hpSliderCache = Info.GetNode(1).GetComponent<Slider>();
        powerSlider = Info.GetNode(2).GetComponent<Slider>();
        hpSlider.value = 1;
        hpSliderCache.value = 1;
        powerSlider.value = 0;
    }

    /// <summary>
    /// After each health change the trailing bar holds for 0.2 seconds. Then it eases toward the
    /// real value by cacheSpeed times deltaTime per frame; for example 4 × 0.016 closes about 6% of
    /// the gap per frame at 60 fps.
    /// </summary>
    public override void Update()
    {
        if (Role.Model == null)
        {
            Stop();
            return;
        }
        Info.transform.position = Camera.main.WorldToScreenPoint(Role.Model.transform.position + new Vector3(0, 1.2f, 0));
        if (cacheDelay > 0)
        {
            cacheDelay -= Time.deltaTime;
            return;
        }
        hpSliderCache.value = Mathf.Lerp(hpSliderCache.value, hpSlider.value, cacheSpeed * Time.deltaTime);
    }

    public override void SetParam(params object[] msg)
    {
        Role = (Role)msg[0];
        // One divider per 250 health plus one; for example 1000 health gives 5. The first divider
        // is made transparent.
        int count = (int)Role.PropertyGroup.Propertys[ePropertyType.Health] / 250 + 1;
        var node = Info.GetNode(3);
        for (int i = 0; i < count; i++)
        {
            var go = GameObject.Instantiate(ResourceManager.LoadPrefabSync("Prefab/UI/HpBar_Division"), node);
            if (i == 0)
            {
                go.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            }
        }
        Role.PropertyGroup.ReceiveMessage(ePropertyType.Health, this.ChangeHp);
        Role.PropertyGroup.ReceiveMessage(ePropertyType.Power, this.ChangePower);
        Role.OnDestory += Stop;
        ShowStars();
    }
    public override void Stop()
    {
        base.Stop();
        Role.PropertyGroup.RemoveMessage(ePropertyType.Health, this.ChangeHp);
        Role.PropertyGroup.RemoveMessage(ePropertyType.Power, this.ChangePower);
        Role.OnDestory -= Stop;
    }

    void ShowStars()
    {
        HideStars();
        // Star nodes are 4 to 6; a Level of 2 activates nodes 4 and 5.
        int count = int.Parse(Role.Config.GetData("Level")) + 4;
        for (int i = 4; i < count; i++)
        {
            Info.GetNode(i).gameObject.SetActive(true);
        }
    }

    void HideStars()
    {
        for (int i = 4; i < 7; i++)
        {
            Info.GetNode(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The slider takes the reported value over the Health entry in Propertys; for example 600 over
    /// 1000 gives 0.6.
    /// </summary>
    void ChangeHp(float f)
    {
        hpSlider.value = f / Role.PropertyGroup.Propertys[ePropertyType.Health];
        cacheDelay = 0.2f;
    }
    void ChangePower(float f)
    {
        powerSlider.value = f / Role.PropertyGroup.Propertys[ePropertyType.Power];
    }
}
