/*
 * A scene component pointing back to its BaseGrid, with Transform nodes looked up by index.
 */
using UnityEngine;

public class GridHandler : MonoBehaviour
{
    public BaseGrid Grid { get; set; }
    public Transform[] Nodes;
    public Transform GetNode(int index)
    { 
        return Nodes[index];
    }
}
