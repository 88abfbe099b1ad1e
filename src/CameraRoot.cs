/*
 * Positions the camera on enable by aspect ratio: below 3:2, such as 4:3 at 1.33, it uses the
 * higher position, otherwise the lower one.
 */
using UnityEngine;

public class CameraRoot : MonoBehaviour
{
    void Awake()
    {

    }

    void OnEnable()
    {
        AdjustCameraPositionByResolution();
    }

    private void AdjustCameraPositionByResolution()
    {
        var ratio=Screen.currentResolution;
        

        if ((float)ratio.width/ratio.height<1.5f)
        {
            transform.position=new Vector3(6.05f,9.81f,5.42f);
        }
        else
        {
            transform.position=new Vector3(4.7f,7.48f,5.42f);
        }
    }
}
