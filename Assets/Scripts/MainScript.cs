/*
 * Runs one round of a three-ball golf game as a state machine. Update dispatches on status to a
 * per-phase update method, and each setupX method switches status and arranges the camera, GUI and
 * sound for its phase. Many transitions happen in iTween oncomplete callbacks rather than in
 * Update, so a phase often ends when a tween finishes. A ball goes through setupShotControl, the
 * swing callbacks, setupShot and updateShot, and then ends by coming to rest, dropping into the
 * cup or going OB; each path leads to setupReport. Hits on passers-by pause the flight and then
 * resume it. Per-shot counters are reset in setupReady and game totals in setupGameInitialize, and
 * setupResult runs once the report after the last ball, or after any cup-in, is dismissed.
 */
using UnityEngine;

public class MainScript : MonoBehaviour {
	/// <summary>
	/// Identifiers handed to Native for ads, the leaderboard and achievements. The ad key and spot
	/// id are used only on the Japanese-language path; the other path passes the unit id with -1.
	/// </summary>
	string NEND_API_KEY = "YOUR_NEND_API_KEY";
	int NEND_SPOT_ID = 0;
	string ADMOB_UNIT_ID = "YOUR_ADMOB_UNIT_ID";
	string LEADER_BOARD_ID = "YOUR_LEADER_BOARD_ID";
	string ACHIEVEMENT_HOLE_IN_ONE = "YOUR_ACHIEVEMENT_HOLE_IN_ONE_ID";
	string ACHIEVEMENT_CUP_IN = "YOUR_ACHIEVEMENT_CUP_IN_ID";
	string ACHIEVEMENT_KABUKI = "YOUR_ACHIEVEMENT_KABUKI_ID";
	string ACHIEVEMENT_ON_THE_TRAIN = "YOUR_ACHIEVEMENT_ON_THE_TRAIN_ID";
	string ACHIEVEMENT_5_HIT_COMBO = "YOUR_ACHIEVEMENT_5_HIT_COMBO_ID";
	string MORE_APPS_URL = "https://play.google.com/store/apps/developer?id=Welrorex%20Nortatec";

	/// <summary>
	/// Radius of the camera orbit around the resting ball, shared by setupReport, onCompleteOBWait
	/// and updateReport.
	/// </summary>
	const float REPORT_CAM_DISTANCE = 1.1f;

	/// <summary>
	/// Clamp range for camRotationY in updateCamControl. setupShot turns it into launch lift as 0.8
	/// - 0.05 * camRotationY, so -8 gives 1.2 and 6 gives 0.5.
	/// </summary>
	const float CAM_ROTATION_Y_MIN = -8f;
	const float CAM_ROTATION_Y_MAX = 6f;

	/// <summary>
	/// Chooses how updateShot moves the camera during flight: SHOT for the first 0.7 s, then
	/// FRONT_DYNAMIC for 2.7 s (HIT_TRAIN for 1 s after striking the train), then one of BACK,
	/// FRONT or SIDE at random, each following the ball at a fixed offset.
	/// </summary>
	enum ShotCamMode{
		SHOT,
		BACK,
		FRONT,
		SIDE,
		FRONT_DYNAMIC,
		HIT_TRAIN
	}

	/// <summary>
	/// READY, SUKARI, HIT and OB have no branch in Update, so during them touches are ignored and
	/// only tween callbacks move the game on.
	/// </summary>
	enum Status{
		TITLE,
		READY,
		CAM_CONTROL,
		SHOT_CONTROL,
		SUKARI,
		SHOT,
		HIT,
		CUPIN,
		OB,
		REPORT,
		RESULT
	}

	/// <summary>
	/// Last touch position, used for drag deltas; it is set to (0, 0, -1) whenever a touch ends or
	/// a phase hands over.
	/// </summary>
	Vector3 touchPos;
	/// <summary>
	/// Ball velocity in world units per second, integrated in updateShot with a downward pull of
	/// 0.2 per second squared.
	/// </summary>
	Vector3 ballMoving;
	float camRotationX;
	float camRotationY;
	Status status;
	/// <summary>
	/// Sub-step inside the current status, and its meaning differs per status: swing taps 0 to 4 in
	/// shot control, a one-shot sound latch in SUKARI, and a tap lock in RESULT.
	/// </summary>
	int statusFlg;
	ShotGageGUI shotGageScript;
	ShotCamMode shotCamMode;
	GameGUI gameGUI;
	float shotTime;

	/// <summary>
	/// Report orbit state: camRollFlg starts the orbit once the zoom tween ends, camRollRadY is the
	/// orbit angle (picked from 0 to 360), and camRollHeight is the camera height.
	/// </summary>
	bool camRollFlg;
	float camRollRadY;
	float camRollHeight;

	/// <summary>
	/// One point is scored for every 0.01 units of path the ball travels.
	/// </summary>
	const float DISTANCE_SCORE_INTERVAL = 0.01f;
	const int REST_BALL = 3;
	const int NICE_SHOT_BONUS = 1000;

	/// <summary>
	/// One flag per passer-by, cleared on a hit so each one scores at most once per shot;
	/// setupReady sets them again.
	/// </summary>
	bool[] hitoHitEnableds;
	/// <summary>
	/// Ground height, taken from the ball's start y; a ball that lands or is returned after OB is
	/// set to this height.
	/// </summary>
	float ballOnEkiBase;
	Vector3 initBallPos;
	Vector3 shotStartPos;
	/// <summary>
	/// Height below which updateShot stops the flight.
	/// </summary>
	float OB_Y;

	const float ADD_CAM_ROTATION_Y = 4f;

	/// <summary>
	/// False while a train hit has paused the train tween; the next wall hit that is not the train
	/// resumes it, even several shots later.
	/// </summary>
	bool isTrainMoving;
	/// <summary>
	/// Index into R.trainRoutes. Starting at 10 makes the first onCompleteTrainEnd call wrap to
	/// route point 0 and head for point 1.
	/// </summary>
	int trainLocationID;

	/// <summary>
	/// Curve in degrees (gauge curve times 15), applied to the velocity at launch and again after
	/// each passer-by hit.
	/// </summary>
	float curveAngle;
	/// <summary>
	/// Launch speed, used by setupHit to restore the ball's speed after a hit.
	/// </summary>
	float firstBallSpeed;

	/// <summary>
	/// When true, the report's next button leads to the result screen instead of another ball; it
	/// is set by a cup-in or by the last ball.
	/// </summary>
	bool showResultFlg;
	Vector3 shotCameraVec;
	bool niceShotFlg;

	GameObject soundObject;
	float bgmLength;

	/// <summary>
	/// Keeps the OB music selected in onCompleteBGM until the report's next button clears it.
	/// </summary>
	bool isOBFlg;
	int lastHitHitoIndex;

	/// <summary>
	/// Makes the shot announcement play once per ball, so returning to aiming after a SUKARI does
	/// not repeat it.
	/// </summary>
	bool shotAnnounceFlg;

	void Start () {
		// Sized from R.hitoModels, while setupReady and updateShot walk indices 0 to 22.
		hitoHitEnableds = new bool[R.hitoModels.Length];

		initBallPos = R.ball.transform.position;
		ballOnEkiBase = initBallPos.y;
		OB_Y = -1f;

		// The train loop is started here; onCompleteTrainEnd keeps itself running through its own
		// rotation-tween callback.
		isTrainMoving = true;
		trainLocationID = 10;

		isOBFlg = false;

		onCompleteTrainEnd ();

		//Ball Effect
		R.ballEffect.renderer.enabled = false;
		R.ballEffect.particleSystem.Stop ();

		//Guide Effect
		R.guideEffect.particleSystem.Stop ();
		R.guideEffect.renderer.enabled = false;

		//Game GUI
		gameGUI = gameObject.GetComponent<GameGUI> ();
		// gameGUI must be assigned before setupGameInitialize, which writes the rest, score and
		// distance status to it.
		gameGUI.showGameDefaultStatus ();
		setupGameInitialize ();

		//Shot Gage
		shotGageScript = gameObject.GetComponent<ShotGageGUI> ();
		shotGageScript.setMainScript (this);

		soundObject = new GameObject ();
		soundObject.name = "Sound Object";
		SoundControl.Initialize (soundObject);
		// Length of the normal track, used by onCompleteBGM as the timer for every music loop,
		// whichever track is then chosen.
		bgmLength = SoundControl.getAudioClip (SoundControl.BGM_NORMAL).length;

		// Sound switches are stored as 1 or 0, and the default of 1 means all are on at first
		// launch.
		SoundControl.enabledSe = PlayerPrefs.GetInt( "enabledSe", 1 ) == 1;
		SoundControl.enabledVoice = PlayerPrefs.GetInt( "enabledVoice", 1 ) == 1;
		SoundControl.enabledBgm = PlayerPrefs.GetInt( "enabledBgm", 1 ) == 1;

		//train Sound
		objHiding = false;
		hideCheckTime = HIDE_CHECK_INTERVAL;

		// The train sound is a looping source on the train itself, so it follows the train's
		// position; its volume is set directly from the SE switch rather than through
		// SoundControl.
		trainAudioSource = R.train.AddComponent<AudioSource>();
		trainAudioSource.clip = SoundControl.getAudioClip(SoundControl.SE_TRAIN);
		trainAudioSource.loop = true;
		trainAudioSource.Play();
		trainAudioSource.volume = (SoundControl.enabledSe) ? SoundControl.DEFAULT_VOLUME : 0;

		// When the stored day is less than Util.getToday, today's best is reset to 0 and both
		// values are saved, so the leaderboard later receives only the current day's best.
		int day = Util.getToday ();
		todayHighScore = PlayerPrefs.GetInt ("todayHighScore", 0);
		lastDay = PlayerPrefs.GetInt ("lastDay", 0);
		if (lastDay < day) {
			lastDay = day;
			todayHighScore = 0;
			PlayerPrefs.SetInt ("lastDay", lastDay );
			PlayerPrefs.SetInt ("todayHighScore", todayHighScore );
			PlayerPrefs.Save ();
		}


		// List of distinct multiIndex values hit during this session, used by the share text. With
		// 23 scanned models each multiIndex stays below 69, and duplicates are skipped, so the 69
		// slots cannot overflow; setupGameInitialize does not clear it.
		hitMsgFlgs = new int[69];
		hitMsgStockCount = 0;


		CallJava.setup ();

		// The ad network and its identifiers are chosen by device language.
		if (Util.isLangJp ()) {
			Native.showAd ("nend", NEND_API_KEY, NEND_SPOT_ID);
		} else {
			Native.showAd ("admob", ADMOB_UNIT_ID, -1);
		}

		if (!Native.isGameCenterLogin ()) {
			Native.gameCenterLogin();
		}

		// The title runs last, after the GUI, sound and train are ready.
		setupTitle ();
	}

	AudioSource trainAudioSource;

	bool objHiding = false;
	float hideCheckTime;

	const float HIDE_CHECK_INTERVAL = 0.33f;

	/// <summary>
	/// Resets game totals for a new round; it is called from Start and from the replay button,
	/// while the session's hit list and today's best are kept.
	/// </summary>
	private void setupGameInitialize(){

		restBall = REST_BALL;
		score = 0;
		totalDistanceScore = 0;
		totalHitCount = 0;

		updateDistanceStatus ();

		gameGUI.setRestStatus (restBall);
		gameGUI.setScoreStatus (score);

	}

	private void updateDistanceStatus(){
		// Straight-line distance from ball to flag scaled by 26 and truncated, so 2.5 units shows
		// as 65.
		int distance = (int)(Vector3.Distance (R.hata.transform.position, R.ball.transform.position) * 26);
		gameGUI.setDistanceStatus (distance);
	}

	void Update () {

		// Only the statuses listed here have per-frame work; the others wait for a tween callback.
		if (status == Status.TITLE) {
			updateTitle ();
		} else if (status == Status.CAM_CONTROL) {
			updateCamControl ();
		} else if (status == Status.SHOT_CONTROL) {
			updateShotControl ();
		} else if (status == Status.SHOT) {
			updateShot ();
		} else if (status == Status.CUPIN) {
			updateCupIn ();
		} else if (status == Status.REPORT) {
			updateReport();
		} else if (status == Status.RESULT) {
			updateResult();
		}

		// The ball effect is kept 0.035 above the ball whenever it is visible, including during
		// flight.
		if (R.ballEffect.renderer.enabled) {
			R.ballEffect.transform.position = R.ball.transform.position + new Vector3 (0f, 0.035f, 0f);
		}

		// On Android the back key arrives as Escape, and holding it quits at once.
		if (Application.platform == RuntimePlatform.Android) {
			if( Input.GetKey( KeyCode.Escape ) ) {
				Application.Quit();
			} 
		}
	}

	int restBall;
	int score;
	int distanceScore;
	int hitCount;
	int bonusScore;

	float distanceScoreInterval;

	int totalDistanceScore;
	int totalHitCount;

	int todayHighScore;
	int lastDay;

	int[] hitMsgFlgs;
	int hitMsgStockCount;

	/// <summary>
	/// Moves the train leg by leg through R.trainRoutes 1 to 10, each leg lasting R.trainTimes of
	/// that index. The rotation tween calls back here, so the loop never ends on its own. After
	/// point 10 the train is snapped to point 0 with rotation 0 and starts again toward 1, so
	/// trainRoutes, trainRotations and trainTimes need at least 11 entries.
	/// </summary>
	void onCompleteTrainEnd(){
		trainLocationID++;

		if (trainLocationID == 11) {
			R.train.transform.position = R.trainRoutes[0];
			R.train.transform.rotation = Quaternion.Euler(R.trainRotations[0]);
			trainLocationID = 1;
		}

		iTween.MoveTo (R.train, iTween.Hash("position", R.trainRoutes[trainLocationID], "time", R.trainTimes[trainLocationID], "easetype", iTween.EaseType.linear));			
		iTween.RotateTo (R.train, iTween.Hash("rotation", R.trainRotations[trainLocationID], "time", R.trainTimes[trainLocationID], "easetype", iTween.EaseType.linear, "oncomplete", "onCompleteTrainEnd", "oncompletetarget", gameObject));

	}


	void setupTitle(){
		// Fixed title view that updateTitle's tweens later rotate around.
		R.mainCamera.transform.position = new Vector3 (1.45f, 0.93f, 2.23f);
		R.mainCamera.transform.rotation = Quaternion.Euler (new Vector3 (20f, 176f, 0f));
		gameGUI.showTitle ();
	}

	/// <summary>
	/// Checks run in order: volume buttons first, then an open how-to-play panel closes on any tap,
	/// so title buttons beneath it do not react; only then are the play, how-to-play and ranking
	/// buttons tested.
	/// </summary>
	public void updateTitle(){
		if (IsTouch.began ()) {
			touchPos = IsTouch.getPosition ();
			if (gameGUI.isTappedVolumeButtons (touchPos)) {
				trainAudioSource.volume = (SoundControl.enabledSe) ? SoundControl.DEFAULT_VOLUME : 0;
			} else if (gameGUI.isShowHowToPlay ()) {
				SoundControl.Se(SoundControl.SE_BTN_OVER );
				gameGUI.closeHowToPlay();

				iTween.RotateTo (R.mainCamera.gameObject, iTween.Hash("rotation", new Vector3(20f, 176f, 0f), "time", 0.6f));			

			} else {
				if (gameGUI.isTappedTitlePlayButton (touchPos)) {
					SoundControl.ButtonPress ();

					gameGUI.closeTitle ();

					// The 1.5 s camera move ends in onCompleteTitle, which starts the music and
					// the first ball; the 1.2 s rotation has no callback.
					iTween.MoveTo (R.mainCamera.gameObject, iTween.Hash("position", new Vector3(5.97f, 0.74f, 0.21f), "time", 1.5f, "oncomplete", "onCompleteTitle", "oncompletetarget", gameObject));
					iTween.RotateTo (R.mainCamera.gameObject, iTween.Hash("rotation", new Vector3(35f, 180f, 0f), "time", 1.2f));

				} else if (gameGUI.isTappedTitleHowToPlayButton (touchPos)) {
					SoundControl.ButtonPress ();
					gameGUI.showHowToPlay();

					// Turns the camera toward the how-to-play panel; closing the panel turns it
					// back to the title yaw of 176.
					iTween.RotateTo (R.mainCamera.gameObject, iTween.Hash("rotation", new Vector3(20f, 192f, 0f), "time", 0.6f));

				} else if (gameGUI.isTappedTitleRankingButton (touchPos)) {
					SoundControl.ButtonPress ();
					if (Native.isGameCenterLogin()) {
						Native.showRanking();
					} else {
						Native.simpleAlert("Please login score ranking.");
					}
				}
			}
		}
	}

	void onCompleteTitle(){
		onCompleteBGM ();
		setupReady ();
	}

	/// <summary>
	/// Picks the track again at each loop: the OB track if the ball lies outside the ground polygon
	/// or isOBFlg is set, otherwise the normal track. iTween.AudioTo on the sound object serves as
	/// a bgmLength timer that calls this method again. A change of track therefore only takes
	/// effect at the next loop.
	/// </summary>
	void onCompleteBGM(){
		if (!isBallInnerGround() || isOBFlg) {
			SoundControl.Bgm (SoundControl.BGM_OB);
			gameGUI.singOBSong();
			isOBFlg = true;
		} else {
			SoundControl.Bgm (SoundControl.BGM_NORMAL);
		}
		iTween.AudioTo(soundObject, iTween.Hash("time", bgmLength, "oncomplete", "onCompleteBGM", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Finds the aiming pose by placing the camera there first (which also moves the player and
	/// guide), saves it, then jumps to a higher pose rotated 120 degrees and tweens back to the
	/// saved pose over 1.6 s, ending in onCompleteReady.
	/// </summary>
	void setupReady(){
		status = Status.READY;

		updateReadyCam (0.05f, 0f, ADD_CAM_ROTATION_Y, true);
		Vector3 camPos = R.mainCamera.transform.position;
		Quaternion camRot = R.mainCamera.transform.rotation;
		updateReadyCam (1f, 120f, 10f, false);

		touchPos = new Vector3 (0f, 0f, -1f);

		showResultFlg = false;

		niceShotFlg = false;

		shotAnnounceFlg = false;

		// Per-shot counters are cleared here, so the report shows only this ball's distance, hits
		// and bonuses.
		distanceScore = 0;
		hitCount = 0;
		bonusScore = 0;
		distanceScoreInterval = 0;

		camRotationX = 0f;
		camRotationY = 0f;

		// Frame 0 of the player sprite sheet is the idle pose.
		onUpdateSwing (0);

		R.ballEffect.transform.position = R.ball.transform.position;

		R.guideEffect.transform.position = R.ball.transform.position + new Vector3 (0f, 0.05f, 0f);

		Vector2 ballPos, hitPos;
		float distance;

		ballPos = new Vector2 (R.ball.transform.position.x, R.ball.transform.position.z);
		// Passers-by within 0.24 of the ball on the ground plane are hidden for this shot;
		// updateShot skips hidden ones, so they cannot be hit. For example, one standing 0.2 away
		// stays hidden until the ball is moved.
		for (int i = 0; i < 23; i++) {
			hitoHitEnableds [i] = true;

			hitPos = new Vector2 (R.hitoModels [i].transform.position.x, R.hitoModels [i].transform.position.z);
			distance = Vector2.Distance (hitPos, ballPos);
			R.hitoModels [i].renderer.enabled = (distance >= 0.24f);
		}

		// Return point for an OB whose path from the player never crosses the ground boundary.
		shotStartPos = R.ball.transform.position;

		iTween.MoveTo (R.mainCamera.gameObject, iTween.Hash("position", camPos, "time", 1.6f, "oncomplete", "onCompleteReady", "oncompletetarget", gameObject));
		iTween.RotateTo (R.mainCamera.gameObject, iTween.Hash("rotation", camRot.eulerAngles, "time", 1f));
	}

	void onCompleteReady(){
		setupCamControl ();
	}

	/// <summary>
	/// Aims from the ball toward the flag. Atan2 of the ball-to-flag vector gives the heading in
	/// degrees, angleX is added as an orbit offset, and the camera sits 1.4 units back along that
	/// heading at absolute height cameraY. The yaw -setAngleY + 90 converts the heading to Unity's
	/// yaw. For example, a flag straight along +x gives heading 0, a camera at ball.x - 1.4 and yaw
	/// 90, facing +x.
	/// </summary>
	void updateReadyCam(float cameraY, float angleX, float angleY, bool updatePlayerPos){
		
		Vector3 ballPos = R.ball.transform.position;
		Vector3 backVec = R.hata.transform.position - ballPos;
		float angle = Mathf.Atan2 (backVec.z, backVec.x);
		
		float setAngleY = angle * 180 / Mathf.PI + angleX;

		angle = setAngleY / 180 * Mathf.PI;

		float sinA = Mathf.Sin (angle);
		float cosA = Mathf.Cos (angle);
		
		Vector3 camDistanceVec = new Vector3 (cosA * 1.4f - sinA * 0f, 0f, sinA * 1.4f + cosA * 0f);
		
		R.mainCamera.transform.position = new Vector3 (ballPos.x, cameraY, ballPos.z) - camDistanceVec;
		R.mainCamera.transform.rotation = Quaternion.Euler (new Vector3 (angleY, -setAngleY + 90f, 0f));

		if (updatePlayerPos) {

			// The player stands 0.2 units to the left of the aiming line, which for heading 0 is
			// the +z side of the ball.
			Vector3 playerPosDistVec = new Vector3 (cosA * 0f - sinA * 0.2f, 0f, sinA * 0f + cosA * 0.2f);
			
			R.player.transform.position = ballPos + playerPosDistVec;

			// The guide's pitch follows the vertical drag, six degrees per unit of camRotationY
			// from a base of -45.
			R.guideEffect.transform.rotation = Quaternion.Euler( new Vector3( -45 + camRotationY * 6f, -setAngleY + 90f, 0f ) );

		}
	}

	/// <summary>
	/// Enters aiming. The gauge, guide effect and shot button appear, and the announcement matches
	/// the ball number from restBall 3, 2 or 1.
	/// </summary>
	void setupCamControl(){
		status = Status.CAM_CONTROL;

		shotGageScript.showGage ();

		R.guideEffect.particleSystem.Play();
		R.guideEffect.renderer.enabled = true;

		SoundControl.Se (SoundControl.SE_BTN_OVER);

		gameGUI.showShotBtn();

		if (!shotAnnounceFlg) {
			shotAnnounceFlg = true;
			if (restBall == 3) {
				SoundControl.Voice (SoundControl.ANNOUNCE_SHOT_1);
			} else if (restBall == 2) {
				SoundControl.Voice (SoundControl.ANNOUNCE_SHOT_2);
			} else if (restBall == 1) {
				SoundControl.Voice (SoundControl.ANNOUNCE_SHOT_3);
			}
		}
	}
	
	/// <summary>
	/// A tap on the shot button starts the swing. A drag orbits the camera: a full screen width of
	/// horizontal drag turns camRotationX by -50 degrees, and a full height of vertical drag adds
	/// 20 to camRotationY, which is clamped and used as pitch plus 4. Dragging half the width to
	/// the right thus moves camRotationX by -25.
	/// </summary>
	void updateCamControl(){

		if (IsTouch.began ()) {

			touchPos = IsTouch.getPosition ();

			bool tapBtn = gameGUI.isTappedShotButton( touchPos );

			if( tapBtn ) {
				gameGUI.tapActionShotBtn();
				SoundControl.Se (SoundControl.SE_BTN_OVER);
				touchPos = new Vector3(0f, 0f, -1f);
				setupShotControl();
			}

		} else if (IsTouch.move ()) {

			Vector3 inputPos = IsTouch.getPosition ();

			// Deltas are divided by screen size, so the same swipe fraction turns the camera
			// equally on every resolution.
			Vector3 moveVector = inputPos - touchPos;
			moveVector.x = moveVector.x / Screen.width;
			moveVector.y = moveVector.y / Screen.height;

			touchPos = inputPos;
			
			camRotationX += moveVector.x * -1f * 50f;
			
			camRotationY += moveVector.y * 1f * 20;

			if (camRotationY < CAM_ROTATION_Y_MIN) {
				camRotationY = CAM_ROTATION_Y_MIN;
			} else if (camRotationY > CAM_ROTATION_Y_MAX) {
				camRotationY = CAM_ROTATION_Y_MAX;
			}

			updateReadyCam (0.05f, camRotationX, camRotationY + ADD_CAM_ROTATION_Y, true);

		} else if (IsTouch.end ()) {
			touchPos = new Vector3(0f, 0f, -1f);
		}

		// Every 0.33 s, anything hidden last time is shown again, and then the first collider
		// between camera and ball, except the ground and the train body, has its renderer turned
		// off so the ball stays visible.
		hideCheckTime -= Time.deltaTime;
		if (hideCheckTime <= 0) {
			hideCheckTime += HIDE_CHECK_INTERVAL;

			if (objHiding) {
				// Only R.hitModels are restored here, so hiding relies on the occluders being
				// among them.
				for (int i = 0, max = R.hitModels.Length; i < max; i++) {
					R.hitModels [i].renderer.enabled = true;
				}
				objHiding = false;
			}

			Vector3 ray = R.ball.transform.position - R.mainCamera.transform.position;
			// Limiting the ray to the camera-to-ball distance ignores objects behind the ball.
			float rayDistance = Vector3.Distance (ray, Vector3.zero);
			ray = ray.normalized;
			RaycastHit hit;
			bool isHit = Physics.Raycast (R.mainCamera.transform.position, ray, out hit, rayDistance );
			if (isHit) {
				GameObject o = hit.collider.gameObject;
				if (o.name != "ekiBase" && o.name != "trainBody") {
					o.renderer.enabled = false;
					objHiding = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Enters the swing. statusFlg 0 waits for the first tap, and frame 1 shows the start of the
	/// backswing.
	/// </summary>
	void setupShotControl(){
		
		status = Status.SHOT_CONTROL;
		statusFlg = 0;

		R.guideEffect.particleSystem.Stop ();
		R.guideEffect.renderer.enabled = false;
		
		onUpdateSwing (1);

		shotGageScript.startSwing ();
	}
	
	/// <summary>
	/// Two taps drive the swing. The first (flag 0 to 1) triggers the gauge's first action and
	/// plays frames 1 to 5 over 0.3 s. The second (1 to 2) triggers its second action and plays
	/// frames 6 to 16 over 0.4 s through onUpdateSwingB, which launches the ball. Later taps are
	/// ignored.
	/// </summary>
	void updateShotControl(){
		
		if (IsTouch.began ()) {
			if( statusFlg == 0 ) {
				statusFlg = 1;
				gameGUI.tapActionShotBtn();
				shotGageScript.buttonAction();
				SoundControl.Se(SoundControl.SE_BTN_OVER );
				iTween.ValueTo(R.root,iTween.Hash( "from", 1, "to", 5, "time", 0.3f, "onupdate", "onUpdateSwing", "easetype", iTween.EaseType.easeInOutQuad ) );
			} else if ( statusFlg == 1 ) {
				statusFlg = 2;
				gameGUI.tapActionShotBtn();
				shotGageScript.buttonAction();
				SoundControl.Se(SoundControl.SE_SWING );
				iTween.ValueTo(R.root,iTween.Hash( "from", 6, "to", 16, "time", 0.4f,"onupdate", "onUpdateSwingB", "easetype", iTween.EaseType.easeInQuad ) );
			}
		} 
	}
	
	void onUpdateSwingB(int value){
		onUpdateSwing (value);

		// The statusFlg checks ensure the shot fires once, even if iTween reports the same value
		// again or, at a low frame rate, steps past 11.
		if (value >= 11 && statusFlg == 2) {
			statusFlg = 3;
			setupShot();
		} else if (value == 16 && statusFlg == 3) {
			statusFlg = 4;
			onUpdateSwing (17);
		}
	}

	/// <summary>
	/// Sprite sheet with five frames per row, each 188 px wide and 256 px tall, on a 2048 px
	/// texture. Frame 11 gives column 1 and row 2, so the offset is (188/2048, -512/2048), about
	/// (0.092, -0.25).
	/// </summary>
	private void onUpdateSwing(int value){
		int j = value % 5;
		int k = value / 5;
		
		float u = j * 188;
		float v = k * -256;
		
		R.player.renderer.material.mainTextureOffset = new Vector2 (u / 2048, v / 2048);
	}

	/// <summary>
	/// Plays the downswing without launching: frames 6 to 16 as in a real swing. A 1.4 s MoveTo on
	/// this object with no destination acts as a timer for onCompleteSukari. The ball and restBall
	/// are left untouched.
	/// </summary>
	public void setSukari(){
		status = Status.SUKARI;
		statusFlg = 0;
		iTween.ValueTo(R.root,iTween.Hash( "from", 6, "to", 16, "time", 0.4f,"onupdate", "onUpdateSukari", "easetype", iTween.EaseType.easeInQuad ) );
		iTween.MoveTo(gameObject,iTween.Hash("time", 1.4f, "oncomplete", "onCompleteSukari", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// The swing sound and gauge effect fire once, at the first update reaching frame 12.
	/// </summary>
	void onUpdateSukari(int value){
		onUpdateSwing (value);

		if (statusFlg == 0 && value >= 12 ) {
			statusFlg = 1;
			SoundControl.Se(SoundControl.SE_SWING );
			shotGageScript.showSukariEffect();
		}
	}

	/// <summary>
	/// Returns to aiming through onCompleteReady, and shotAnnounceFlg is still set, so no
	/// announcement repeats.
	/// </summary>
	void onCompleteSukari(){
		shotGageScript.hideSukariEffect ();
		shotGageScript.hideGage ();
		onUpdateSwing (0);
		onCompleteReady ();
	}
	
	/// <summary>
	/// Builds the launch velocity from the gauge and camera.
	/// </summary>
	void setupShot(){
		Vector3 ballPos = R.ball.transform.position;
		Vector3 camPos = R.mainCamera.transform.position;
		
		// Gauge power 0.5 gives 0.7. Any result above 0.8, reached once the gauge value passes
		// about 0.67, marks a nice shot.
		float power = shotGageScript.getPower () * 0.6f + 0.4f;
		float curve = shotGageScript.getCurve ();
		float launchLift = 0.8f + camRotationY * (-0.05f);

		if (power > 0.8f) {
			niceShotFlg = true;
		}

		// The horizontal direction runs from camera to ball, which updateReadyCam puts 1.4 apart,
		// and launchLift is the vertical part before normalizing. With lift 0.8 the unit vector is
		// about (0.868 horizontal, 0.496 up), then it is scaled by power.
		ballMoving = new Vector3 (ballPos.x - camPos.x, launchLift, ballPos.z - camPos.z);
		ballMoving = ballMoving.normalized;
		ballMoving = ballMoving * power;
		
		curveAngle = curve * 15f;
		
		// The curve is applied once here as a Y rotation and again in setupHit after each
		// passer-by.
		ballMoving = Util.addRotateY (ballMoving, curveAngle);

		firstBallSpeed = Vector3.Distance (ballMoving, Vector3.zero);
		
		shotTime = 0.7f;

		status = Status.SHOT;
		shotCamMode = ShotCamMode.SHOT;

		R.ballEffect.particleSystem.Play ();
		R.ballEffect.renderer.enabled = true;

		setHitEffect (R.ball.transform.position, ballMoving);

		gameGUI.hideShotBtn ();

		SoundControl.Se (SoundControl.SE_BALL );

		// Anything hidden by the aiming occlusion check is shown again for the flight, and the
		// check timer restarts.
		for (int i = 0, max = R.hitModels.Length; i < max; i++) {
			R.hitModels [i].renderer.enabled = true;
		}
		objHiding = false;
		hideCheckTime = HIDE_CHECK_INTERVAL;
	}
	
	/// <summary>
	/// Each frame moves the ball, then in order checks the drop below OB_Y, adds distance points,
	/// handles wall contact, applies gravity, tests passers-by and the cup, and finally moves the
	/// camera. The early returns stop the rest of the frame.
	/// </summary>
	void updateShot(){
		
		float deltaTime = Time.deltaTime;
		Vector3 ballPrev = R.ball.transform.position;
		
		R.ball.transform.position += ballMoving * deltaTime;
		
		//Ball Distance
		Vector3 ballPos = R.ball.transform.position;
		updateDistanceStatus ();
		
		// A fall below OB_Y still counts as landing if the ball's ground-plane position is inside
		// the ground polygon; the ball is put back at ground height and the shot finishes
		// normally.
		if( ballPos.y < OB_Y ) {
			if( isBallInnerGround() ) {
				Util.setPositionY( R.ball, ballOnEkiBase );
				ballFinishAndResult();
				return;
			}
			setupOB();
			return;
		}
		
		//Distance Score
		float moving = Vector3.Distance( ballMoving, Vector3.zero );
		distanceScoreInterval += moving * deltaTime;
		int ds = (int)( distanceScoreInterval / DISTANCE_SCORE_INTERVAL );
		if( ds > 0 ) {
			distanceScore += ds;
			distanceScoreInterval -= ds * DISTANCE_SCORE_INTERVAL;

			score += ds;
			gameGUI.setScoreStatus(score);
		}
		
		//Ball wall hit
		RaycastHit hit;
		// The ray covers exactly this frame's step from the previous position, so a fast ball
		// cannot pass through a thin wall between frames.
		bool isHit = Physics.Raycast( ballPrev, ballMoving.normalized, out hit, moving * deltaTime );
		
		if( isHit ) {
			SoundControl.Se( SoundControl.SE_BALL );
			
			R.ballEffect.renderer.enabled = false;
			R.ballEffect.particleSystem.Stop();
			
			// A contact below speed 0.1 ends the flight. Otherwise the ball bounces at half speed,
			// so ignoring gravity a 0.6 launch goes 0.3, 0.15, 0.075 and stops at its fourth
			// contact.
			if( moving < 0.1f ) {
				ballFinishAndResult();
				return;
			}
			
			ballMoving = Vector3.Reflect(ballMoving.normalized, hit.normal) * moving * 0.5f;

			R.ball.transform.position = hit.point;

			setHitEffect(R.ball.transform.position, hit.normal);

			// The first hit on the train body pauses the train's tween chain and shows the impact
			// from one unit off the surface for 1 s; any other wall hit resumes the train.
			if( hit.collider.gameObject == R.trainBody ) {
				if( isTrainMoving ) {
					isTrainMoving = false;

					iTween.Pause(R.train);

					shotCamMode = ShotCamMode.HIT_TRAIN;
					shotTime = 1f;
					R.mainCamera.transform.position = hit.point + hit.normal;
					R.mainCamera.transform.LookAt( R.ball.transform.position );
				}
			} else {
				if( !isTrainMoving ) {
					iTween.Resume(R.train);
					isTrainMoving = true;
				}
			}
		}
		
		//Ball Moving gravity
		ballMoving.y -= 0.2f * deltaTime;

		//Hito Check
		Vector2 distPos, hitPos;
		float distance;
		
		distPos = new Vector2 (R.ball.transform.position.x, R.ball.transform.position.z);
		// A passer-by is hit when the ball is within 0.16 of it on the ground plane and between
		// its base and 0.45 above; the first match in index order wins.
		for (int i = 0; i < 23; i++) {

			if( !hitoHitEnableds[ i ] ) {
				continue;
			}
			if( !R.hitoModels[ i ].renderer.enabled ) {
				continue;
			}

			hitPos = new Vector2 (R.hitoModels [i].transform.position.x, R.hitoModels [i].transform.position.z);
			distance = Vector2.Distance (hitPos, distPos);
			if (distance < 0.16f) {
				float ballY = R.ball.transform.position.y;
				float hitoY = R.hitoModels [i].transform.position.y;
				if (ballY >= hitoY && ballY <= hitoY + 0.45f) {
					setupHit( i );
					return;
				}
			}
		}

		//Hata CupIn Check
		Vector2 diagVec;
		float diagDistance;
		diagVec = new Vector2 (R.hata.transform.position.x, R.hata.transform.position.z);
		diagDistance = Vector2.Distance (diagVec, distPos);
		if (diagDistance < 0.112f) {
			float ballY = R.ball.transform.position.y;
			float hataY = R.hata.transform.position.y;
			if (ballY >= hataY && ballY <= hataY + 0.5f) {
				setupCupIn ();
				return;
			}
		}
		
		
		//Camera update
		shotTime -= Time.deltaTime;
		if (shotCamMode == ShotCamMode.SHOT ) {
			if( shotTime <= 0f ) {
				shotGageScript.hideGage();
				shotCamMode = ShotCamMode.FRONT_DYNAMIC;
				shotTime = 2.7f;
				
				//Move cam
				Vector3 vecA = ballPos - R.player.transform.position;
				R.mainCamera.transform.position = ballPos + vecA * 2f;
				R.mainCamera.transform.LookAt( ballPos );
				
				onUpdateSwing( 19 );
			}
		} else if( shotCamMode == ShotCamMode.FRONT_DYNAMIC || shotCamMode == ShotCamMode.HIT_TRAIN ) {
			R.mainCamera.transform.LookAt( ballPos );
			if( shotTime <= 0 ) {
				// Heading of the ball in degrees; BACK adds 180 plus or minus 15, FRONT adds plus
				// or minus 30, and SIDE adds plus or minus 15 and then 90 to either side.
				float angle = Mathf.Atan2( ballMoving.z, ballMoving.x ) / Mathf.PI * 180f;	//ball Angle
				
				// If Random.value returns 1.0, rnd is 3 and no branch runs; shotTime stays at or
				// below zero, so a new choice is made on the next frame.
				int rnd = (int)( Random.value * 3 );
				if( rnd == 0 ) {
					shotCamMode = ShotCamMode.BACK;
					angle += 180 + Random.value * 30 - 15;
					Util.aroundToXZ( R.mainCamera, angle, 1.5f, R.ball.transform.position );
					Util.setPositionY( R.mainCamera, R.ball.transform.position.y + 0.3f );
					shotCameraVec = R.mainCamera.transform.position - R.ball.transform.position;
				} else if( rnd == 1 ) {
					shotCamMode = ShotCamMode.FRONT;
					angle += Random.value * 60 - 30;
					Util.aroundToXZ( R.mainCamera, angle, 1.5f, R.ball.transform.position );
					Util.setPositionY( R.mainCamera, R.ball.transform.position.y + 0.3f );
					shotCameraVec = R.mainCamera.transform.position - R.ball.transform.position;
				} else if( rnd == 2 ) {
					shotCamMode = ShotCamMode.SIDE;
					angle += Random.value * 30 - 15;
					angle += ( Random.value < 0.5f ) ? 90 : -90;
					Util.aroundToXZ( R.mainCamera, angle, 1.5f, R.ball.transform.position );
					Util.setPositionY( R.mainCamera, R.ball.transform.position.y + 0.3f );
					shotCameraVec = R.mainCamera.transform.position - R.ball.transform.position;
				}
			}
		} else if( shotCamMode == ShotCamMode.BACK || shotCamMode == ShotCamMode.FRONT || shotCamMode == ShotCamMode.SIDE ) {
			// The follow modes keep the offset taken when the mode was picked, so the camera
			// trails the ball at a constant vector.
			R.mainCamera.transform.position = ballPos + shotCameraVec;
			R.mainCamera.transform.LookAt( ballPos );
		}
	}
	
	/// <summary>
	/// The nice-shot bonus is paid only here, when the ball comes to rest; cup-in and OB clear
	/// niceShotFlg first.
	/// </summary>
	void ballFinishAndResult(){

		if( niceShotFlg ) {
			bonusScore += NICE_SHOT_BONUS;
			score += NICE_SHOT_BONUS;
			gameGUI.setScoreStatus(score);
		}

		camRollRadY = Random.value * 360;
		setupReport();
	}
	
	/// <summary>
	/// Spawns the effect facing normalVec. A 1 s MoveTo with no destination serves as a timer, and
	/// the spawned object travels as oncompleteparams so the callback can destroy it.
	/// </summary>
	void setHitEffect( Vector3 pos, Vector3 normalVec ){
		GameObject go = (GameObject)Instantiate( Resources.Load("HitEffect"), pos, Quaternion.LookRotation( normalVec ) );
		iTween.MoveTo( go, iTween.Hash("time", 1f, "oncomplete", "onCompleteHitEffect", "oncompletetarget", gameObject, "oncompleteparams", go));
	}

	void onCompleteHitEffect( GameObject target ){
		Destroy( target );
	}
	
	/// <summary>
	/// Freezes the flight for 1.4 s (HIT has no update branch), restores speed, points the ball
	/// upward, shows a close-up, and scores the hit.
	/// </summary>
	void setupHit( int index ){
		status = Status.HIT;

		lastHitHitoIndex = index;

		shotGageScript.hideGage ();
		
		SoundControl.Se (SoundControl.SE_HIT );
		if (index < 22) {
			SoundControl.Voice (SoundControl.VOICE_HITO_0 + index);
		}
		
		float velocitySub = Vector3.Distance (ballMoving, Vector3.zero);
		// Speed is scaled back toward launch speed, capped at 1.4 times. Launch 0.8 and current
		// 0.5 give 1.6, capped to 1.4, so the new speed is 0.7.
		float velocityPow = firstBallSpeed / velocitySub;
		velocityPow = ( velocityPow < 1.4f ) ? velocityPow : 1.4f;
		
		ballMoving = ballMoving * velocityPow;
		
		// A falling ball is sent upward with the same vertical speed, so it keeps flying after the
		// hit.
		if( ballMoving.y < 0 ) {
			ballMoving = new Vector3( ballMoving.x, -ballMoving.y, ballMoving.z );
		}
		ballMoving = Util.addRotateY( ballMoving, curveAngle );
		
		GameObject hitoModel = R.hitoModels [ index ];
		hitoHitEnableds[ index ] = false;
		
		R.ballEffect.renderer.enabled = false;
		R.ballEffect.particleSystem.Stop();
		
		R.mainCamera.transform.rotation = Quaternion.Euler (new Vector3 (0f, 0f, 0f));
		// The camera orbits the passer-by at a random angle, 0.7 away and 0.2 above its base;
		// rotation is zeroed first, and the camera keeps that rotation until the flight camera
		// next looks at the ball.
		Util.aroundToXZ (R.mainCamera, Random.value * 360, 0.7f, hitoModel.transform.position);
		Util.setPositionY (R.mainCamera, hitoModel.transform.position.y + 0.2f);
		
		hitoModel.transform.localScale = new Vector3( 2f, 2f, 2f );
		iTween.ScaleTo( hitoModel, iTween.Hash( "scale", new Vector3( 1f, 1f, 1f ), "time", 0.8f, "easetype", iTween.EaseType.easeOutElastic ) );
		
		iTween.MoveTo(gameObject,iTween.Hash("time", 1.4f, "oncomplete", "onCompleteHitoHit", "oncompletetarget", gameObject));

		setHitEffect (hitoModel.transform.position, Vector3.up);

		hitCount++;

		// 69 values, three per passer-by for the 23 entries of R.hitoModels that are scanned.
		// hitMsgFlgs is sized 69 to match, and hitMessages is indexed by the same multiIndex.
		int[] hitScores = {
			5000, 8000, 11000,

			4000, 6000, 12000,

			5000, 7000, 10000,

			4000, 8000, 12000,

			1500, 6000, 12000,

			5000, 8000, 10,

			4000, 8000, 11000,
			
			4649, 4649, 4649,
			
			4000, 8000, 10000,
			
			3980, 7680, 9880,
			
			5000, 8000, 12000,

			4000, 7000, 10000,
			
			10000, 15000, 20000,
			
			5000, 7000, 9000,

			4000, 7000, 10000,
			
			3000, 6000, 9000,
			
			5000, 8000, 11000,
			
			4000, 7000, 12000,
			
			4000, 7680, 10000,
			
			4000, 8000, 12000,
			
			5000, 7000, 10000,
			
			5000, 8000, 10000,

			6980, 7980, 12800
		};

		// Multiplier by hit number within this shot: 1.0 for hits 1 to 3, rising to 4.0 from the
		// 12th hit through the 22nd.
		float[] hitScoreCounts = {
			1.0f, 1.0f, 1.0f,
			1.1f, 1.2f, 1.4f,
			1.6f, 2.0f, 2.4f,
			2.8f, 3.2f, 4.0f,
			4.0f, 4.0f, 4.0f,
			4.0f, 4.0f, 4.0f,
			4.0f, 4.0f, 4.0f,
			4.0f
		};

		// The first hit in a shot uses column 0 of the passer-by's row, the second column 1, and
		// any later hit column 2. A third hit on index 1 gives multiIndex 5, so 12000 times 1.0; a
		// fourth hit on index 0 gives multiIndex 2, so 11000 times 1.1 is 12100.
		int multiIndex = (hitCount < 3 ) ? (index * 3 + (hitCount-1)) : (index * 3 + 2);
		int resultScore = hitScores[ multiIndex ];

		int hitScore = (int)(resultScore * hitScoreCounts[hitCount-1]);

		bonusScore += hitScore;

		score += hitScore;
		gameGUI.setScoreStatus(score);
		gameGUI.showHit(index, hitCount, hitScore);

		// Each multiIndex is stored once, so the share text draws from the distinct hits of the
		// session.
		bool exists = false;
		for (int i = 0; i < hitMsgStockCount; i++) {
			if( hitMsgFlgs [i] == multiIndex ) {
				exists = true;
				break;
			}
		}

		if (!exists) {
			hitMsgFlgs[hitMsgStockCount] = multiIndex;
			hitMsgStockCount++;
		}

		if (index == 12) {
			Native.sendAchievement(ACHIEVEMENT_KABUKI, 100);
		}
		
		if (hitCount == 5) {
			Native.sendAchievement(ACHIEVEMENT_5_HIT_COMBO, 100);
		}
	}
	
	/// <summary>
	/// Resumes the flight where it stopped. Only the first hit of a shot triggers the announcement
	/// for that passer-by, and only for indices below 22.
	/// </summary>
	void onCompleteHitoHit(){
		status = Status.SHOT;
		gameGUI.hideHit ();

		if (hitCount == 1 && lastHitHitoIndex < 22) {
			SoundControl.Voice (SoundControl.ANNOUNCE_0 + lastHitHitoIndex);
		}
	}
	
	/// <summary>
	/// Centres the ball 0.04 from the flag along its approach direction, shows the cup from a
	/// random side, and starts a hop: 0.6 s up to one unit above ground, then 0.6 s back down.
	/// niceShotFlg is cleared, so no nice-shot bonus is paid.
	/// </summary>
	void setupCupIn(){
		status = Status.CUPIN;
		
		shotGageScript.hideGage ();
		
		statusFlg = 0;
		
		niceShotFlg = false;
		
		R.ballEffect.renderer.enabled = false;
		R.ballEffect.particleSystem.Stop();
		
		Vector3 ballPos = R.ball.transform.position;
		Vector2 cupInDiagPos = new Vector2 (ballPos.x - R.hata.transform.position.x, 
		                                    ballPos.z - R.hata.transform.position.z );
		cupInDiagPos = cupInDiagPos.normalized * 0.04f;
		
		R.ball.transform.position = new Vector3 (R.hata.transform.position.x + cupInDiagPos.x,
		                                         R.ball.transform.position.y,
		                                         R.hata.transform.position.z + cupInDiagPos.y);
		
		
		R.mainCamera.transform.rotation = Quaternion.Euler (new Vector3 (0f, 0f, 0f));
		Util.aroundToXZ (R.mainCamera, Random.value * 360, 0.7f, R.hata.transform.position);
		Util.setPositionY (R.mainCamera, R.hata.transform.position.y + 0.6f);
		R.mainCamera.transform.LookAt (R.ball.transform.position);
		
		iTween.MoveTo (R.ball, iTween.Hash ("y", ballOnEkiBase + 1f, "time", 0.6f, "oncomplete", "onCompleteCupInJump", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeOutSine));

		bool isHoleInOne = restBall == REST_BALL;
		// A hole-in-one is a cup-in with the first ball (restBall still 3) and scores 30000;
		// otherwise 10000 plus 5000 per ball left after this one, so the second ball gives 15000
		// and the third 10000.
		int holeScore = ( !isHoleInOne ) ? 10000 + ( restBall - 1 ) * 5000 : 30000 ;
		
		gameGUI.showCupIn (isHoleInOne, holeScore);
		gameGUI.setDistanceStatus (0);
		
		SoundControl.Voice ((isHoleInOne) ? SoundControl.LADY_HOLE_IN_ONE : SoundControl.LADY_CUPIN);

		bonusScore += holeScore;
		score += holeScore;
		gameGUI.setScoreStatus(score);

		if (isHoleInOne) {
			Native.sendAchievement(ACHIEVEMENT_HOLE_IN_ONE, 100);
		} else {
			Native.sendAchievement(ACHIEVEMENT_CUP_IN, 100);
		}
		
	}
	
	void onCompleteCupInJump(){
		iTween.MoveTo (R.ball, iTween.Hash ("y", ballOnEkiBase, "time", 0.6f, "oncomplete", "onCompleteCupInFall", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeInSine));
	}
	
	/// <summary>
	/// The ball is hidden, and showResultFlg ends the game after this report whatever balls remain.
	/// </summary>
	void onCompleteCupInFall(){
		SoundControl.Se( SoundControl.SE_CUPIN );
		
		setHitEffect (R.hata.transform.position, Vector3.up);
		
		R.ball.renderer.enabled = false;
		
		showResultFlg = true;
		setupReport ();
	}
	
	/// <summary>
	/// The camera keeps its position and follows the ball's hop.
	/// </summary>
	void updateCupIn(){
		R.mainCamera.transform.LookAt( R.ball.transform.position );
	}

	/// <summary>
	/// OB costs 3000 points, and isOBFlg switches the music at the next loop. A 1 s MoveTo of the
	/// ball with no destination serves as the wait before onCompleteOBWait.
	/// </summary>
	public void setupOB(){

		status = Status.OB;

		R.ballEffect.renderer.enabled = false;
		R.ballEffect.particleSystem.Stop();

		niceShotFlg = false;
		isOBFlg = true;

		setHitEffect (R.ball.transform.position, Vector3.up);
		iTween.MoveTo(R.ball,iTween.Hash("time", 1f, "oncomplete", "onCompleteOBWait", "oncompletetarget", gameObject));

		int obScore = -3000;
		gameGUI.showOB (obScore);

		bonusScore += obScore;

		score += obScore;
		gameGUI.setScoreStatus(score);
	}

	/// <summary>
	/// Returns the ball to where the line from the player to the OB ball first crosses the ground
	/// boundary, using the first segment of R.groundVecs with a crossing; a (0, 0) result from
	/// Util.getLineCrossPos counts as no crossing. With no crossing the ball goes back to its shot
	/// start.
	/// </summary>
	void onCompleteOBWait(){

		Vector2 pPos = new Vector2 (R.player.transform.position.x, R.player.transform.position.z);
		Vector2 ballP = new Vector2 (R.ball.transform.position.x, R.ball.transform.position.z);
		Vector2 shotStart = new Vector2( shotStartPos.x, shotStartPos.z );

		int i = -1;
		for (int j = 0; j < R.groundVecs.Length - 1; j++) {
			Vector2 ret = Util.getLineCrossPos( pPos, ballP, R.groundVecs[j], R.groundVecs[j + 1] );
			if( ret.x == 0 && ret.y == 0 ) {
				continue;
			}
			shotStart = ret;
			i = j;
			break;
		}

		//壁ズラシ
		if (i != -1) {
			// The offset is the segment direction turned to (y, -x) and scaled to 0.3; a segment
			// running along (1, 0) moves the ball by (0, -0.3).
			Vector2 wallDiagVec = R.groundVecs [i + 1] - R.groundVecs [i];
			Vector2 wallAngleVec = new Vector2 (wallDiagVec.y, -wallDiagVec.x );
			Vector2 wallAngleVecN = wallAngleVec.normalized;
			shotStart = shotStart + wallAngleVecN * 0.3f;
		}

		Vector3 setBallPos = new Vector3 (shotStart.x, ballOnEkiBase, shotStart.y);
		R.ball.transform.position = setBallPos;

		// The report pose is computed on the camera, saved, and the camera put back, so the 1 s
		// tween has a target; the tween ends in setupReport.
		Vector3 camPos = R.mainCamera.transform.position;
		Quaternion camRot = R.mainCamera.transform.rotation;
		
		camRollRadY = Random.value * 360;
		Util.aroundToXZ (R.mainCamera, camRollRadY, REPORT_CAM_DISTANCE, R.ball.transform.position);
		Util.setPositionY (R.mainCamera, camRollHeight);
		R.mainCamera.transform.LookAt (R.ball.transform.position);

		Vector3 camPos2 = R.mainCamera.transform.position;
		Quaternion camRot2 = R.mainCamera.transform.rotation;

		R.mainCamera.transform.position = camPos;
		R.mainCamera.transform.rotation = camRot;

		iTween.MoveTo (R.mainCamera.gameObject, iTween.Hash("position", camPos2, "time", 1f, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "onCompleteOBEnd", "oncompletetarget", gameObject));
		iTween.RotateTo (R.mainCamera.gameObject, iTween.Hash("rotation", camRot2.eulerAngles, "time", 1f, "easetype", iTween.EaseType.easeInOutSine));
	}

	void onCompleteOBEnd(){
		setupReport ();
	}
	
	/// <summary>
	/// Closes every ball, whatever ended it. Totals are accumulated, restBall is decremented, and
	/// the last ball sets showResultFlg. The roof is hidden when the ball lies under it so the
	/// orbiting camera can see it.
	/// </summary>
	private void setupReport(){
		status = Status.REPORT;
		
		R.yane.renderer.enabled = !Util.isInner (R.yaneVecs, new Vector2 (R.ball.transform.position.x, R.ball.transform.position.z));
		
		camRollHeight = 0.8f;
		
		camRollFlg = false;
		
		totalDistanceScore += distanceScore;
		totalHitCount += hitCount;

		restBall--;
		gameGUI.setRestStatus (restBall);
		
		if (restBall <= 0) {
			showResultFlg = true;
		}
		
		// As in onCompleteOBWait, the target orbit pose is computed and undone so a 0.5 s tween
		// can reach it; completeReportZoom then starts the orbit.
		Vector3 camPos = R.mainCamera.transform.position;
		Quaternion camRot = R.mainCamera.transform.rotation;
		
		Util.aroundToXZ (R.mainCamera, camRollRadY, REPORT_CAM_DISTANCE, R.ball.transform.position);
		Util.setPositionY (R.mainCamera, camRollHeight);
		R.mainCamera.transform.LookAt (R.ball.transform.position);
		
		Vector3 camPos2 = R.mainCamera.transform.position;
		Quaternion camRot2 = R.mainCamera.transform.rotation;
		
		R.mainCamera.transform.position = camPos;
		R.mainCamera.transform.rotation = camRot;
		
		iTween.MoveTo(R.mainCamera.gameObject, iTween.Hash("x", camPos2.x, "y", camPos2.y, "z", camPos2.z, "time", 0.5f));
		iTween.RotateTo (R.mainCamera.gameObject, iTween.Hash ("rotation", camRot2.eulerAngles, "time", 0.5f, "oncomplete", "completeReportZoom", "oncompletetarget", gameObject));

		// The achievement is sent when the ball's report position is at y 0.07 or higher.
		if (R.ball.transform.position.y >= 0.07f) {
			Native.sendAchievement(ACHIEVEMENT_ON_THE_TRAIN, 100);
		}

	}

	/// <summary>
	/// The nice-shot voice plays only on the last ball, while the bonus line shows on every ball
	/// that earned it.
	/// </summary>
	void completeReportZoom(){
		camRollFlg = true;
		if (niceShotFlg && restBall == 0) {
			SoundControl.Voice (SoundControl.LADY_NICE_SHOT);
		}
		int resultNiceShotBonus = (niceShotFlg) ? NICE_SHOT_BONUS : 0;
		gameGUI.showNextBtn (distanceScore, hitCount, bonusScore, showResultFlg, resultNiceShotBonus);
		SoundControl.Se(SoundControl.SE_BTN_OVER);
	}
	
	/// <summary>
	/// The camera orbits at 10 degrees per second and sinks 0.03 per second from 0.8 to 0.4, about
	/// 13 seconds. The next button clears the OB music, then opens the results or readies the next
	/// ball.
	/// </summary>
	private void updateReport(){
		
		if (!camRollFlg) {
			return;
		}
		
		camRollRadY -= 10f * Time.deltaTime;

		camRollHeight -= 0.03f * Time.deltaTime;	//0.8 - > 0.4
		if (camRollHeight < 0.4f) {
			camRollHeight = 0.4f;
		}

		Util.setPositionY (R.mainCamera, camRollHeight);
		Util.aroundToXZ (R.mainCamera, camRollRadY, REPORT_CAM_DISTANCE, R.ball.transform.position);
		R.mainCamera.transform.LookAt (R.ball.transform.position);
		
		if (IsTouch.began ()) {
			
			touchPos = IsTouch.getPosition ();
			
			bool tapBtn = gameGUI.isTappedNextButton( touchPos );
			
			if( tapBtn ) {
				gameGUI.hideNextBtn();
				gameGUI.stopOBSong();
				isOBFlg = false;
				touchPos = new Vector3(0f, 0f, -1f);
				if( showResultFlg ) {
					setupResult();
				} else {
					SoundControl.ButtonPress();
					setupReady();
				}
			}
		} 
	}
	
	/// <summary>
	/// The camera gets a fixed result view, the roof is shown again, and today's best is updated
	/// and saved. The leaderboard receives today's best rather than this round's score, and only
	/// when it is positive.
	/// </summary>
	public void setupResult(){
		status = Status.RESULT;

		statusFlg = 0;

		gameGUI.showResultBtns(totalDistanceScore, totalHitCount, score);

		SoundControl.Se (SoundControl.SE_BTN_OVER);

		R.yane.renderer.enabled = true;

		R.mainCamera.transform.position = new Vector3 (2.85f, 1.17f, 2.95f);
		R.mainCamera.transform.rotation = Quaternion.Euler (new Vector3 (6f, 190f, 0f));

		if (todayHighScore < score) {
			todayHighScore = score;
			PlayerPrefs.SetInt ("todayHighScore", todayHighScore );
			PlayerPrefs.Save ();
		}

		if (Native.isGameCenterLogin () && todayHighScore > 0) {
			Native.sendIntScore(LEADER_BOARD_ID, todayHighScore);
		}
	}
	
	/// <summary>
	/// Result buttons by index: 0 replays, 1 shares, 2 opens the ranking, 3 opens the app list.
	/// statusFlg 1 after replay stops further taps from being read here.
	/// </summary>
	private void updateResult(){
		if (statusFlg != 0) {
			return;
		}
		
		if (IsTouch.began ()) {
			int i = gameGUI.isTappedResultBtns (IsTouch.getPosition ());
			
			if (i == 0) {
				statusFlg = 1;
				SoundControl.ButtonPress ();
				gameGUI.hideResultBtns ();
				
				// A cup-in hid the ball, so it is shown again at the start position before the new
				// round.
				R.ball.transform.position = initBallPos;
				R.ball.renderer.enabled = true;
				
				setupGameInitialize ();
				
				setupReady ();
			} else if( i == 1 ){
				string msg = _createTweetText();
				Debug.Log(msg);
				Native.shareText( msg );
			} else if( i == 2 ){
				if (Native.isGameCenterLogin ()) {
					Native.showRanking();
				} else {
					Native.simpleAlert("Please login score ranking.");
				}
			} else if( i == 3 ){
				Native.openUrl(MORE_APPS_URL);
			}
		} 
	}
	
	/// <summary>
	/// Tests the ball's ground-plane position against the R.groundVecs polygon.
	/// </summary>
	bool isBallInnerGround(){
		Vector3 ballPos = R.ball.transform.position;
		
		Vector2 ballPos2D = new Vector2 (ballPos.x, ballPos.z);
		return Util.isInner( R.groundVecs, ballPos2D );
	}

	/// <summary>
	/// Builds share text in the device language. After a hole-in-one the report leaves restBall at
	/// 2, and no other ending does; a round with stored hits quotes a random one, with its
	/// passer-by's role from jobs and its line from hitMessages; any other round gets a plain
	/// invitation. Today's best, in the Japanese text only, and the store links are appended.
	/// </summary>
	private string _createTweetText(){
		string[] hitMessages;
		string[] jobs;

		if (Util.isLangJp ()) {
			hitMessages = new string[] {"カラスの天敵", "生き別れた家族捜索中", "大工の親方と再婚したい", "買った土地から不発弾", "傾いた家を眺める日々", "兄は出家", "近所で話題のピンク女",
				"ペットは非常食", "本名は勇太郎", "消費カロリー4000kcal", "日給8000円", "柱１本建て忘れた", "半人前姉妹", "勤務先の銀行に強盗事件",
				"実はクローン人間", "トリカブト", "戦時中、不発弾で命拾い", "はて・・何点じゃったかのう？",
				"プリン屋でアルバイト", "ヤンキーのプロポーズに困惑", "女装した兄を目撃、絶縁中", "タバコが苦手", "ハイジで号泣",
				"プリン大好き", "マスクを取り忘れた男", "妙に重いスポーツバッグ", "マグロと一緒に逃走", "免停中", "大工の親方の再婚には反対",
				"マグロに見とれて交通事故", "ピザ屋にひき逃げされる", "更に逃走車にひき逃げされる", "ヤンキーが病院まで搬送", "趣味はカラスにエサやり", "子供と生き別れ",
				"ひき逃げを目撃", "基本は口パク", "キオスクのおばちゃんとケンカ", "師匠は頭に鶏を乗せたがる",
				"マグロに襲われトラウマ", "元刑事。覆面男に不審感", "マグロに説教されて出家", "弟はピザ生地を回す", "ピンクの女に仔犬を譲る",
				"アニキは工事現場の作業員", "ミイラ男を調査中", "クマ男を調査中", "ハコ男を調査中", "逃げたマグロ捕獲", "妙に賢いマグロ",
				"たまに言語を発するマグロ", "不発弾を掘り当てる", "水道管を破壊", "うっかり電線を切断", "脱げなくなった", "頼んだピザはいつも冷めてる",
				"平日はプリン屋でアルバイト", "実験失敗", "マグロに人工知能の実験中", "クローン人間の実験に成功", "手品失敗、取れなくなった",
				"鳥アレルギー", "手品道具の鳥は祖父の手に", "補助輪ないと乗れない", "家族を探して興行中", "ピンクの女に一目ぼれ",
				"自給800円", "夜はバーのママ", "銀行強盗犯と高飛びを計画"};

			jobs = new string[] {"おばちゃん", "サラリーマン", "ジェミー", "親方", "双子ちゃん", "鳥爺さん", "女子高生", "ヤンキー",
				"覆面男", "ピザ屋", "包帯男", "画家", "歌舞伎", "虚無僧", "DJ", "探検家", "魚屋", "作業員",
				"きぐるみ男", "科学者", "手品師", "ピエロ", "キオスクのおばちゃん"};
		} else {
			hitMessages = new string[] {"Natural enemy of the crow", "looking for a family that broke up alive",
				"She want remarry with carpenter", "Unexploded ordnance from his land", "His house is tilted",
				"His brother is priest", "Pink woman of the topic in the neighborhood", "Pet is emergency food",
				"Real name is Yutaro", "He forgot denominated one pillar", "Calories 4000kcal", "Daily pay 8000 yen", "Always together", "The bank robber in her workplace",
				"Human clone", "Monkshood", "He did not die by unexploded ordnance", "I forgot what point", "Part-time job in the pudding shop",
				"Puzzled to Yankee's courtship", "She found shemale's brother", "He dislike tobacco", "He read Heidi,crying", "He love pudding",
				"He forgot to take the mask", "Him sports bag is heavy", "The getaway along with the tuna", "He lost driver's license", "The opposition to remarriage of carpenter",
				"He have an accident by looking at the tuna", "He was be hit-and-run from Pizzeria", "He was be hit-and-run from the getaway car", "He was transported to the hospital", "He witnessed the hit-and-run", "Hobby Feeding the crow",
				"He was away his family", "Basic lip-synching", "Fight woman of kiosk", "Teacher wants to put a chicken on my head",
				"He was attacked by a tuna", "He was previously a police officer", "He was preaching to the tuna", "His brother was turning the pizza dough",
				"He cede the puppy to the woman of pink", "His brother works of construction site", "Survey the mummy", "Survey the bear man", "Survey the box man", "He captured the tuna fled",
				"Tuna with intelligence", "Tuna to speak the english",
				"He was dig up the unexploded ordnance", "He destroyed the water pipe", "Cutting the wires accidentally",
				"He can not undressed", "His bought pizza is always tepid", "The part-time job in the pudding shop on weekdays",
				"Experiment failed", "The experiment of artificial intelligence to tuna", "Successful experiments of human cloning", "Magic trick fail, He bogged",
				"Bird allergy", "He was deprived bird to grandfather", "He can not ride a unicycle", "He is looking for his family",
				"Love at first sight for the woman of the pink", "Self-sufficiency 800 yen", "The mom of the bar in the evenings", "Planning the getaway with a bank robber"};

			jobs = new string[] { "Woman", "Salaryman", "Ms. Jamie", "Carpenter", "Twins", "Bird old man", "High school girls",
				"Yankee", "Masked man", "Pizzeria", "Bandage man", "Painter", "Kabuki", "Komuso",
				"DJ", "Explorer", "Fishmonger", "Workman", "Bear man", "Scientist", "Magician", "Pierrot", "Kiosk"};
		}

		string tweetText = (Util.isLangJp()) ? "" : "[Station's Golf] ";
		string tweetComma = (Util.isLangJp()) ? "、" : ",";

		if (restBall == 2) {
			tweetText = (Util.isLangJp()) ? "でちゃった!!ホールインワン!" : "Yeah! Hole in one!!";

		} else if (hitMsgStockCount == 0) {
			tweetText = (Util.isLangJp()) ? "駅のホームでゴルフに挑戦!" : "Let's Play!!";

		} else {
			
			// Random.value can return 1.0, so the index is wrapped to stay below hitMsgStockCount.
			int hmsg = (int)(Random.value * hitMsgStockCount) % hitMsgStockCount;
			hmsg = hitMsgFlgs[hmsg];

			// hmsg is a multiIndex, so dividing by 3 gives back the passer-by index into jobs.
			// hitMessages uses the multiIndex itself.
			int job = hmsg / 3;
			tweetText += jobs[job] + tweetComma + hitMessages[hmsg] + "!";
		}

		if (Util.isLangJp ()) {
			tweetText += " 今日のスコア" + todayHighScore + "pts. アプリ[駅ゴルフ] Appストア http://goo.gl/exampleA / GooglePlay http://goo.gl/exampleB";
		} else {
			tweetText += " http://goo.gl/exampleC / http://goo.gl/exampleB";
		}
		return tweetText;
	}
}
