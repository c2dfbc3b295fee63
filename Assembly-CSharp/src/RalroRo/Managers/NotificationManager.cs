/*
 * Slides a single on-screen notification panel into view for a set time and then back out.
 */
using UnityEngine;
using RalroRo.Extensions;

namespace RalroRo.Managers
{
    /// <summary>
    /// GetInstance finds or creates the one instance, and Show stores the text and a closing time.
    /// Update eases the panel's Background toward the shown or the hidden height each frame,
    /// depending on whether that time has passed.
    /// </summary>
    public class NotificationManager : MonoBehaviour
    {
        public const string ClassName = "NotificationManager";

        public static NotificationManager instance = null;

        float openTime;

        Vector2 Positions;

        public CyriTiaGUIPanel panel;

        public static void GetInstance()
        {
            if (instance == null)
            {
                // An object already in the scene is reused; otherwise the prefab of the same name
                // is loaded from Resources.
                if (GameObject.Find(ClassName))
                {
                    instance = GameObject.Find(ClassName).GetComponent<NotificationManager>();
                }
                else
                {
                    instance = (NotificationManager)Instantiate(Resources.Load(ClassName, typeof(NotificationManager)));
                }

                instance.name = ClassName;
            }
        }

        void Awake()
        {
            instance = this;

            // x is the shown height and y the hidden one: for a 1000-pixel-high screen, 975 and
            // 1050.
            Positions = new Vector2(Screen.height * 0.975f, Screen.height * 1.05f);
        }

        // Update is called once per frame
        void Update()
        {
            // Moves a fifth of the distance per 0.04 s frame (deltaTime × 5), so the panel eases
            // in and slows as it nears its target.
            panel["Background"].transform.position = panel["Background"].transform.position.SetY(openTime > Time.time ? Mathf.Lerp(panel["Background"].transform.position.y, Positions.x, Time.deltaTime * 5f) : Mathf.Lerp(panel["Background"].transform.position.y, Positions.y, Time.deltaTime * 5f));
        }

        public static void Show(string text, float duration)
        {
            GetInstance();

            // Called at Time.time 10 with duration 3, this keeps the panel showing until 13, and a
            // new call resets the timer.
            instance.openTime = Time.time + duration;

            instance.panel["Background"]["Text"].SetText(text);
        }
    }
}
