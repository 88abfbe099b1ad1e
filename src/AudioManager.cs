/*
 * Plays music and sound effects by id, loading clips from ResourceManager's audio data, and keeps
 * a per-id coroutine table so a single sound cannot start again until its delay has passed. The
 * first instance becomes the singleton and survives scene loads, and Instance throws if it is read
 * before any Awake. InitMessage ties sounds to game messages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager _instance;
    public static AudioManager Instance{
        get{
            if (_instance!=null)
            {
                return _instance;
            }
            else
            {
                throw new System.Exception("错误的单例调用过程");
            }
        }
    }
    public AudioSource AudioSource;
    public AudioSource MusicSource;
    private Dictionary<string,Coroutine> AudioCoros=new Dictionary<string, Coroutine>();

    private void Awake() {
        if (_instance==null)
        {
            _instance=this;
        }
        DontDestroyOnLoad(gameObject);
    }

    public void PlayMusic(string id)
    {
        MusicSource.clip=Singleton<ResourceManager>.Instance.audio.GetRsc(id);
        MusicSource.Play();
    }
    public void PlayOnce(string id)
    {
        AudioSource.PlayOneShot(Singleton<ResourceManager>.Instance.audio.GetRsc(id));
    }

    public void PlayOnceSingle(string id,float delay)
    {
        if (!AudioCoros.ContainsKey(id))
        {
            // A repeat request for the same id is ignored while its coroutine is still listed.
            AudioCoros[id]=StartCoroutine(AudioDelayCoro(id,delay));
        }
    }

    public void PlayOnceSingle(string[] ids,float delay)
    {
        // Int Random.Range excludes the upper bound, so any index from 0 to Length-1 can be
        // picked.
        string choose=ids[Random.Range(0,ids.Length)];
        if (!AudioCoros.ContainsKey(choose))
        {
            AudioCoros[choose]=StartCoroutine(AudioDelayCoro(choose,delay));
        }
    }

    public bool CheckAudioSingle(string id)
    {
        return AudioCoros.ContainsKey(id);
    }

    public void StopAudioSingle(string id)
    {
        if (AudioCoros.ContainsKey(id))
        {
            StopCoroutine(AudioCoros[id]);
            AudioCoros.Remove(id);
        }
    }

    IEnumerator AudioDelayCoro(string id,float delay)
    {
        // Plays one frame later, then keeps the id listed until at least delay seconds of frames
        // pass; at 60 fps, 0.2 holds it for about 12 frames.
        yield return null;
        PlayOnce(id);
        do
        {
            delay-=Time.deltaTime;
            yield return null;
        } while (delay > 0);
        AudioCoros.Remove(id);
    }

    public void InitMessage()
    {
        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("消耗金币",(msg)=> PlayOnce("UI_Purchase"));
        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("获得金币",(msg)=> PlayOnceSingle("UI_GetCoin",0.2f));
        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("获得经验",(msg)=>PlayOnce("UI_GetExp"));
        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("行为阻挡",(msg)=>PlayOnce("UI_Refused"));
        Singleton<KS_MsgCenter>.Instance.ReceiveMessage("进入战斗阶段",(msg)=>PlayOnce("Battle_Start"));
    }
}
