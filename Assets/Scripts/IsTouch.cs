using UnityEngine;

/// <summary>
/// Touch 0 of the screen, read as cameraRoll_js reads it: whether it began, moved or ended this
/// frame, and where it is.
/// </summary>
public class IsTouch {

  public static bool began() {
    if (Input.touchCount == 0) return false;
    return Input.GetTouch(0).phase == TouchPhase.Began;
  }

  public static bool move() {
    if (Input.touchCount == 0) return false;
    return Input.GetTouch(0).phase == TouchPhase.Moved;
  }

  public static bool end() {
    if (Input.touchCount == 0) return false;
    return Input.GetTouch(0).phase == TouchPhase.Ended;
  }

  public static Vector3 getPosition() {
    return Input.GetTouch(0).position;
  }
}
