// Stand-in for UnityEngine.EventType: the events the scripts handle, with Unity's values and the
// old lower-case names of the mouse events.
namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseDrag = 3,
        KeyDown = 4,
        mouseDown = MouseDown,
        mouseUp = MouseUp,
        mouseDrag = MouseDrag
    }
}
