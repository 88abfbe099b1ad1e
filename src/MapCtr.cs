/*
 * Hands out enemy spawn points from the last array entry down to the first, then wraps; with three
 * points the order is 2, 1, 0, 2.
 */
using UnityEngine;
public class MapCtr : MonoBehaviour
{
   
    public Transform PlayerBorn;
    public Transform[] EnemyBorns;

    private int count;

    public void Init()
    {
        count = EnemyBorns.Length - 1;
    }

    public Transform GetEnemyBornPoint()
    {
        int temp = count;
        count--;
        if (count < 0)
        {
            count = EnemyBorns.Length - 1;
        }
        return EnemyBorns[temp];
    }
    
}
