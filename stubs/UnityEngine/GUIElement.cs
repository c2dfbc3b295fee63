// Stand-in for UnityEngine.GUIElement: placed on the screen by its transform, position x/y as a
// 0..1 viewport point and scale x/y as a fraction of the screen. HitTest is geometry only: an
// inactive or disabled element still answers, so callers check activeSelf themselves.
namespace UnityEngine
{
    public class GUIElement : Behaviour
    {
        public bool HitTest(Vector3 screenPosition)
        {
            Vector3 p = transform.position;
            Vector3 s = transform.lossyScale;
            Rect r = new Rect((p.x - s.x / 2) * Screen.width, (p.y - s.y / 2) * Screen.height, s.x * Screen.width, s.y * Screen.height);

            return r.Contains(screenPosition);
        }
    }
}
