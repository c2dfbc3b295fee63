using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Gives each frame's touch (the mouse) and keys to the handler of the panel on top of the stack
/// only: MouseDown, MouseDrag while the held touch moves, MouseUp, and KeyDown when a key goes
/// down. The position is in panel coordinates, which are the screen's pixels: the GUI camera shows
/// one unit a pixel from the origin.
/// </summary>
public static class InputManager
{
    public delegate void InputHandler(CyriTiaGUIPanel panel, Vector2 mousePos, EventType mouseEvent);

    private static readonly List<KeyValuePair<CyriTiaGUIPanel, InputHandler>> panels = new List<KeyValuePair<CyriTiaGUIPanel, InputHandler>>();

    private static CoroutineHandler router;

    private static Vector2 lastPosition;

    /// <summary>
    /// Set while a button pops, so other taps are ignored; cleared when the touch is released.
    /// </summary>
    public static bool IsButtonPressed { get; set; }

    /// <summary>
    /// Puts the panel on top (again) with this handler.
    /// </summary>
    public static void AddToTop(CyriTiaGUIPanel panel, InputHandler handler)
    {
        Remove(panel);
        panels.Add(new KeyValuePair<CyriTiaGUIPanel, InputHandler>(panel, handler));

        if (router == null)
        {
            router = CoroutineHandler.Instance;
            router.StartCoroutine(Route());
        }
    }

    public static void Remove(CyriTiaGUIPanel panel)
    {
        panels.RemoveAll(p => p.Key == panel);
    }

    private static IEnumerator Route()
    {
        while (true)
        {
            yield return null;

            Vector2 position = Input.mousePosition;

            if (Input.GetMouseButtonDown(0))
            {
                Send(position, EventType.MouseDown);
            }
            else if (Input.GetMouseButton(0) && (position.x != lastPosition.x || position.y != lastPosition.y))
            {
                Send(position, EventType.MouseDrag);
            }

            if (Input.GetMouseButtonUp(0))
            {
                Send(position, EventType.MouseUp);
                IsButtonPressed = false;
            }

            if (Enum.GetValues(typeof(KeyCode)).Cast<KeyCode>().Any(Input.GetKeyDown))
            {
                Send(position, EventType.KeyDown);
            }

            lastPosition = position;
        }
    }

    /// <summary>
    /// Panels destroyed with their scene leave the stack.
    /// </summary>
    private static void Send(Vector2 position, EventType mouseEvent)
    {
        panels.RemoveAll(p => p.Key == null);

        if (panels.Count > 0)
        {
            var top = panels[panels.Count - 1];

            top.Value(top.Key, position, mouseEvent);
        }
    }
}
