/*
 * Static helpers shared by the game scripts: single-axis edits of position, scale, rotation and
 * alpha, circular camera placement, rotation of a vector about the Y axis, the language check,
 * today's date as a number, segment intersection and a point-in-polygon test. The geometry methods
 * work on 2D points, which R fills from the x and z of the stage markers.
 */
using UnityEngine;
using System;

public class Util : MonoBehaviour {

  /// <summary>
  /// 位置設定
  /// </summary>
  public static void setPositionX(GameObject target, float x) {
    // Transform.position returns a copy, so each setter edits the copy and assigns it back; the
    // same pattern repeats below.
    Vector3 vec3 = target.transform.position;
    vec3.x = x;     // x=Left[-] Right[+]
    target.transform.position = vec3;
  }
  
  /// <summary>
  /// 位置設定
  /// </summary>
  public static void setPositionY(GameObject target, float y) {
    Vector3 vec3 = target.transform.position;
    vec3.y = y; // y=Up[+] Down[-]
    target.transform.position = vec3;
  }
  
  /// <summary>
  /// 位置設定
  /// </summary>
  public static void setPositionZ(GameObject target, float z) {
    Vector3 vec3 = target.transform.position;
    vec3.z = z; // z=Near[-] Far[+]
    target.transform.position = vec3;
  }

  /// <summary>
  /// ローカル拡大設定
  /// </summary>
  public static void setLocalScaleX(GameObject target, float x) {
    Vector3 vec3 = target.transform.localScale;
    vec3.x = x;
    target.transform.localScale = vec3;
  }
  
  /// <summary>
  /// 回転設定
  /// </summary>
  public static void setRotationX(GameObject target, float x) {
    Quaternion qa = target.transform.rotation;
    target.transform.rotation = Quaternion.Euler(new Vector3(x, qa.eulerAngles.y, qa.eulerAngles.z));
  }

  /// <summary>
  /// 回転設定
  /// </summary>
  public static void setRotationY(GameObject target, float y) {
    Quaternion qa = target.transform.rotation;
    target.transform.rotation = Quaternion.Euler(new Vector3(qa.eulerAngles.x, y, qa.eulerAngles.z));
  }
  
  /// <summary>
  /// 回転設定
  /// </summary>
  public static void setRotationZ(GameObject target, float z) {
    Quaternion qa = target.transform.rotation;
    target.transform.rotation = Quaternion.Euler(new Vector3(qa.eulerAngles.x, qa.eulerAngles.y, z));
  }
  
  /// <summary>
  /// 回転設定
  /// </summary>
  public static void setRotationXYZ(GameObject target, float x, float y, float z) {
    target.transform.rotation = Quaternion.Euler(new Vector3(x, y, z));
  }
  
  /// <summary>
  /// アルファ設定
  /// </summary>
  public static void setAlpha(GameObject target, float a) {
    Color color = target.renderer.material.color;
    color.a = a;
    target.renderer.material.color = color;
  }

  /// <summary>
  /// 位置設定
  /// </summary>
  public static void setPositionX(Camera target, float x) {
    Vector3 vec3 = target.transform.position;
    vec3.x = x;     // x=Left[-] Right[+]
    target.transform.position = vec3;
  }
  
  /// <summary>
  /// 位置設定
  /// </summary>
  public static void setPositionY(Camera target, float y) {
    Vector3 vec3 = target.transform.position;
    vec3.y = y; // y=Up[+] Down[-]
    target.transform.position = vec3;
  }
  
  /// <summary>
  /// 位置設定
  /// </summary>
  public static void setPositionZ(Camera target, float z) {
    Vector3 vec3 = target.transform.position;
    vec3.z = z; // z=Near[-] Far[+]
    target.transform.position = vec3;
  }

  /// <summary>
  /// 回転設定
  /// </summary>
  public static void setRotationY(Camera target, float y) {
    Quaternion qa = target.transform.rotation;
    target.transform.rotation = Quaternion.Euler(new Vector3(qa.eulerAngles.x, y, qa.eulerAngles.z));
  }

  public static void aroundToXZ(Camera target, float angleY, float distance, Vector3 centerPos) {
    // Degrees to radians. The camera goes on a circle of radius distance around centerPos in the
    // XZ plane, height unchanged, and a yaw of -angleY - 90 faces it to the centre: at angleY 0 it
    // sits at +x with yaw -90, looking along -x.
    float angle = angleY/180f * Mathf.PI;
    setPositionX(target, Mathf.Cos(angle)*distance + centerPos.x);
    setPositionZ(target, Mathf.Sin(angle)*distance + centerPos.z);
    setRotationY(target, -angleY - 90);
  }
  
  /// <summary>
  /// 加算回転
  /// </summary>
  public static Vector3 addRotateY(Vector3 vec, float angleY) {
    float angle = angleY/180f * Mathf.PI;
    float tmpSin = Mathf.Sin(angle);
    float tmpCos = Mathf.Cos(angle);
    // Rotates in the XZ plane; for example (1, 0, 0) by 90 gives about (0, 0, 1).
    return new Vector3((tmpCos * vec.x) - (tmpSin * vec.z), vec.y, (tmpSin * vec.x) + (tmpCos * vec.z));
  }
  
  /// <summary>
  /// 日本語かどうか
  /// </summary>
  public static bool isLangJp() {
    return Application.systemLanguage == SystemLanguage.Japanese;
  }
  
  /// <summary>
  /// 今日の日にち（int変換済み）
  /// </summary>
  public static int getToday() {
    DateTime date = System.DateTime.Now;
    // Year, month and day as digits in one number, so a later day always gives a larger value;
    // InvariantInfo keeps the pattern unaffected by the device culture.
    string tmpDateStr = date.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
    return int.Parse(tmpDateStr);
  }

  /**
   *
   * 線分 A1-A2 と線分 B1-B2 が交差しているかを外積の計算をして調べ、交点位置も返す
   *
   * ・戻り値は下記のように返します。交差しない場合は空配列です。
   *   new float[3];
   *   0:交点位置の x 座標
   *   1:交点位置の y 座標
   *   2:どれくらい線分A1-A2 寄りか 0-1
   *
   */
  public static float[] getLineCross(Vector2 lineA1, Vector2 lineA2, Vector2 lineB1, Vector2 lineB2) {
    Vector2 a = lineA2 - lineA1;
    Vector2 b = lineB2 - lineB1;
    Vector2 c = lineA1 - lineB1;

    float c1 = c.y * b.x - c.x * b.y;
    float c2 = a.x * b.y - b.x * a.y;

    // Parallel segments, collinear ones included, count as no crossing.
    if (c2 == 0f) {
      return new float[0];
    }

    float tr1 = c1 / c2;
    // This denominator equals -c2, so it cannot be zero after the check above. Example: A from
    // (0,0) to (2,0) and B from (1,-1) to (1,1) give c1 2, c2 4, tr1 0.5, tr2 0.5 and the point
    // (1, 0).
    float tr2 = (c.x * a.y - c.y * a.x) / (b.x * a.y - b.y * a.x);

    // Both parameters must lie in 0..1, endpoints included, for the crossing to be on both
    // segments.
    if (tr1 < 0f || tr1 > 1f || tr2 < 0f || tr2 > 1f) {
      return new float[0];
    }

    float posX = (1f - tr1) * lineA1.x + tr1 * lineA2.x
      , posY = (1f - tr1) * lineA1.y + tr1 * lineA2.y;
    
    return new float[] { posX, posY, tr1 };
  }
  
  /**
   *
   * getLineCross をして交点位置だけを返す
   *
   */
  public static Vector2 getLineCrossPos(Vector2 lineA1, Vector2 lineA2, Vector2 lineB1, Vector2 lineB2) {
    // 交差判定が必要
    float[] tmp = getLineCross(lineA1, lineA2, lineB1, lineB2);
    if (tmp.Length > 0) {
      return new Vector2(tmp[0], tmp[1]);
    } else {
      return new Vector2(0f, 0f);
    }
  }
  
  /**
   *
   * 引数の点が多角形の内側にいるかどうかを返します。
   *
   */
  public static bool isInner(Vector2[] vecs, Vector2 hitPt) {
    int count = 0;
    Vector2 vec1;
    Vector2 vec2;
    
    // Walks consecutive pairs only, so the first point must be repeated at the end to close the
    // polygon, as R does for its outlines.
    for (int i = 0; i < vecs.Length - 1; i++) {
      vec1 = vecs[i];
      vec2 = vecs[i+1];

      // One end strictly above and the other at or below, so a vertex shared by two edges is
      // counted once and horizontal edges, where the division would be by zero, are skipped.
      if ((vec1.y <= hitPt.y && vec2.y > hitPt.y) || (vec1.y > hitPt.y && vec2.y <= hitPt.y)) {
        // hitPt.y が辺分上にある時
        float tmp_ratio = (hitPt.y - vec1.y) / (vec2.y - vec1.y);

        //上記まで算出してやっと求まる交点位置（※yの値は分かりきってるので省略）
        if (hitPt.x < (vec2.x - vec1.x) * tmp_ratio + vec1.x) {
          // Counts edges crossed by a ray from the point toward +x.
          count++;
        }
      }
    }

    // An odd count means inside: for the square (0,0),(2,0),(2,2),(0,2),(0,0) the point (1,1)
    // crosses only the right edge and is inside, while (3,1) crosses none.
    return count % 2 == 1;
  }
}
