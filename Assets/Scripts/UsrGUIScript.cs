/*
 * Opens protected GUIScript members to other scripts: usrSetupGUI lays out the camera frame, and
 * the other methods pass straight through to cam, setPlane and getPlanePos.
 */
using UnityEngine;

/**
 *
 * ローカルカメラ権限を上げたスクリプト
 * （powerup GUIScript.cs をベースとしてる）
 */
public class UsrGUIScript : GUIScript {
  
  // 設定
  public void usrSetupGUI(Camera _cam) {
    cam = _cam;

    // カメラの位置を強制的にセットする
    cam.transform.position = new Vector3(0f, 0f, 0f);
    cam.transform.rotation = new Quaternion();

    // スクリーン座標の左下、右上を指定して、その座標にあたるカメラから距離50の平面上のワールド座標を取得します
    Vector3 p1 = cam.ScreenToWorldPoint( new Vector3(             0,               0, SCREEN_Z) );
    Vector3 p2 = cam.ScreenToWorldPoint( new Vector3(Screen.width, Screen.height, SCREEN_Z) );

    // 座標を元に大きさ(幅、高さ)を算出して保持しておきます
    camFullFrame = new Rect( p1.x, p1.y, p2.x - p1.x, p2.y - p1.y );

    // The larger ratio makes the 640x1136 frame cover the whole view and overflow on one axis; for
    // a 32 by 71 view, 0.05 against 0.0625 gives a 40 by 71 frame.
    float camRatioX = camFullFrame.width / 640f;
    float camRatioY = camFullFrame.height / 1136f;
    float camRatio = camRatioX < camRatioY ? camRatioY : camRatioX;
    camFrame = new Rect(0f, 0f, 640f * camRatio, 1136f * camRatio);
    // Centres the frame, so in that example x starts 4 units left of the view.
    camFrame.x = (camFullFrame.width - camFrame.width) / 2 + camFullFrame.x;
    camFrame.y = (camFullFrame.height - camFrame.height) / 2 + camFullFrame.y;
  }
  
  // 便利メソッド
  public Camera getCam() {
    return cam;
  }
  public GameObject usrSetPlane (Vector3 pos, Rect textureRect, Texture2D texture, bool transparent) {
    return setPlane(pos, textureRect, texture, transparent);
  }

  public GameObject usrSetPlane (Vector3 pos, float angle, Rect textureRect, Texture2D texture, bool transparent) {
    return setPlane(pos, angle, textureRect, texture, transparent);
  }

  public Vector3 usrGetPlanePos(Vector3 pos) {
    return getPlanePos(pos);
  }
}
