/*
 * Finds the stage objects once at start-up, publishes them and data derived from them through
 * static fields, and then keeps billboard models turned toward the camera every frame. Start loads
 * the language-dependent UI textures, looks up the camera and models, adds mesh colliders to the
 * models listed for hit checks, and reads hidden guide markers into the grass outline, fence
 * outline and train route before destroying them. Other scripts read these statics, so they hold
 * null until Start has run.
 */
using UnityEngine;

/**
 *
 * ゲーム内データです
 * 
 */
public class R : MonoBehaviour {

  /// <summary>
  /// Distance per time unit used to turn route lengths into trainTimes; at 1 each time equals the
  /// distance.
  /// </summary>
  const float TRAIN_SPEED = 1f;   // 電車の速さ

  static string gameName;                         // ゲーム名
  public static UnityEngine.Camera mainCamera;    // メインカメラ
  public static UnityEngine.GameObject root;      // 全て入っているオブジェクト
  public static UnityEngine.GameObject game;      // ゲーム内で使われる絵が全て入っているオブジェクト
  public static UnityEngine.GameObject ball;      // ボールのオブジェクト
  public static UnityEngine.GameObject player;    // 自分のオブジェクト
  public static UnityEngine.GameObject hata;      // 旗のオブジェクト
  public static UnityEngine.GameObject train;     // 電車のオブジェクト
  public static UnityEngine.GameObject trainBody; // 電車のオブジェクト
  public static UnityEngine.GameObject yane;      // フェンスのオブジェクト
  public static UnityEngine.GameObject shotGageObj; // ショットゲージ

  public static GameObject[] hitModels;     // 当たり判定が必要なモデルをまとめたもの
  public static GameObject[] hitoModels;    // カメラに向かせるモデルをまとめたもの
  public static GameObject[] poleModels;    // カメラに向かせるモデルをまとめたもの（90度回転）
  public static GameObject ballEffect;      // ボールの軌跡
  public static GameObject guideEffect;     // ガイドのエフェクト

  /// <summary>
  /// Closed outlines: the last entry repeats the first, so Util.isInner can walk consecutive pairs
  /// and still test the closing edge.
  /// </summary>
  public static Vector2[] groundVecs;       // 芝生の範囲を記録した場所
  public static Vector2[] yaneVecs;         // フェンスの中を記録した場所
  public static Vector3[] trainRoutes;      // 電車の移動ルートを記録した場所
  public static Vector3[] trainRotations;   // 電車の移動ルートの回転を記録した場所
  /// <summary>
  /// Entry i is the time for the leg from point i-1 to point i; entry 0 stays 0.
  /// </summary>
  public static float[] trainTimes;         // 電車がかかる時間

  public static Texture2D textureGameUI;      // ゲームの画面に使われるテクスチャ
  public static Texture2D textureHitMessage;  // あたりメッセージのテクスチャ

  /**
   *
   * 起動時
   * 
   */
  void Start() {
    
    // フレームレートを60にしておく
    Application.targetFrameRate = 60;

    // Util.isLangJp picks the Japanese or English sheet for both textures.
    string textureGameUIPath  = Util.isLangJp()? "gameUIs04":"gameUIsEn04";
    string textureHitMessagePath = Util.isLangJp()? "msgs01":"msgs_en01";
    
    textureGameUI = (Texture2D)Resources.Load(textureGameUIPath, typeof(Texture2D));
    textureHitMessage = (Texture2D)Resources.Load(textureHitMessagePath, typeof(Texture2D));

    gameName = "stageModel";
    mainCamera = GameObject.Find("Main Camera").camera;
    root = setup("Root");
    game = setup(gameName);
    
    ball = setup(gameName+"/ball");
    player = setup(gameName+"/player");
    hata = setup(gameName+"/hata");
    train = setup(gameName+"/train");
    trainBody = setup(gameName+"/train/trainBody"); 
    yane = setup(gameName+"/yane");
    
    ballEffect = setup("BallEffect");
    guideEffect = setup("GuideEffect");
    
    shotGageObj = setup("ShotGage02");
    
    // Reparenting these parts under trainBody makes them follow whatever moves or rotates
    // trainBody.
    GameObject.Find(gameName+"/train/trainBox").transform.parent       = trainBody.transform;
    GameObject.Find(gameName+"/train/trainLightA").transform.parent    = trainBody.transform;
    GameObject.Find(gameName+"/train/trainLightB").transform.parent    = trainBody.transform;
    GameObject.Find(gameName+"/train/trainPanta").transform.parent     = trainBody.transform;

    string[] hitModelNames = new string[]{"benchiA", "benchiB", "benchiC", "benchiD", "ekiBase", "ekimei", "frameLeftA", "frameLeftB", "frameLeftC", "frameLeftD", "frameLeftE", "frameRightA", "frameRightB", "frameRightC", "frameRightD", "frameRightE", "gomibakoA", "gomibakoB", "gomibakoC", "hashiraA", "hashiraB", "hashiraC", "kanbanA", "kanbanB", "kanbanC", "kanbanD", "kanbanE", "kanbanF", "kanbanG", "kanbanH", "kio_obachan", "kio_shop", "tesuriA", "tesuriB", "tesuriC", "tesuriD", "trainBody"};
    string[] hitoModelNames = new string[]{"hito01", "hito02", "hito03", "hito04", "hito05", "hito06", "hito07", "hito08", "hito09", "hito10", "hito11", "hito12", "hito13", "hito14", "hito15", "hito16", "hito17", "hito18", "hito19", "hito20", "hito21", "hito22", "kio_obachan", "player", "ball", "hata"};
    string[] poleModelNames = new string[]{"frameLeftA", "frameLeftB", "frameLeftC", "frameLeftD", "frameLeftE", "frameRightA", "frameRightB", "frameRightC", "frameRightD", "frameRightE"};

    hitModels = new GameObject[hitModelNames.Length];
    for (int i = 0; i < hitModelNames.Length; i++) {
      // GameObject.Find returns null for a missing or inactive object, so every listed name must
      // exist and be active when Start runs, or the AddComponent call below throws.
      hitModels[i] = GameObject.Find(hitModelNames[i]);
      hitModels[i].AddComponent<MeshCollider>();
    }

    hitoModels = new GameObject[hitoModelNames.Length];
    for (int i = 0; i < hitoModelNames.Length; i++) {
      hitoModels[i] = GameObject.Find(hitoModelNames[i]);
    }
    
    poleModels = new GameObject[poleModelNames.Length];
    for (int i = 0; i < poleModelNames.Length; i++) {
      poleModels[i] = GameObject.Find(poleModelNames[i]);
    }
    
    GameObject tmpObj;

    // The 16 markers g1..g16 fill entries 0..15; entry 16 closes the loop.
    groundVecs = new Vector2[17];
    for (int i = 0; i < 16; i++) {
      tmpObj = GameObject.Find(gameName+"/guides/g"+(i+1));
      groundVecs[i] = new Vector2(tmpObj.transform.position.x, tmpObj.transform.position.z);
      // Destroy takes effect at the end of the frame, and the position has already been copied
      // out, so the read above stays valid.
      Destroy(tmpObj);
    }
    groundVecs[16] = new Vector2(groundVecs[0].x, groundVecs[0].y);
    
    yaneVecs = new Vector2[5];
    for (int i = 0; i < 4; i++) {
      tmpObj = GameObject.Find(gameName+"/guides/y"+(i+1));
      yaneVecs[i] = new Vector2(tmpObj.transform.position.x, tmpObj.transform.position.z);
      Destroy(tmpObj);
    }
    yaneVecs[4] = new Vector2(yaneVecs[0].x, yaneVecs[0].y);

    trainRoutes = new Vector3[11];
    trainRotations = new Vector3[11];
    trainTimes = new float[11];
    for (int i = 0; i < 11; i++) {
      tmpObj = GameObject.Find(gameName+"/guides/t"+ (i+1));
      // The route keeps the train's current height and takes only x and z from each marker.
      trainRoutes[i] = new Vector3(tmpObj.transform.position.x, train.transform.position.y, tmpObj.transform.position.z);
      trainRotations[i] = tmpObj.transform.rotation.eulerAngles;
      if (i > 0) {
        // For example, markers 4 apart give a leg time of 4 / TRAIN_SPEED = 4.
        float distance = Vector3.Distance(trainRoutes[i-1], trainRoutes[i]);
        trainTimes[i] = distance / TRAIN_SPEED;
      }
      Destroy(tmpObj);
    }
    
    // Removes the guides parent once all markers have been read.
    Destroy(GameObject.Find(gameName+"/guides"));
    
	}
	
  /**
   *
   * 更新
   * 
   */
  void Update() {
    // Runs every frame so the models keep facing the camera as it moves; the pole models get an
    // extra -90 degree yaw on top.
    for (int i = 0; i < hitoModels.Length; i++) {
      lookCam(hitoModels[i], 0f);
    }
    
    for (int i = 0; i < poleModels.Length; i++) {
      lookCam(poleModels[i], -90f);
    }
  }

  /**
   * 設定
   */
  GameObject setup(string name) {
    return GameObject.Find(name);
  }

  /**
   * カメラに向ける
   */
  void lookCam(GameObject target, float addAngle) {
    // LookAt turns the forward axis toward the camera, which can tilt the model up or down before
    // the correction below.
    target.transform.LookAt(mainCamera.transform.position);
    
    // Zeroing x and z of the copy and writing it back drops the tilt, so the model stays upright.
    Quaternion qa = target.transform.rotation;
    qa.x = 0f;
    qa.z = 0f;
    target.transform.rotation = qa;
    
    // A zero offset skips the extra Rotate call.
    if (addAngle != 0f) {
      target.transform.Rotate(new Vector3(0f, addAngle, 0f));
    }
  }
}
