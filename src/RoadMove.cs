/*
 * Each unpaused frame, rotates the object about Y by negated device tilt on Android and iOS or by
 * the horizontal axis elsewhere, then moves it down its own Y axis.
 */
using UnityEngine;

public class RoadMove : MonoBehaviour {
  bool paused;
  Transform thisTransform;

  void OnPauseGame() {
    paused = true;
  }

  void OnResumeGame() {
    paused = false;
  }

  void Awake() {
    thisTransform = transform;
  }

  void Update() {
    if (paused) {
      return;
    }
    if (Application.platform == RuntimePlatform.Android ||
      Application.platform == RuntimePlatform.IPhonePlayer) {
      thisTransform.Rotate(0, -GameValues.accelerationDegree * Input.acceleration.y * Time.deltaTime, 0);
    } else {
      thisTransform.Rotate(0, GameValues.keyDegree * Input.GetAxis("Horizontal") * Time.deltaTime, 0);
    }
    // Moves in local space; scaling by deltaTime makes the speed per second.
    thisTransform.Translate(0, -GameValues.slidingSpeed * Time.deltaTime, 0);
  }
}
