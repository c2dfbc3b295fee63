/*
 * Sets this object's vertical local scale once in Start from the main camera's aspect ratio,
 * keeping x and z as they are; at 0.625 it is left untouched.
 */
using RalroRo.Extensions;
using RalroRo.Helpers;
using UnityEngine;

public class AspectResizer : MonoBehaviour {
  private void Start() {
    if (MathfHelper.ApproximatelyScale(Camera.mainCamera.aspect, 0.6666667F, 2)) {
      // Each matching check overwrites y, so if several tests passed, the last matching one wins.
      gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, 0.95F, gameObject.transform.localScale.z);
    }
    if (MathfHelper.ApproximatelyScale(Camera.mainCamera.aspect, 0.6F, 2)) {
      gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, 0.85F, gameObject.transform.localScale.z);
    }
    if (MathfHelper.ApproximatelyScale(Camera.mainCamera.aspect, 0.5625F, 2)) { // 16:9 2048x1152
      gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, 0.85F, gameObject.transform.localScale.z);
    }
    if (MathfHelper.ApproximatelyScale(Camera.mainCamera.aspect, 0.625F, 2)) { // 16:10 1280x800
    }
    if (MathfHelper.ApproximatelyScale(Camera.mainCamera.aspect, 0.75F, 2)) { // 4:3 1024x768
      // Here y is derived from x instead of a fixed value: with x = 1, y becomes 1 / 0.75 ≈ 1.333.
      gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, gameObject.transform.localScale.x / 0.75F, gameObject.transform.localScale.z);
    }
  }
}
