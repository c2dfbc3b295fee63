/*
 * Finds or creates a single GUI camera component and sets it up as an orthographic camera framing
 * a given screen size. Set renders only the "GUI" layer and clears depth only, so this camera
 * draws over what other cameras have already drawn.
 */
using UnityEngine;

public class CyriTiaGUICamera : MonoBehaviour
{

    private static CyriTiaGUICamera instance;

    public static CyriTiaGUICamera Instance
    {
        get
        {
            if (instance == null)
            {
                return instance = FindObjectOfType<CyriTiaGUICamera>() ? FindObjectOfType<CyriTiaGUICamera>() : new GameObject("GUICamera", typeof(CyriTiaGUICamera), typeof(Camera)).GetComponent<CyriTiaGUICamera>();
            }
            else
            {
                return instance;
            }
        }
    }
    public static void Set(Vector2 size)
    {

        // The camera is centred on the size and sees half its height above and below, so a size of
        // 1280x720 puts it at (640, 360) with orthographic size 360, spanning y 0 to 720.
        Instance.camera.transform.localPosition = new Vector3(size.x / 2.0f, size.y / 2.0f, -500);
        Instance.camera.camera.isOrthoGraphic = true;
        Instance.camera.camera.orthographicSize = size.y / 2.0f;
        Instance.camera.camera.cullingMask = 1 << LayerHelper.NameToLayer("GUI");
        Instance.camera.camera.clearFlags = CameraClearFlags.Depth;
    }
}
