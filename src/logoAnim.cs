/*
 * Forwards OnAnimComplete to the assigned LogoScene, which then schedules the scene change.
 */
using UnityEngine;

public class logoAnim : MonoBehaviour
{
    public LogoScene logoScene;

    public void OnAnimComplete() { 
        logoScene.OnAnimComplete();
    }
     
}
