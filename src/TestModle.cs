using UnityEngine;

public class TestModle : MonoBehaviour
{
    public Vector3 test1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            
            // Flips the y sign only: (1, 2, 0) becomes (1, -2, 0).
            test1 = Vector3.Reflect(test1, Vector3.up);

        }
    }
}
