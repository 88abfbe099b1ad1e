/*
 * Forwards a string key to StrDelegate; with no delegate assigned nothing happens.
 */
using UnityEngine;

public class AnimCaller : MonoBehaviour
{
    public StrDelegate StrDelegate;
    public void AnimCall(string key)
    {
        StrDelegate?.Invoke(key);
    }
}
