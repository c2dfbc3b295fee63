/*
 * Keeps a debug log in static fields shared by all instances and draws it with IMGUI. A bottom bar
 * shows the latest line and, when clicked, expands into a full-screen view of the whole log. On
 * Awake a coroutine records session events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using RalroRo.Helpers;
using UnityEngine;

public class DebugHandler : MonoBehaviour {
  /// <summary>
  /// Reads and writes Value through the given getter and setter delegates instead of a stored
  /// field.
  /// </summary>
  public sealed class Ref<T> {
    private readonly Func<T> getter;
    private readonly Action<T> setter;

    public Ref(Func<T> getter, Action<T> setter) {
      this.getter = getter;
      this.setter = setter;
    }

    public T Value {
      get { return getter(); }
      set { setter(value); }
    }
  }

  private static readonly StringBuilder log = new StringBuilder();

  public static string Log {
    get {
      return log.ToString();
    }
  }

  public static void DebugLog(string message) {
    log.AppendLine(message);
    lastLine = message;
    UnityEngine.Debug.Log(message);
  }

  private const float height = 20f;

  private static bool fullPageDisplay;
  private static Vector2 scrollPosition;

  private static string lastLine;
  private string something = string.Empty;

  private void OnGUI() {
    if (!fullPageDisplay) {
      // The bar covers the left nine tenths of the bottom 20 pixels. Clicking it logs "clicked",
      // which then becomes the shown line, and opens full-page mode.
      if (GUI.Button(new Rect(0, Screen.height - height, Screen.width - Screen.width / 10, height), lastLine, "box")) {
        DebugLog("clicked");
        fullPageDisplay = true;
      }
    } else {
      scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(Screen.width - Screen.width / 10), GUILayout.Height(Screen.height));
      // This button shows the whole log and covers the scroll view, so any click closes it again.
      if (GUI.Button(new Rect(0, 0, Screen.width - Screen.width / 10, Screen.height), Log, "box")) {
        DebugLog("clicked again");
        fullPageDisplay = false;
      }
      GUILayout.EndScrollView();
    }

    // The "D" button fills the remaining tenth: with Screen.width 1000 the bar is 900 wide, and
    // this button starts at x = 901 with width 99.
    if (UnityEngine.GUI.Button(new Rect(Screen.width - Screen.width / 10 + 1, Screen.height - height, Screen.width / 10 - 1, height), "D")) {
      DebugLog("blinked");
    }
  }

  private void Awake() {
    StartCoroutine(Test());
  }

  /// <summary>
  /// Session events go out in the order Start, Work, Stop, because Test waits for Breaking to
  /// finish before logging Stop.
  /// </summary>
  public IEnumerator Test() {
    Debug.Log("Belépek");
    SessionManager.LogEvent("Start");
    yield return StartCoroutine(Breaking());
    Debug.Log("Kilépek");
    SessionManager.LogEvent("Stop");
  }

  public IEnumerator Breaking() {
    Debug.Log("Brékelek");
    SessionManager.LogEvent("Work");
    yield break;
  }

  private void OnPopUpCallBack(bool ok) {
    Debug.Log("clicked: " + ok);
  }
}
