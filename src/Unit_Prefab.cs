/*
 * A unit's scene component: owner handler, indexed node transforms, and OnAnimCall strings
 * forwarded to AnimCall when set.
 */
using UnityEngine;

public class Unit_Prefab : MonoBehaviour
{
    public object UnitHandler;
    public Transform[] Nodes;
    public StrDelegate AnimCall;

    public Transform GetNode(int index)
    {
        return Nodes[index];
    }
    public void OnAnimCall(string str)
    { 
        if (AnimCall != null)
        {
            AnimCall(str);
        }
    }
}
