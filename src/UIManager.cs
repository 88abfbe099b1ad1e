/*
 * Has empty Start and Update methods and no other behaviour.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
