/*
 * A loading screen. Awake subscribes to the LoadScene message, whose first argument names the
 * scene to load asynchronously. LoadLevel moves a displayed percentage toward real progress and
 * holds scene activation until the bar shows 100. It then waits a quarter second while the cover
 * image fades toward white, and finally lets the scene activate. OnGUI writes the floored
 * percentage to the slider and label each GUI pass. Start only gets the GameCenter singleton and
 * yields once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// 加载管理类
/// </summary>
public class LoadManager : MonoBehaviour
{
    public Slider loadbar;
    public Text loadpercent;
    public Image initcorver;

    private float process;
    private float trueprocess;

    private bool colorchange;

    void Awake()
    {
        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("LoadScene", OnLoadScene);
    }
    void OnDestroy()
    {
        Singleton<KS_MsgCenter>.Instance.RemoveMessage("LoadScene", OnLoadScene);
    }
    void OnLoadScene(params object[] msg)
    {
        StartCoroutine(LoadLevel((string)msg[0]));
    }
    void Start()
    {
        StartCoroutine(StartCoro());
    }
    IEnumerator StartCoro()
    {
        GameCenter center = Singleton<GameCenter>.Instance;
        yield return null;
    }
    IEnumerator LoadLevel(string str)
    {
        // 加载场景
        AsyncOperation op = SceneManager.LoadSceneAsync(str);
        trueprocess = 0;

        // While activation is held, Unity stops progress at 0.9. That is why the first loop aims
        // for 90 and the second loop fills the rest by time alone.
        op.allowSceneActivation = false;
        // 加载进度达到90停止 让进度条平滑过渡
        do
        {
            process = op.progress * 100;
            if (trueprocess < process)
            {
                // The display gains 100 per second, about 1.67 per frame at 60 fps, only while it
                // trails real progress, so it can pass it slightly.
                trueprocess += 100 * Time.deltaTime;
            }
            yield return null;
        } while (trueprocess < 90f);

        // 开始100%过渡
        do
        {
            trueprocess += 100 * Time.deltaTime;
            if (trueprocess > 100)
            {
                trueprocess = 100;
            }
            yield return null;
        } while (trueprocess < 100f);

        //保持停顿时间
        float colorsec = 0.25f;
        colorchange = true;
        do
        {
            colorsec -= Time.deltaTime;
            yield return null;
        } while (colorsec > 0);

        // 进度条满加载场景
        op.allowSceneActivation = true;
    }
    private void OnGUI()
    {
        loadbar.value = Mathf.FloorToInt(trueprocess) / 100f;
        loadpercent.text = Mathf.FloorToInt(trueprocess).ToString() + "%";
        if (colorchange)
        {
            initcorver.color = Color.Lerp(initcorver.color, Color.white, 4f * Time.deltaTime);
        }
    }
}
