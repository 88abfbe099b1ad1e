/*
 * Lazily creates one T per closed generic type on first Instance access, using T's parameterless
 * constructor.
 */
using UnityEngine;

public class Singleton<T> where T : new()
{
    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new T();
            }
            return s_instance;
        }
    }
}
