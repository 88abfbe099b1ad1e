using UnityEngine;

public class TestMovePull : MonoBehaviour
{
    public Vector3 direct;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        // direct is in units per second along this object's own axes.
        transform.Translate(direct * Time.deltaTime);
    }
}
