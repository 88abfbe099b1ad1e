/*
 * Reads the game, battle and UI singletons in Awake, hooks audio messages and opens the Battle UI
 * group in Start, then waits one second before StartBattle and ticks BattleCenter.Update every
 * frame after that.
 */
using UnityEngine;

public class CenterMono : MonoBehaviour
{
    float startDelay=1;

    private BattleCenter battle;

    void Awake()
    {
        GameCenter game = Singleton<GameCenter>.Instance;
        battle = Singleton<BattleCenter>.Instance;
        UI_Center ui = Singleton<UI_Center>.Instance;
    }

    // Start is called before the first frame update
    void Start()
    {
        AudioManager.Instance.InitMessage();

        Singleton<UI_Center>.Instance.OpenUIGroupById("Battle");
    }

    // Update is called once per frame
    void Update()
    {
        if (startDelay>0)
        {
            startDelay-=Time.deltaTime;
            if (startDelay<=0)
            {
                battle.StartBattle();
            }
        }
        else
        {
            battle.Update();
        }

    }
}
