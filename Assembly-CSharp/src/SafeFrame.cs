using UnityEngine;

//
// Zooms out the camera, so that its field is as big as the safe area in worst case
//
public class SafeFrame : MonoBehaviour
{
    public float SafeAspect;
    public float Aspect169;
    public float Aspect43;
    public Camera[] AdditionalCameras;

    void Awake( )
    {
        // For example, size 5 with SafeAspect 1.33 on a 1.78 screen gives about 3.74. Every
        // additional camera gets the same value.
        float ortho = Camera.main.orthographicSize * SafeAspect / Camera.main.aspect;
        Camera.main.orthographicSize = ortho;
        foreach ( Camera cam in AdditionalCameras )
        {
            cam.orthographicSize = ortho;
        }
    }
}
