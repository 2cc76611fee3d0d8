/*
 * Each unpaused frame, turns the object about Y by the same steering rule as RoadMove (negated
 * device tilt on mobile, horizontal axis elsewhere), but without any sliding movement.
 */
using UnityEngine;

public class SkyboxRotation : MonoBehaviour {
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
  }
}
