using System;
using UnityEngine;

/// <summary>
/// A message box with a title, a message and an OK and a Cancel button when asked for, on the
/// pop-up panel (the prefab of this name in Resources), which takes the input while it is shown.
/// One window is shown at a time: a new one takes the place of the last. OK calls back true and
/// Cancel false, after hiding it.
/// </summary>
public static class PopUpWindow
{
    public class Window
    {
        public string Title = string.Empty;

        public string Message = string.Empty;

        public bool okButton;

        public bool cancelButton;

        public Action<bool> callback;

        public Window()
        {
        }

        public Window(string title, string message, bool okButton, bool cancelButton, Action<bool> callback)
        {
            Title = title;
            Message = message;
            this.okButton = okButton;
            this.cancelButton = cancelButton;
            this.callback = callback;
        }
    }

    private static CyriTiaGUIPanel panel;

    private static Window current;

    public static Window Show(Window window)
    {
        if (panel == null)
        {
            panel = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("PopUpWindow"))).GetComponent<CyriTiaGUIPanel>();
            panel.name = "PopUpWindow";
        }

        current = window;
        panel["Background"]["Title"].SetText(window.Title);
        panel["Background"]["Message"].SetText(window.Message);
        panel.SetVisible(true, true);
        panel["Background"]["OK"].SetVisible(window.okButton, true);
        panel["Background"]["Cancel"].SetVisible(window.cancelButton, true);
        InputManager.AddToTop(panel, OnTouch);

        return window;
    }

    /// <summary>
    /// Hides the window if it is still the one shown.
    /// </summary>
    public static void Hide(Window window)
    {
        if (window == current)
        {
            Hide();
        }
    }

    public static void Hide()
    {
        if (current == null)
        {
            return;
        }

        current = null;
        panel.SetVisible(false, true);
        InputManager.Remove(panel);
    }

    private static void OnTouch(CyriTiaGUIPanel touched, Vector2 mousePos, EventType mouseEvent)
    {
        touched["Background"]["OK"].HitTest(mousePos, mouseEvent, id => Answer(true));
        touched["Background"]["Cancel"].HitTest(mousePos, mouseEvent, id => Answer(false));
    }

    private static void Answer(bool ok)
    {
        var window = current;

        Hide();

        if (window != null && window.callback != null)
        {
            window.callback(ok);
        }
    }
}
