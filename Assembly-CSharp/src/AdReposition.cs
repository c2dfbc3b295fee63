/*
 * Nudges this object's local position once, in Awake, according to the main camera's aspect ratio.
 * Objects whose name contains "Store" or "GUI_ENDGAME_MENU_640" get the smaller offset of -0.02
 * through AddY, and all others get -0.09.
 */
using RalroRo.Extensions;
using RalroRo.Helpers;
using UnityEngine;

public class AdReposition : MonoBehaviour {
  private void Awake() {
    // The aspect checks are separate if statements, not else-if, so every check whose
    // ApproximatelyScale test passes applies its own shift on top of any earlier one.
    if (MathfHelper.ApproximatelyScale(Camera.mainCamera.aspect, 0.6666667F, 2)) {
      if (gameObject.name.Contains("Store") || gameObject.name.Contains("GUI_ENDGAME_MENU_640")) {
        gameObject.transform.localPosition = gameObject.transform.localPosition.AddY(-0.02F);
      }
      else {
        gameObject.transform.localPosition = gameObject.transform.localPosition.AddY(-0.09F);
      }
    }
    if (MathfHelper.ApproximatelyScale(Camera.mainCamera.aspect, 0.6F, 2)) {
      if (gameObject.name.Contains("Store") || gameObject.name.Contains("GUI_ENDGAME_MENU_640")) {
        gameObject.transform.localPosition = gameObject.transform.localPosition.AddY(-0.02F);
      }
      else {
        gameObject.transform.localPosition = gameObject.transform.localPosition.AddY(-0.09F);
      }
    }
    if (MathfHelper.ApproximatelyScale(Camera.mainCamera.aspect, 0.5625F, 2)) { // 16:9 2048x1152
      if (gameObject.name.Contains("Store") || gameObject.name.Contains("GUI_ENDGAME_MENU_640")) {
        gameObject.transform.localPosition = gameObject.transform.localPosition.AddY(-0.02F);
      }
      else {
        gameObject.transform.localPosition = gameObject.transform.localPosition.AddY(-0.09F);
      }
    }
    // At 0.625 nothing is moved, so such screens keep the position set in the scene.
    if (MathfHelper.ApproximatelyScale(Camera.mainCamera.aspect, 0.625F, 2)) { // 16:10 1280x800
    }
    // The 4:3 case uses the same two offsets as the cases above.
    if (MathfHelper.ApproximatelyScale(Camera.mainCamera.aspect, 0.75F, 2)) { // 4:3 1024x768
      if (gameObject.name.Contains("Store") || gameObject.name.Contains("GUI_ENDGAME_MENU_640")) {
        gameObject.transform.localPosition = gameObject.transform.localPosition.AddY(-0.02F);
      }
      else {
        gameObject.transform.localPosition = gameObject.transform.localPosition.AddY(-0.09F);
      }
    }
  }
}
