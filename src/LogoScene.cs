/*
 * Waits changeSceneDelayAfterAnim seconds after OnAnimComplete, then loads the scene at build
 * index firstGameSceneIdx. Each call starts its own wait.
 */
using System.Collections;
using System.Collections.Generic; 
using UnityEngine.SceneManagement;
using UnityEngine;

public class LogoScene : MonoBehaviour
{
    public int firstGameSceneIdx = 1;
    public float changeSceneDelayAfterAnim = 2f;
     
    public void OnAnimComplete() {
        StartCoroutine(ChangeScene());
    }

    IEnumerator ChangeScene() {
        yield return new WaitForSeconds(changeSceneDelayAfterAnim);
        SceneManager.LoadScene(firstGameSceneIdx);
    }
}
