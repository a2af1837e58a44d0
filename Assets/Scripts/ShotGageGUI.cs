/*
 * Runs a two-press shot gauge: startSwing sweeps impactBar toward BAR_MAX_X while the progress bar
 * fills, and onCompleteStartMove sends it back toward BAR_MIN_X. The first buttonAction fixes
 * power at the marker's spot and the second fixes the curve; reaching BAR_MIN_X or pressing
 * outside the curve range is a miss reported to the MainScript given by setMainScript, which must
 * be set first. Start builds its planes from R.textureGameUI, so R.Start must have loaded it
 * already.
 */
using UnityEngine;

public class ShotGageGUI : GUIScript {

  // パワーゲージ
  private Texture2D texBase;            // プログレスバーのテクスチャ
  private MainScript _mainScript;       // メインスクリプト

  private float BAR_START_X;            // バー開始のX座標
  private float BAR_MAX_X;              // バー最大のX座標
  private float BAR_MIN_X;              // バー最小のX座標
  private const float BAR_CURVE_MAX = -1.3405f;  // カーブ最大のX座標

  private GameObject impactBar;         // インパクトバー
  private GameObject progressBar;       // プログレスバー
  private GameObject progressBarBody;   // プログレスバー本体
  private GameObject firstPut;          // パワーゲージの決定線
  private GameObject baseObj;           // 背景画像
  private GameObject batsuMark;         // バツマーク
  private GameObject sukariEffect;      // スカリエフェクト

  // ステータス
  private enum Status {
    NONE = 0,       // 準備中（何もしてない）
    WAIT,           // メッセージを見るなどの待機
    SET_POWER,      // パワーセット中
    SET_CONTROL,    // コントロールセット中
    END_WAIT,       // ボール移動中
    SUKARI,         // すかり
  }
  /// <summary>
  /// Starts at NONE, the enum default.
  /// </summary>
  private Status status;

  // 起動時処理
  void Start() {
    setupGUI();
    texBase = R.textureGameUI;

    float px = 320;
    float py = 808;
    
    // All six planes take their images from texBase; the sukari effect is hidden right away and
    // the other five are hidden by hideGage at the end of Start.
    baseObj      = setPlane(new Vector3(px     , py     , 0f), new Rect(  0f, 1024f , 512f,  96f), texBase, true);
    progressBar  = setPlane(new Vector3(px+22 , py + 18, 1f), new Rect( 54f, 1139f ,  418f,  26f), texBase, true);
    firstPut     = setPlane(new Vector3(px+230, py + 18, 2f), new Rect(475f, 1134f ,   26f,  36f), texBase, true);
    impactBar    = setPlane(new Vector3(px-186, py + 18, 3f), new Rect( 16f, 1134f ,   26f,  36f), texBase, true);
    batsuMark    = setPlane(new Vector3(px-186, py + 18, 4f), new Rect(324f, 1196f ,   48f,  48f), texBase, true);
    sukariEffect = setPlane(new Vector3(200f,   568f,    5f), new Rect( 20f, 1196f ,  300f, 112f), texBase, true);
    sukariEffect.renderer.enabled = false;

    // プログレスバーの本体を作る
    progressBarBody = new GameObject();
    progressBarBody.transform.localPosition = impactBar.transform.localPosition;
    progressBar.transform.parent = progressBarBody.transform;
    progressBarBody.transform.parent = cam.transform;
    Util.setLocalScaleX(progressBarBody, 0.01f);
    
    // 移動座標を確定する
    BAR_START_X = impactBar.transform.localPosition.x;
    BAR_MAX_X = firstPut.transform.localPosition.x;
    // The far end mirrors BAR_MAX_X about zero.
    BAR_MIN_X = -BAR_MAX_X;
    
    // 初期状態
    hideGage();
  }

  /**
   * メインスクリプト設定
   */
  public void setMainScript(MainScript script) {
    _mainScript = script;
  }

  /**
   * ゲージ表示
   */
  public void showGage() {
    _setLocalPositionX(impactBar, BAR_START_X);
    impactBar.renderer.enabled = true;
    baseObj.renderer.enabled = true;
  }

  /**
   * ゲージ非表示
   */
  public void hideGage() {
    impactBar.renderer.enabled = false;
    progressBar.renderer.enabled = false;
    firstPut.renderer.enabled = false;
    baseObj.renderer.enabled = false;
    batsuMark.renderer.enabled = false;
  }

  /**
   * ゲージ開始
   */
  public void startSwing() {
    status = Status.SET_POWER;
    // Both tweens last 0.9 so the bar fills in step with the marker; on arrival
    // onCompleteStartMove starts the return sweep.
    iTween.MoveTo(impactBar, iTween.Hash("x", BAR_MAX_X, "time", 0.9f, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "onCompleteStartMove", "oncompletetarget", this.gameObject));
    
    progressBar.renderer.enabled = true;
    Util.setLocalScaleX(progressBarBody, 0.01f);
    iTween.ScaleTo(progressBarBody, iTween.Hash("x", 1f, "time", 0.9f, "islocal", true, "easetype", iTween.EaseType.linear));
  }

  /**
   * ゲージ開始後処理
   */
  void onCompleteStartMove() {
    iTween.MoveTo(impactBar, iTween.Hash("x", BAR_MIN_X, "time", 1f, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "onCompleteEndMove", "oncompletetarget", this.gameObject));
    // Once power is set the bar tween has been stopped, so the bar shrinks back only when no power
    // press came during the first sweep.
    if (status == Status.SET_POWER) {
      iTween.ScaleTo(progressBarBody, iTween.Hash("x", 0.01f, "time", 0.9f, "islocal", true, "easetype", iTween.EaseType.linear));
    }
  }

  /**
   * ゲージ終了後処理
   */
  void onCompleteEndMove() {
    // Reached when the marker travels all the way to BAR_MIN_X; a successful second press stops
    // the marker's tween first.
    setSukari();
  }

  /**
   * ゲージストップ処理
   */
  public void buttonAction() {
    if (status == Status.SET_POWER) {
      // While the marker is more than one curve unit on the far side of the start, the press is
      // ignored.
      if (getCurve() < -1f) return;
      
      iTween.Stop(progressBarBody);
      
      // firstPut marks where power was set; getPower later reads it back.
      _setLocalPositionX(firstPut, impactBar.transform.localPosition.x);
      firstPut.renderer.enabled = true;
      status = Status.SET_CONTROL;
    } else if (status == Status.SET_CONTROL) {
      iTween.Stop(impactBar);
      
      float curve = getCurve();
      // A curve outside -1..1 is a miss; otherwise status moves to END_WAIT and the result is left
      // for getPower and getCurve.
      if (curve < -1f || curve > 1f) {
        iTween.Stop(impactBar);
        setSukari();
        return;
      }
      
      status = Status.END_WAIT;
    }
  }

  /**
   * スカリ
   */
  void setSukari() {
    status = Status.SUKARI;
    _setLocalPositionX(batsuMark, impactBar.transform.position.x);
    batsuMark.renderer.enabled = true;
    
    _mainScript.setSukari();
  }

  /**
   * スカリ表示
   */
  public void showSukariEffect() {
    // Starts at y 450 and eases to 568, the position set in Start, over one second.
    sukariEffect.transform.position = getPlanePos(new Vector3(200f, 450f, 5f));
    sukariEffect.renderer.enabled = true;

    Vector3 newPos = getPlanePos(new Vector3(200f, 568f, 5f));
    iTween.MoveTo(sukariEffect, iTween.Hash("position", newPos, "time", 1.0f, "easetype", iTween.EaseType.easeOutQuad));
  }

  /**
   * スカリ非表示
   */
  public void hideSukariEffect() {
    sukariEffect.renderer.enabled = false;
  }

  /**
   * パワーを返す
   */
  public float getPower() {
    // 0 when firstPut sits at BAR_START_X and 1 when it sits at BAR_MAX_X.
    return (firstPut.transform.position.x - BAR_START_X) / (BAR_MAX_X - BAR_START_X);
  }


  /**
   * カーブを返す
   */
  public float getCurve() {
    // 0 at BAR_START_X and 1 at BAR_CURVE_MAX; -1 lies the same distance on the other side of the
    // start.
    return (impactBar.transform.position.x - BAR_START_X) / (BAR_CURVE_MAX - BAR_START_X);
  }

  /**
   * setLocalPositionX（関数なければ作っとく）
   */
  void _setLocalPositionX(GameObject gobj, float x) {
    // localPosition returns a copy of the struct, so it is edited and written back.
    Vector3 v3 = gobj.transform.localPosition;
    v3.x = x;
    gobj.transform.localPosition = v3;
  }

}
