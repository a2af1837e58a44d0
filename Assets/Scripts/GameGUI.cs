/*
 * Builds and animates the game's 2D interface on layer 5: a top status bar of rest, distance and
 * score counters, a title screen with sound switches and menu buttons, a how-to-play board, and
 * panels for a shot, a hit, a cup-in, an out-of-bounds, a per-shot report and a final result.
 * Panel pieces are planes made by setPlane from rects of texBase or texMessage and parented under
 * statusObject, so destroying that one root removes the panel. Counters come from CounterGUI and
 * are destroyed through it separately. Buttons slide in and out with iTween, and completion
 * callbacks named by string run back on this GameObject to destroy buttons or to reveal report
 * counters step by step, driven by statusFlg. showGameDefaultStatus must run before showTitle or
 * showResultBtns, since both dereference gameTopStatus.
 */
using UnityEngine;

/// <summary>
/// Game gui.
/// </summary>
public class GameGUI : GUIScript
{
	/// <summary>
	/// Scale for the small title icons and sound switches, and for the hit score board.
	/// </summary>
	private const float OB_KARAOKE_SCALE = 0.7f;
	/// <summary>
	/// Y positions of the three report rows in showNextBtn, 80 units apart from top to bottom;
	/// onCompleteShowReportScore places each row's counter at the same Y.
	/// </summary>
	private const float REPORT_BTN_Y_0 = 510;
	private const float REPORT_BTN_Y_1 = 430;
	private const float REPORT_BTN_Y_2 = 350;
	/// <summary>
	/// Sheet for every plane except the hit message; it is set in Start and is null before then.
	/// </summary>
	private Texture2D texBase;
	/// <summary>
	/// Used only for the message plane in showHit, indexed through _getMessageTextureRect.
	/// </summary>
	private Texture2D texMessage;
	/// <summary>
	/// Null whenever no shot button exists; showShotBtn tests it to avoid a second one, and
	/// onCompleteHideShotBtn clears it after the slide-out.
	/// </summary>
	private GameObject btnShot;
	private GameObject btnNext;
	private GameObject btnRetry;
	private GameObject btnTweet;
	/// <summary>
	/// Shared by the title menu and the result screen: _showTitleMenuBtns and showResultBtns both
	/// assign it, and both teardown paths destroy and null it.
	/// </summary>
	private GameObject btnRanking;
	private GameObject btnMoreApps;
	private GameObject btnPlay;
	private GameObject btnHowToPlay;
	/// <summary>
	/// Sound toggle planes created in showTitle; they are parented under statusObject and go with
	/// it in closeTitle.
	/// </summary>
	private GameObject switchBgm;
	private GameObject switchSe;
	private GameObject switchVoice;
	/// <summary>
	/// Background and fill bars of the strip shown by singOBSong; songBlue carries the tween, and
	/// stopOBSong keys its null check on it.
	/// </summary>
	private GameObject	songBase;
	private GameObject	songBlue;
	/// <summary>
	/// Non-null exactly while the how-to-play board exists, which isShowHowToPlay reports.
	/// </summary>
	private GameObject	howToPlayBoard;
	/// <summary>
	/// Counters of the top bar, built once in showGameDefaultStatus, parented to gameTopStatus and
	/// afterwards changed only through the set...Status methods.
	/// </summary>
	private CounterData	restCounter;
	private CounterData	yardCounter;
	private CounterData	scoreCounter;
	/// <summary>
	/// Counters revealed one at a time during the report and result sequences; both sequences reuse
	/// these three fields, and isTappedNextButton or onCompleteHideResultBtn destroys them.
	/// </summary>
	private CounterData reportDistanceCounter;
	private CounterData reportHitCounter;
	private CounterData reportAddScoreCounter;
	/// <summary>
	/// Counters of the hit panel, parented to its score board; hitComboCounter is created only when
	/// the hit count exceeds 1. hideHit releases both.
	/// </summary>
	private CounterData hitScoreCounter;
	private CounterData hitComboCounter;
	/// <summary>
	/// Bonus counter used by showCupIn, showOB and the nice-shot message in showNextBtn, always
	/// parented to statusObject; isTappedNextButton is the method that passes it to
	/// CounterGUI.destroy.
	/// </summary>
	private CounterData messageBonusCounter;
	/// <summary>
	/// Root of the current transient panel; its planes and most of its counters hang under it, so
	/// one Destroy removes the panel. Null while no panel is open.
	/// </summary>
	private GameObject statusObject;
	/// <summary>
	/// Root of the top bar; deactivated by showTitle and showResultBtns and reactivated by
	/// closeTitle and onCompleteHideResultBtn.
	/// </summary>
	private GameObject gameTopStatus;
	/// <summary>
	/// Step index for the staged reveals: reset to 0 before the captions start, advanced by one in
	/// each completion callback (up to 3 for the report, 4 for the result), and read by
	/// onStartShowReportScore to pick the voice.
	/// </summary>
	private int statusFlg;
	/// <summary>
	/// Values captured by showNextBtn or showResultBtns for the later tween callbacks, which take
	/// no arguments; in the result flow _bonusScore holds the total score.
	/// </summary>
	private int _distanceScore;
	private int _hitCount;
	private int _bonusScore;
	
	public GameGUI() {
	}
	
	//--------------------------
	// initialize
	//--------------------------
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		this.setupGUI();

		this.texBase		= R.textureGameUI;
		this.texMessage		= R.textureHitMessage;
		this.statusObject	= null;
	}
	
	/// <summary>
	/// Shows the game default status.
	/// </summary>
	public void showGameDefaultStatus()
	{
		// Layer 5 is Unity's built-in UI layer; every root made in this class uses it.
		this.gameTopStatus = new GameObject();
		this.gameTopStatus.name = "Game Top Status";
		this.gameTopStatus.layer = 5;
		
		// Adds a UsrGUIScript component and hands it to CounterGUI with the camera of the object
		// named GUI Camera, so such an object must exist in the scene; GameObject.Find returns
		// null otherwise and reading its camera would throw.
		CounterGUI.setGUICamera(this.gameObject.AddComponent<UsrGUIScript>(), GameObject.Find("GUI Camera").camera);
		
		// Mark planes are collected under gameTopStatus at the end, while each counter is
		// reparented right after it is created.
		GameObject restMark = this.setPlane(new Vector3(  60, 1096, 0), new Rect(  8,  9, 78,48), this.texBase, true);
		this.restCounter	= this._createCounterWhite(3, new Vector3(120, 1096, 0), 1);
		CounterGUI.getTransform(this.restCounter).parent = this.gameTopStatus.transform;
		
		// The unit label takes a different rect of the sheet when Util.isLangJp is true.
		Rect unitRect = Util.isLangJp() ? new Rect(100,  9, 46, 48) : new Rect(100, 0, 46, 9);
		GameObject yardMark = this.setPlane(new Vector3(160, 1096, 0), unitRect, this.texBase, true);
		// Four-place distance counter with its unit drawn 60 units to the right of the counter's
		// position.
		this.yardCounter	= this._createCounterWhiteWithUnit(320, new Vector3( 40,1046, 0), 4, new Vector3(60, 0, 0), new Vector2(84,48), new Rect(164,  9, 84,48));
		CounterGUI.getTransform(this.yardCounter).parent = this.gameTopStatus.transform;

		GameObject scoreMark = this.setPlane(new Vector3(380, 1096, 0), new Rect(262,  9,146,48), this.texBase, true);
		this.scoreCounter	= this._createCounterWhite(123456, new Vector3(470,1096, 0), 7);
		CounterGUI.getTransform(this.scoreCounter).parent = this.gameTopStatus.transform;
		
		this._addChildren(this.gameTopStatus, new GameObject[]{restMark, yardMark, scoreMark});
	}

	/// <summary>
	/// Sets the rest status.
	/// </summary>
	/// <param name="restBall">Rest ball.</param>
	public void setRestStatus(int restBall)
	{
		CounterGUI.count(this.restCounter, restBall);
	}

	/// <summary>
	/// Sets the distance status.
	/// </summary>
	/// <param name="distance">Distance.</param>
	public void setDistanceStatus(int distance)
	{
		CounterGUI.count(this.yardCounter, distance);
	}

	/// <summary>
	/// Sets the score status.
	/// </summary>
	/// <param name="score">Score.</param>
	public void setScoreStatus(int score)
	{
		CounterGUI.count(this.scoreCounter, score);
	}
	
	/// <summary>
	/// Shows the title.
	/// </summary>
	public void showTitle()
	{
		this.statusObject = new GameObject();
		this.statusObject.layer = 5;
		
		GameObject titleMarkMatatabi	= this.setPlane(new Vector3(320, 800, 0), 0, new Rect(1024,   0,1024,336), this.texBase, true);
		GameObject titleMarkGogogen		= this.setPlane(new Vector3(320, 140, 0), 0, new Rect(1070, 360, 976, 96), this.texBase, true);
		GameObject ob1003Karaoke		= this.setPlane(new Vector3(330,1056, 0), 0, new Rect(   0,1536,128,128), this.texBase, true);
		
		this.switchBgm					= this.setPlane(new Vector3(410,1056, 0), 0, new Rect( 128,1536,128,128), this.texBase, true);
		this.switchSe					= this.setPlane(new Vector3(500,1056, 0), 0, new Rect( 256,1536,128,128), this.texBase, true);
		this.switchVoice				= this.setPlane(new Vector3(590,1056, 0), 0, new Rect( 384,1536,128,128), this.texBase, true);
		
		// Chooses the on or off frame of each switch from the current SoundControl flags, so the
		// title shows the stored state.
		this._setVolumeSwitchTexture(this.switchBgm,   128, SoundControl.enabledBgm);
		this._setVolumeSwitchTexture(this.switchSe,    256, SoundControl.enabledSe);
		this._setVolumeSwitchTexture(this.switchVoice, 384, SoundControl.enabledVoice);
		
		this._addChildren(this.statusObject, new GameObject[]{titleMarkMatatabi, titleMarkGogogen, ob1003Karaoke, switchBgm, switchSe, switchVoice});
		titleMarkMatatabi.transform.localScale *= 0.6f;
		titleMarkGogogen.transform.localScale *= 0.65f;
		ob1003Karaoke.transform.localScale *= OB_KARAOKE_SCALE;
		this.switchBgm.transform.localScale *= OB_KARAOKE_SCALE;
		this.switchSe.transform.localScale  *= OB_KARAOKE_SCALE;
		this.switchVoice.transform.localScale *= OB_KARAOKE_SCALE;
		
		this._showTitleMenuBtns();
		
		// gameTopStatus is dereferenced here, so showGameDefaultStatus must already have run.
		this.gameTopStatus.SetActive(false);
	}
	
	/// <summary>
	/// Shows the title menu BTNS.
	/// </summary>
	private void _showTitleMenuBtns()
	{
		// Each button starts off-screen (at -120 or 1256) rotated -180, then _moveBtn slides it in
		// over 1 s with an elastic ease and turns it to -10 degrees.
		this.btnPlay	= this.setPlane(new Vector3(-120,-120, 0), -180, new Rect( 682,1706, 170,170), this.texBase, true);
		this._moveBtn(this.btnPlay, 0, new Vector2(120,260), -10, string.Empty);
		this.btnHowToPlay	= this.setPlane(new Vector3( 760,-120, 0), -180, new Rect( 852,1706, 170,170), this.texBase, true);
		this._moveBtn(this.btnHowToPlay, 0, new Vector2(520,260), -10, string.Empty);
		this.btnRanking	= this.setPlane(new Vector3(   0,1256, 0), -180, new Rect( 852,1876, 170,170), this.texBase, true);
		// Halved before the tween, which is why isTappedTitleRankingButton tests it with 45
		// instead of 85.
		this.btnRanking.transform.localScale *= 0.5f;
		this._moveBtn(this.btnRanking, 0, new Vector2(50,1056), -10, string.Empty);
	}
	
	/// <summary>
	/// Hides the title menu BTNS.
	/// </summary>
	private void _hideTitleMenuBtns()
	{
		// Each slide-out names its own callback, which destroys that one button and nulls its
		// field; until the callback runs the field is still set.
		this._closeBtn(this.btnPlay, 0, new Vector2(-120,-120), 0, "onCompleteHideTitlePlayBtn");
		this._closeBtn(this.btnHowToPlay, 0, new Vector2(760,-120), 0, "onCompleteHideTitleHowToPlayBtn");
		this._closeBtn(this.btnRanking, 0, new Vector2(0,1256), 0, "onCompleteHideTitleRankingBtn");
	}
	
	/// <summary>
	/// Ons the complete hide title play BTN.
	/// </summary>
	private void onCompleteHideTitlePlayBtn()
	{
		// Invoked by name through iTween's oncomplete on this GameObject, so the method name must
		// match the string in _hideTitleMenuBtns.
		GameObject.Destroy(this.btnPlay);
		this.btnPlay = null;
	}
	
	/// <summary>
	/// Ons the complete hide title how to play BTN.
	/// </summary>
	private void onCompleteHideTitleHowToPlayBtn()
	{
		GameObject.Destroy(this.btnHowToPlay);
		this.btnHowToPlay = null;
	}
	
	/// <summary>
	/// Ons the complete hide title ranking BTN.
	/// </summary>
	private void onCompleteHideTitleRankingBtn()
	{
		GameObject.Destroy(this.btnRanking);
		this.btnRanking = null;
	}
	
	/// <summary>
	/// Ises the tapped title play button.
	/// </summary>
	/// <returns><c>true</c>, if tapped title play button was ised, <c>false</c> otherwise.</returns>
	public bool isTappedTitlePlayButton(Vector2 pos)
	{
		// The null guard covers the time after the hide callback has destroyed the button.
		if (null == this.btnPlay) return false;
		// 85 is half of the button's 170-unit rect.
		return this.isTappedGUI(this.btnPlay, pos, 85);
	}
	
	/// <summary>
	/// Ises the tapped title how to play button.
	/// </summary>
	/// <returns><c>true</c>, if tapped title how to play button was ised, <c>false</c> otherwise.</returns>
	public bool isTappedTitleHowToPlayButton(Vector2 pos)
	{
		if (null == this.btnHowToPlay) return false;
		return this.isTappedGUI(this.btnHowToPlay, pos, 85);
	}
	
	/// <summary>
	/// Ises the tapped title ranking button.
	/// </summary>
	/// <returns><c>true</c>, if tapped title ranking button was ised, <c>false</c> otherwise.</returns>
	public bool isTappedTitleRankingButton(Vector2 pos)
	{
		if (null == this.btnRanking) return false;
		return this.isTappedGUI(this.btnRanking, pos, 45);
	}
	
	/// <summary>
	/// Ises the tapped volume buttons.
	/// </summary>
	/// <returns><c>true</c>, if tapped volume buttons was ised, <c>false</c> otherwise.</returns>
	/// <param name="pos">Position.</param>
	public bool isTappedVolumeButtons(Vector2 pos)
	{
		// Only the first switch hit is toggled: its flag is flipped, saved to PlayerPrefs as 1 or
		// 0 under its own key, and its frame redrawn.
		if (this.isTappedGUI(this.switchBgm, pos, 40)) {
			SoundControl.enabledBgm = !SoundControl.enabledBgm;
			PlayerPrefs.SetInt("enabledBgm", (SoundControl.enabledBgm)?1:0);
			this._setVolumeSwitchTexture(this.switchBgm, 128, SoundControl.enabledBgm);
			return true;
		} else if (this.isTappedGUI(this.switchSe, pos, 40)) {
			SoundControl.enabledSe = !SoundControl.enabledSe;
			PlayerPrefs.SetInt("enabledSe", (SoundControl.enabledSe)?1:0);
			this._setVolumeSwitchTexture(this.switchSe, 256, SoundControl.enabledSe);
			return true;
		} else if (this.isTappedGUI(this.switchVoice, pos, 40)) {
			SoundControl.enabledVoice = !SoundControl.enabledVoice;
			PlayerPrefs.SetInt("enabledVoice", (SoundControl.enabledVoice)?1:0);
			this._setVolumeSwitchTexture(this.switchVoice, 384, SoundControl.enabledVoice);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Sets the volume switch texture.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="texX">Tex x.</param>
	/// <param name="value">If set to <c>true</c> value.</param>
	private void _setVolumeSwitchTexture(GameObject target, float texX, bool value)
	{
		// Moves the material to one of two frames in the same column: the x offset is texX / 2048
		// and the y offset is 64 / 512 (0.125) when off or 96 / 512 (0.1875) when on. For the BGM
		// switch texX 128 gives x 0.0625.
		target.renderer.material.mainTextureOffset = (!value) ? new Vector2(texX / 2048.0f,         64 / 512.0f) : new Vector2(texX / 2048.0f,     96 / 512.0f);
	}
	
	/// <summary>
	/// Shows the how to play.
	/// </summary>
	public void showHowToPlay()
	{
		// The title buttons slide away and destroy themselves; closeHowToPlay later rebuilds them
		// from scratch with _showTitleMenuBtns.
		this._hideTitleMenuBtns();
		this.howToPlayBoard = this.setPlane(new Vector3(320,680, 10), 0, new Rect( 512, 930, 512, 606), this.texBase, true);
		// The full scale is kept before halving, so the elastic tween grows the board back to
		// exactly its setPlane size over 0.6 s.
		Vector3 scale = this.howToPlayBoard.transform.localScale;
		this.howToPlayBoard.transform.localScale *= 0.5f;
		iTween.ScaleTo(this.howToPlayBoard, iTween.Hash("scale", scale, "time", 0.6f ,"easetype", iTween.EaseType.easeOutElastic));
	}
	
	/// <summary>
	/// Closes the how to play.
	/// </summary>
	public void closeHowToPlay()
	{
		GameObject.Destroy(this.howToPlayBoard);
		this.howToPlayBoard = null;
		
		this._showTitleMenuBtns();
	}
	
	/// <summary>
	/// Closes the title.
	/// </summary>
	public void closeTitle()
	{
		// The buttons are destroyed by their callbacks after sliding out, while the title planes
		// and switches go at once with statusObject.
		this._hideTitleMenuBtns();

		GameObject.Destroy(this.statusObject);
		this.statusObject = null;
		
		// Brings back the top bar that showTitle hid.
		this.gameTopStatus.SetActive(true);
	}
	
	/// <summary>
	/// Whether the how to play board is shown.
	/// </summary>
	/// <returns><c>true</c>, if the how to play board is shown, <c>false</c> otherwise.</returns>
	public bool isShowHowToPlay()
	{
		return null != this.howToPlayBoard;
	}
	
	//--------------------------
	// shot
	//--------------------------
	/// <summary>
	/// Shows the shot button.
	/// </summary>
	public void showShotBtn()
	{
		// Returns early while btnShot is set, including during its slide-out, since the field
		// clears only in onCompleteHideShotBtn.
		if (null != this.btnShot) return;
		this.btnShot	= this.setPlane(new Vector3(-120,-120, 0), -180, new Rect( 512,1536, 170,170), this.texBase, true);
		this._moveBtn(this.btnShot, 0, new Vector2(120,210), -10, string.Empty);
	}
	
	/// <summary>
	/// Ises the tapped shot button.
	/// </summary>
	/// <returns><c>true</c>, if tapped shot button was ised, <c>false</c> otherwise.</returns>
	public bool isTappedShotButton(Vector2 pos)
	{
		return this.isTappedGUI(this.btnShot, pos, 85);
	}
	
	/// <summary>
	/// Taps the action shot button.
	/// </summary>
	public void tapActionShotBtn()
	{
		this.buttonTapAction(this.btnShot);
	}

	/// <summary>
	/// Hides the shot button.
	/// </summary>
	public void hideShotBtn()
	{
		this._closeBtn(this.btnShot, 0, new Vector2(-120,-120), 0, "onCompleteHideShotBtn");
	}
	
	/// <summary>
	/// Ons the complete hide shot button.
	/// </summary>
	private void onCompleteHideShotBtn()
	{
		GameObject.Destroy(this.btnShot);
		this.btnShot = null;
	}
	
	//--------------------------
	// hit
	//--------------------------
	/// <summary>
	/// Shows the hit.
	/// </summary>
	/// <param name="hitCount">Hit count.</param>
	public void showHit(int hitoIndex, int hitCount, int bonusScore)
	{
		// The hit panel gets a new statusObject; hideHit destroys it together with the hit
		// counters.
		this.statusObject = new GameObject();
		this.statusObject.layer = 5;
		
		GameObject messageBoard = this.setPlane(new Vector3(320, 568, 0), new Rect(1036,520,828,678), this.texBase, true);
		Vector3 scale = messageBoard.transform.localScale;
		// Stretches the 828 by 678 board to the screen resolution with float division: on a 640 by
		// 1136 screen x is multiplied by about 0.773 and y by about 1.676.
		scale.x *= Screen.currentResolution.width / 828.0f;
		scale.y *= Screen.currentResolution.height / 678.0f;
		messageBoard.transform.localScale = scale;
		
		Vector3 scoreBoardPos			= new Vector3(-160, 200, 0);
		// A hit count of 0 or 1 uses one board rect and any higher count the other.
		Rect scoreBoardRect				= (hitCount <= 1) ? new Rect(1024,1420, 846, 100) :  new Rect(1024,1313, 846, 100);
		// Three message slots per hitoIndex: counts 1 and 2 take slots 0 and 1, and 3 or more
		// share slot 2. For hitoIndex 2 a count of 1 gives 6 and a count of 5 gives 8.
		int messageTexIndex				= (hitCount < 3) ? hitoIndex * 3 + (hitCount - 1) : hitoIndex * 3 + 2;
		
		GameObject scoreBoard			= this.setPlane(scoreBoardPos, scoreBoardRect, this.texBase, true);
		GameObject hitoName				= this.setPlane(new Vector3(120, 836, 0), this._getHitoNameTextureRect(hitoIndex), this.texBase, true);
		GameObject message				= this.setPlane(new Vector3(320, 736, 1), this._getMessageTextureRect(messageTexIndex), this.texMessage, true);
		scoreBoard.transform.localScale *= OB_KARAOKE_SCALE;
		message.transform.localScale *= 0.6f;

		// Counters are placed at offsets from the board's start position, one unit further in z,
		// and parented to scoreBoard so they ride its slide.
		this.hitScoreCounter	= this._createCounterBlack(bonusScore, scoreBoardPos + new Vector3( 70, 0, 1), 5);
		CounterGUI.getTransform(this.hitScoreCounter).parent = scoreBoard.transform;
		if (hitCount > 1) {
			this.hitComboCounter = this._createCounterBlack(hitCount, scoreBoardPos + new Vector3(-235, 0, 1), 1);
			CounterGUI.getTransform(this.hitComboCounter).parent = scoreBoard.transform;
		}
		
		scale = message.transform.localScale;
		// Doubles the message's already reduced scale with an elastic pop over 0.6 s.
		iTween.ScaleTo(message, iTween.Hash("scale", scale * 2.0f, "time", 0.6f ,"easetype", iTween.EaseType.easeOutElastic));
		
		float messagePosX = this.getPlanePos(new Vector3(320, 0, 0)).x;
		// The board starts at layout x -160 and slides to the plane x of layout 320 in 0.3 s; only
		// x is tweened.
		iTween.MoveTo(scoreBoard, iTween.Hash("x", messagePosX, "time", 0.3f, "easetype", iTween.EaseType.easeOutSine));
		
		this._addChildren(this.statusObject, new GameObject[]{messageBoard, scoreBoard, hitoName, message});
	}
	
	/// <summary>
	/// Hides the hit.
	/// </summary>
	public void hideHit()
	{
		// Counters go through CounterGUI.destroy before their parent board is destroyed with
		// statusObject.
		CounterGUI.destroy(new CounterData[]{this.hitScoreCounter, this.hitComboCounter});
		this.hitScoreCounter	= null;
		this.hitComboCounter	= null;
		
		GameObject.Destroy(this.statusObject);
		this.statusObject = null;
	}

	/// <summary>
	/// Shows the cup in.
	/// </summary>
	public void showCupIn(bool isHoleInOne, int bonusScore)
	{
		this.statusObject = new GameObject();
		this.statusObject.layer = 5;
		
		// The hole-in-one message uses a 512-unit-wide rect, the normal cup-in a 312-unit one.
		Rect bg					= (!isHoleInOne) ? new Rect( 512, 8, 312, 76) : new Rect( 512, 172, 512, 76);
		GameObject messageBoard	= this.setPlane(new Vector3(320,780,0), bg, this.texBase, true);
		this.messageBonusCounter = this._createCounterWhiteWithUnit(bonusScore, new Vector3(260, 740, 0), 6, new Vector3(48, 0, 0), new Vector2(64.4f,46.2f), new Rect( 213, 62,92,66));
		// Only the board is tweened, from y 780 to 800; the bonus counter stays where it was
		// created.
		this._moveBtn(messageBoard, 0, new Vector2(320,800), 0, string.Empty);
		
		this._addChildren(this.statusObject, new GameObject[]{messageBoard});
		// Parenting to statusObject lets the later Destroy of the root take the counter's objects
		// along.
		CounterGUI.getTransform(this.messageBonusCounter).parent = this.statusObject.transform;
	}
	
	/// <summary>
	/// Shows the Out bounds.
	/// </summary>
	/// <param name="bonusScore">Bonus score.</param>
	public void showOB(int bonusScore)
	{
		// Same layout and counter as showCupIn, with one fixed board rect.
		this.statusObject = new GameObject();
		this.statusObject.layer = 5;
		
		GameObject messageBoard	= this.setPlane(new Vector3(320,780,0), new Rect( 846, 8, 178, 76), this.texBase, true);
		this.messageBonusCounter = this._createCounterWhiteWithUnit(bonusScore, new Vector3(260, 740, 0), 6, new Vector3(48, 0, 0), new Vector2(64.4f,46.2f), new Rect( 213, 62,92,66));
		this._moveBtn(messageBoard, 0, new Vector2(320,800), 0, string.Empty);
		
		this._addChildren(this.statusObject, new GameObject[]{messageBoard});
		CounterGUI.getTransform(this.messageBonusCounter).parent = this.statusObject.transform;
	}

	/// <summary>
	/// Shows the next button.
	/// </summary>
	public void showNextBtn(int distanceScore, int hitCount, int bonusScore, bool showResultFlg, int niceShotBonus)
	{
		// Saved for onCompleteShowReportScore, which runs later from tween callbacks.
		this._distanceScore	= distanceScore;
		this._hitCount		= hitCount;
		this._bonusScore	= bonusScore;
		
		// showResultFlg only changes which rect the next button shows.
		Rect showType		= (!showResultFlg) ? new Rect( 682,1536, 170,170) : new Rect( 512,1706, 170,170);
		this.btnNext		= this.setPlane(new Vector3(-120,-120, 0), 180, showType, this.texBase, true);
		this._moveBtn(this.btnNext, 0, new Vector2(120,210), -10, string.Empty);
		
		// Reuses a panel left open by showCupIn or showOB, so the report joins it and all of it
		// goes when isTappedNextButton destroys statusObject.
		if (null == this.statusObject) {
			this.statusObject = new GameObject();
			this.statusObject.layer = 5;
		}
		
		// Captions start off-screen at x -200; the three Dot planes share one rect and are placed
		// directly, 28 units above each caption row.
		GameObject reportDistanceCaption	= this.setPlane(new Vector3(-200, REPORT_BTN_Y_0, 0), new Rect(   6, 68,194,60), this.texBase, true);
		GameObject reportHitCaption			= this.setPlane(new Vector3(-200, REPORT_BTN_Y_1, 0), new Rect(   6,132,242,60), this.texBase, true);
		GameObject reportBonusCaption		= this.setPlane(new Vector3(-200, REPORT_BTN_Y_2, 0), new Rect(   6,196,246,60), this.texBase, true);
		GameObject reportDistanceDot		= this.setPlane(new Vector3( 260, 482, 0), new Rect( 512,484,512,28), this.texBase, true);
		GameObject reportHitDot				= this.setPlane(new Vector3( 260, 402, 0), new Rect( 512,484,512,28), this.texBase, true);
		GameObject reportBonusDot			= this.setPlane(new Vector3( 260, 322, 0), new Rect( 512,484,512,28), this.texBase, true);
		
		// A positive niceShotBonus adds a message board and bonus counter in the same way as
		// showCupIn.
		if (niceShotBonus > 0) {
			GameObject messageBoard				= this.setPlane(new Vector3(320,780,0), new Rect( 596, 90, 428, 76), this.texBase, true);
			this.messageBonusCounter			= this._createCounterWhiteWithUnit(niceShotBonus, new Vector3(260, 740, 0), 6, new Vector3(48, 0, 0), new Vector2(64.4f,46.2f), new Rect( 213, 62,92,66));
			this._moveBtn(messageBoard, 0, new Vector2(320,800), 0, string.Empty);
			
			this._addChildren(this.statusObject, new GameObject[]{messageBoard});
			CounterGUI.getTransform(this.messageBonusCounter).parent = this.statusObject.transform;
		}
		
		this._addChildren(this.statusObject, new GameObject[]{reportDistanceCaption, reportHitCaption, reportBonusCaption, reportDistanceDot, reportHitDot, reportBonusDot});
		
		// The reveal is staged: each caption move lasts 0.6 s and starts 0.8 s after the previous
		// one, so each onComplete has advanced statusFlg before the next onStart reads it. The
		// voices therefore play 1, 2, 3 and the distance, hit and bonus counters appear in that
		// order.
		this.statusFlg		= 0;
		this._moveBtn(reportDistanceCaption,  0.0f, new Vector2(140, REPORT_BTN_Y_0), 0, 0.6f, "onCompleteShowReportScore", "onStartShowReportScore");
		this._moveBtn(reportHitCaption, 	  0.8f, new Vector2(140, REPORT_BTN_Y_1), 0, 0.6f, "onCompleteShowReportScore", "onStartShowReportScore");
		this._moveBtn(reportBonusCaption, 	  1.6f, new Vector2(140, REPORT_BTN_Y_2), 0, 0.6f, "onCompleteShowReportScore", "onStartShowReportScore");
	}
	
	/// <summary>
	/// Ons the start show report score.
	/// </summary>
	private void onStartShowReportScore()
	{
		// statusFlg 0, 1 and 2 map to the three voices; any other value plays nothing.
		if (0 == this.statusFlg) {
			SoundControl.Voice(SoundControl.SE_HAI_1);
		} else if (1 == this.statusFlg) {
			SoundControl.Voice(SoundControl.SE_HAI_2);
		} else if (2 == this.statusFlg) {
			SoundControl.Voice(SoundControl.SE_HAI_3);
		}
	}

	/// <summary>
	/// Ons the complete show report score.
	/// </summary>
	private void onCompleteShowReportScore()
	{
		// Runs once per caption, so the flag walks 0, 1, 2, 3; which counter appears depends on
		// the flag, not on which caption finished. A call at 3 does nothing.
		if (0 == this.statusFlg) {
			this.statusFlg = 1;
			// Distance uses keta 5 with a unit, hits keta 1 and bonus keta 5, each on its
			// caption's row.
			this.reportDistanceCounter = this._createCounterWhiteWithUnit(this._distanceScore, new Vector3(260, REPORT_BTN_Y_0, 0), 5, new Vector3(48, 0, 0), new Vector2(64.4f,46.2f), new Rect( 213, 62,92,66));
			CounterGUI.getTransform(this.reportDistanceCounter).parent = this.statusObject.transform;
		} else if (1 == this.statusFlg) {
			this.statusFlg = 2;
			this.reportHitCounter = this._createCounterWhite(this._hitCount, new Vector3(274, REPORT_BTN_Y_1, 0), 1);
			CounterGUI.getTransform(this.reportHitCounter).parent = this.statusObject.transform;
		} else if (2 == this.statusFlg) {
			this.statusFlg = 3;
			this.reportAddScoreCounter = this._createCounterWhite(this._bonusScore, new Vector3(288, REPORT_BTN_Y_2, 0), 5);
			CounterGUI.getTransform(this.reportAddScoreCounter).parent = this.statusObject.transform;
		}
	}

	/// <summary>
	/// Ises the tapped next button.
	/// </summary>
	/// <returns><c>true</c>, if tapped next button was ised, <c>false</c> otherwise.</returns>
	public bool isTappedNextButton(Vector2 pos)
	{
		// Returns false while no next button is shown or the tap misses it. Only a tap on the button
		// tears down the report counters and statusObject.
		if (null == this.btnNext || !this.isTappedGUI(this.btnNext, pos, 85)) return false;
		// messageBonusCounter is released here as well, covering a nice-shot, cup-in or
		// out-of-bounds counter attached to this panel.
		CounterGUI.destroy(new CounterData[]{this.reportDistanceCounter, this.reportHitCounter, this.reportAddScoreCounter, this.messageBonusCounter});
		this.reportDistanceCounter	= null;
		this.reportHitCounter		= null;
		this.reportAddScoreCounter	= null;
		this.messageBonusCounter	= null;
		
		// Removes captions, Dot planes and any message board in one call; btnNext is not under
		// statusObject and leaves through hideNextBtn.
		GameObject.Destroy(this.statusObject);
		this.statusObject = null;
		
		return true;
	}
	
	/// <summary>
	/// Taps the action next button.
	/// </summary>
	public void tapActionNextBtn()
	{
		this.buttonTapAction(this.btnNext);
	}
	
	/// <summary>
	/// Hides the next button.
	/// </summary>
	public void hideNextBtn()
	{
		this._closeBtn(this.btnNext, 0, new Vector2(-120,-120), 0, "onCompleteHideNextBtn");
	}
	
	/// <summary>
	/// Ons the complete hide next button.
	/// </summary>
	private void onCompleteHideNextBtn()
	{
		GameObject.Destroy(this.btnNext);
		this.btnNext = null;
	}
	
	/// <summary>
	/// Shows the result buttons.
	/// </summary>
	public void showResultBtns(int distanceScore, int hitCount, int totalScore)
	{
		// _bonusScore takes the total here; onCompleteShowResultScore both shows it and ranks it.
		this._distanceScore	= distanceScore;
		this._hitCount		= hitCount;
		this._bonusScore	= totalScore;

		// Four buttons start off-screen and slide in 0.1 s apart from 0.6 s on.
		this.btnRetry		= this.setPlane(new Vector3(-120,-120, 0), -180, new Rect( 852,1536, 170,170), this.texBase, true);
		this.btnTweet		= this.setPlane(new Vector3(-120,1256, 0), -180, new Rect( 682,1876, 170,170), this.texBase, true);
		this.btnRanking		= this.setPlane(new Vector3( 320,1256, 0), -180, new Rect( 852,1876, 170,170), this.texBase, true);
		this.btnMoreApps	= this.setPlane(new Vector3( 760,1256, 0), -180, new Rect( 512,1876, 170,170), this.texBase, true);

		this._moveBtn(this.btnRetry, 		0.6f, new Vector2(120,210),  -10, string.Empty);
		this._moveBtn(this.btnTweet,		0.7f, new Vector2(120,1056), -10, string.Empty);
		this._moveBtn(this.btnRanking,		0.8f, new Vector2(320,1056), -10, string.Empty);
		this._moveBtn(this.btnMoreApps,		0.9f, new Vector2(520,1056), -10, string.Empty);
		
		// The top bar stays hidden until onCompleteHideResultBtn.
		this.gameTopStatus.SetActive(false);
		
		if (null == this.statusObject) {
			this.statusObject = new GameObject();
			this.statusObject.layer = 5;
		}
		
		GameObject reportDistanceCaption	= this.setPlane(new Vector3(-200, 620, 0), new Rect(   6,260,246,60), this.texBase, true);
		GameObject reportHitCaption			= this.setPlane(new Vector3(-200, 540, 0), new Rect(   6,324,246,60), this.texBase, true);
		GameObject reportBonusCaption		= this.setPlane(new Vector3(-200, 460, 0), new Rect(   6,388,246,60), this.texBase, true);
		GameObject reportRankingCaption		= this.setPlane(new Vector3(-200, 380, 0), new Rect(   6,452,246,60), this.texBase, true);
		GameObject reportDistanceDot		= this.setPlane(new Vector3( 260, 592, 0), new Rect( 512,484,512,28), this.texBase, true);
		GameObject reportHitDot				= this.setPlane(new Vector3( 260, 512, 0), new Rect( 512,484,512,28), this.texBase, true);
		GameObject reportBonusDot			= this.setPlane(new Vector3( 260, 432, 0), new Rect( 512,484,512,28), this.texBase, true);
		GameObject reportRankingDot			= this.setPlane(new Vector3( 260, 352, 0), new Rect( 512,484,512,28), this.texBase, true);
		this._addChildren(this.statusObject, new GameObject[]{reportDistanceCaption, reportHitCaption, reportBonusCaption, reportRankingCaption, reportDistanceDot, reportHitDot, reportBonusDot, reportRankingDot});
		
		// Captions start 0.2 s apart with 1 s moves, so they overlap, but all share one duration
		// and therefore complete in start order; the flag decides the row of each counter.
		this.statusFlg = 0;
		this._moveBtn(reportDistanceCaption,  0.0f, new Vector2(140,  620), 0, "onCompleteShowResultScore");
		this._moveBtn(reportHitCaption,       0.2f, new Vector2(140,  540), 0, "onCompleteShowResultScore");
		this._moveBtn(reportBonusCaption,     0.4f, new Vector2(140,  460), 0, "onCompleteShowResultScore");
		this._moveBtn(reportRankingCaption,   0.6f, new Vector2(140,  380), 0, "onCompleteShowResultScore");
	}
	
	/// <summary>
	/// Ons the complete show result score.
	/// </summary>
	private void onCompleteShowResultScore()
	{
		// Four completions walk statusFlg from 0 to 4: distance, hits, total with keta 7, then the
		// rank plate.
		if (0 == this.statusFlg) {
			this.statusFlg = 1;
			this.reportDistanceCounter = this._createCounterWhiteWithUnit(this._distanceScore, new Vector3(280, 620, 0), 5, new Vector3(48, 0, 0), new Vector2(64.4f,46.2f), new Rect( 213, 62,92,66));
			CounterGUI.getTransform(this.reportDistanceCounter).parent = this.statusObject.transform;
		} else if (1 == this.statusFlg) {
			this.statusFlg = 2;
			this.reportHitCounter = this._createCounterWhite(this._hitCount, new Vector3(280, 540, 0), 1);
			CounterGUI.getTransform(this.reportHitCounter).parent = this.statusObject.transform;
		} else if (2 == this.statusFlg) {
			this.statusFlg = 3;
			this.reportAddScoreCounter = this._createCounterWhite(this._bonusScore, new Vector3(280, 460, 0), 7);
			CounterGUI.getTransform(this.reportAddScoreCounter).parent = this.statusObject.transform;
		} else if (3 == this.statusFlg) {
			this.statusFlg = 4;
			// Stays 11 only when _bonusScore is below every threshold; as the last threshold is 0,
			// that needs a negative total.
			int rankingIndex	= 11;
			int[] scoreRanks	= {100000, 80000,
							  	    70000, 60000, 
							  	    50000, 40000,
							  	    30000, 20000,
							  	    10000, 5000,
							  	           0
							  	  };
			// Thresholds descend, so the first one met is the best rank: 65000 stops at index 3
			// (60000) and 7000 at index 9 (5000).
			for (int i = 0; i < scoreRanks.Length; i++) {
				if (this._bonusScore >= scoreRanks[i]) {
					rankingIndex = i;
					break;
				}	
			}

			// Plates sit in columns of seven: index 3 gives column 0, row 3 and rect origin (4,
			// 732); index 9 gives column 1, row 2 and (516, 660).
			int texX			= rankingIndex / 7;
			int texY			= rankingIndex % 7;

			GameObject ranking	= this.setPlane(new Vector3(380, 380, 0), new Rect((4 + 512 * texX),516 + 72 * texY, 338,  64), this.texBase, true);
			// Parented under statusObject so it goes with the panel in onCompleteHideResultBtn.
			ranking.transform.parent = this.statusObject.transform;
		}
	}

	/// <summary>
	/// Ises the tapped result btns.
	/// </summary>
	/// <returns><c>true</c>, if tapped result button code was ised, <c>false</c> otherwise.</returns>
	/// <param name="pos">Position.</param>
	public int isTappedResultBtns(Vector2 pos)
	{
		// btnRetry stands for the whole set: when it is null no result buttons exist. Codes are 0
		// retry, 1 tweet, 2 ranking, 3 more apps and -1 for no hit, the same codes
		// tapActionResultBtns takes.
		if (null == this.btnRetry) return -1;
		
		if (this.isTappedGUI(this.btnRetry, pos, 85)) {
			return 0;
		} else if (this.isTappedGUI(this.btnTweet, pos, 85)) {
			return 1;
		} else if (this.isTappedGUI(this.btnRanking, pos, 85)) {
			return 2;
		} else if (this.isTappedGUI(this.btnMoreApps, pos, 85)) {
			return 3;
		}

		return -1;
	}
	
	/// <summary>
	/// Taps the action result btns.
	/// </summary>
	/// <param name="code">Code.</param>
	public void tapActionResultBtns(int code)
	{
		// Codes outside 0 to 3, including -1, do nothing.
		if (0 == code) {
			this.buttonTapAction(this.btnRetry);
		} else if (1 == code) {
			this.buttonTapAction(this.btnTweet);
		} else if (2 == code) {
			this.buttonTapAction(this.btnRanking);
		} else if (3 == code) {
			this.buttonTapAction(this.btnMoreApps);
		}
	}

	/// <summary>
	/// Hides the result buttons.
	/// </summary>
	public void hideResultBtns()
	{
		// Buttons leave 0.1 s apart with equal 0.4 s moves, so btnMoreApps finishes last; only it
		// carries the callback that tears down the whole result screen.
		this._closeBtn(this.btnRetry, 0.0f, new Vector2(-120, -120), 0, string.Empty);
		this._closeBtn(this.btnTweet, 0.1f, new Vector2(-120, 1256), 0, string.Empty);
		this._closeBtn(this.btnRanking, 0.2f, new Vector2(320, 1256), 0, string.Empty);
		this._closeBtn(this.btnMoreApps, 0.3f, new Vector2(760, 1256), 0, "onCompleteHideResultBtn");
	}
	
	/// <summary>
	/// Ons the complete hide result button.
	/// </summary>
	private void onCompleteHideResultBtn()
	{
		// Counters are released through CounterGUI before their parent statusObject is destroyed;
		// the four buttons are not under statusObject and are destroyed one by one.
		CounterGUI.destroy(new CounterData[]{this.reportDistanceCounter, this.reportHitCounter, this.reportAddScoreCounter});
		this.reportDistanceCounter = null;
		this.reportHitCounter = null;
		this.reportAddScoreCounter = null;
		
		GameObject.Destroy(this.btnRetry);
		GameObject.Destroy(this.btnTweet);
		GameObject.Destroy(this.btnRanking);
		GameObject.Destroy(this.btnMoreApps);
		this.btnRetry		= null;
		this.btnTweet		= null;
		this.btnRanking		= null;
		this.btnMoreApps	= null;
		GameObject.Destroy(this.statusObject);
		this.statusObject	= null;

		// Restores the top bar hidden by showResultBtns.
		this.gameTopStatus.SetActive(true);
	}
	
	/// <summary>
	/// Shows the ob song.
	/// </summary>
	public void singOBSong()
	{
		// Ignored while a strip is already shown; stopOBSong clears the fields.
		if (null != this.songBase) return;
		
		this.songBase  = this.setPlane(new Vector3(320,200,6), new Rect( 272,275,752,88), this.texBase, true);
		this.songBlue  = this.setPlane(new Vector3(320,200,7), new Rect( 272,384,752,88), this.texBase, true);
		this.songBase.transform.localScale *= 0.8f;
		this.songBlue.transform.localScale *= 0.8f;
		
		// Applies the empty state at once, before the tween's first update.
		this.onUpdateSingSong(0);
		// Tweens a value from 0 to 1 linearly over 5 s and calls onUpdateSingSong by name on this
		// GameObject with each value; the tween lives on songBlue, where stopOBSong stops it.
		iTween.ValueTo(this.songBlue, iTween.Hash("from", 0f, "to", 1f, 
			"time", 5f, 
			"onupdate", "onUpdateSingSong",
			"onupdatetarget", this.gameObject, 
			"easetype", iTween.EaseType.linear));
	}

	/// <summary>
	/// Ons the update sing song.
	/// </summary>
	/// <param name="per">Per.</param>
	private void onUpdateSingSong(float per)
	{
		// Shows the leftmost per share of the 752-wide strip: at per 0.5 the x texture scale is
		// 376 / 2048.
		this.songBlue.renderer.material.mainTextureScale = new Vector2(752 * per / 2048, 88 / 2048.0f);
		// The fill's width is per times the base bar's x scale.
		Util.setLocalScaleX(this.songBlue, this.songBase.transform.localScale.x * per);
		// 300.8 is half of 752 times the 0.8 scale; the centre goes from layout x 19.2 at per 0 to
		// 320 at per 1, and is 169.6 at per 0.5.
		Util.setPositionX(this.songBlue, this.getPlanePos(new Vector3(320 - (1 - per) * 376 * 0.8f, 200, 7)).x);
	}
	
	/// <summary>
	/// Stops the ob song.
	/// </summary>
	public void stopOBSong()
	{
		// Does nothing when no strip is shown; the tween is stopped first so its onupdate calls
		// end before the planes are destroyed.
		if (null == this.songBlue) return	;
		
		iTween.Stop(this.songBlue);
		GameObject.Destroy(this.songBase);
		this.songBase	= null;
		GameObject.Destroy(this.songBlue);
		this.songBlue	= null;
	}

	//------------------------------
	// common
	//------------------------------
	/// <summary>
	/// Moves the button.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="pos">Position.</param>
	/// <param name="angle">Angle.</param>
	/// <param name="oncomplete">Oncomplete.</param>
	private void _moveBtn(GameObject target, float delay, Vector2 pos, float angle, string oncomplete)
	{
		// Converts layout coordinates to plane space with getPlanePos and tweens only x and y, so
		// the z given by setPlane is kept.
		Vector3 vecTo	= this.getPlanePos(new Vector3(pos.x, pos.y, 0));
		// An empty oncomplete sends no callback; otherwise iTween calls the named method on this
		// GameObject when the move ends, so the string must match a method name here.
		if (oncomplete == string.Empty) {
			iTween.MoveTo(target, iTween.Hash("x", vecTo.x, "y", vecTo.y, "time", 1f, "delay", delay, "easetype", iTween.EaseType.easeOutElastic));
		} else {
			iTween.MoveTo(target, iTween.Hash("x", vecTo.x, "y", vecTo.y, "time", 1f, "delay", delay, "easetype", iTween.EaseType.easeOutElastic, "oncomplete", oncomplete, "oncompletetarget", this.gameObject));
		}
		// The rotation runs 1.4 s against the 1 s move, so the elastic turn settles after the
		// button stops; the callback belongs to the move, not the rotation.
		iTween.RotateTo(target, iTween.Hash("rotation", new Vector3(0, 0, angle), "time", 1.4f, "delay", delay, "easetype", iTween.EaseType.easeOutElastic));
	}
	
	/// <summary>
	/// Moves the button.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="pos">Position.</param>
	/// <param name="angle">Angle.</param>
	/// <param name="time">Time.</param>
	/// <param name="oncomplete">Oncomplete.</param>
	/// <param name="onstart">Onstart.</param>
	private void _moveBtn(GameObject target, float delay, Vector2 pos, float angle, float time, string oncomplete, string onstart)
	{
		// Variant with its own duration and an onstart callback, used by the report captions; the
		// rotation lasts time + 0.4 s, 1.0 s for their 0.6 s moves.
		Vector3 vecTo	= this.getPlanePos(new Vector3(pos.x, pos.y, 0));
		iTween.MoveTo(target, iTween.Hash("x", vecTo.x, "y", vecTo.y, "time", time, "delay", delay, "easetype", iTween.EaseType.easeOutElastic, 
			"oncomplete", oncomplete, 
			"oncompletetarget", this.gameObject,
			"onstart", onstart, 
			"onstarttarget", this.gameObject));
		iTween.RotateTo(target, iTween.Hash("rotation", new Vector3(0, 0, angle), "time", time + 0.4f, "delay", delay, "easetype", iTween.EaseType.easeOutElastic));
	}
	
	/// <summary>
	/// Closes the button.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="pos">Position.</param>
	/// <param name="angle">Angle.</param>
	/// <param name="oncomplete">Oncomplete.</param>
	private void _closeBtn(GameObject target, float delay, Vector2 pos, float angle, string oncomplete)
	{
		// Slide-out counterpart: a 0.4 s move and 0.3 s rotation with easeInBack; callers put the
		// button's destruction in the move's oncomplete.
		Vector3 vecTo	= this.getPlanePos(new Vector3(pos.x, pos.y, 0));
		if (oncomplete == string.Empty) {
			iTween.MoveTo(target, iTween.Hash("x", vecTo.x, "y", vecTo.y, "time", 0.4f, "delay", delay, "easetype", iTween.EaseType.easeInBack));
		} else {
			iTween.MoveTo(target, iTween.Hash("x", vecTo.x, "y", vecTo.y, "time", 0.4f, "delay", delay, "easetype", iTween.EaseType.easeInBack, "oncomplete", oncomplete, "oncompletetarget", this.gameObject));
		}
		iTween.RotateTo(target, iTween.Hash("rotation", new Vector3(0, 0, angle), "time", 0.3f, "delay", delay, "easetype", iTween.EaseType.easeInBack));
	}
	
	/// <summary>
	/// Reparents each child under target; an empty array does nothing.
	/// </summary>
	private void _addChildren(GameObject target, params GameObject[] children)
	{
		int max = children.Length;
		for (int i = 0; i < max; i++) {
			children[i].transform.parent = target.transform;
		}
	}
	
	/// <summary>
	/// Default white counter: 36 by 46 digits spaced 28 apart, filled with count at once.
	/// </summary>
	private CounterData _createCounterWhite(int count, Vector3 pos, int keta)
	{
		return this._createCounterWhite(count, pos, keta, new Vector2(36,46), 28.0f);
	}
	
	/// <summary>
	/// Every white counter uses the same texture rect and final argument to CounterGUI.create; only
	/// position, size, keta and spacing differ.
	/// </summary>
	private CounterData _createCounterWhite(int count, Vector3 pos, int keta, Vector2 size, float interval)
	{
		CounterData data = CounterGUI.create(pos, size, keta, interval, new Rect( 321,66,184,174), 4);
		CounterGUI.count(data, count);
		return data;
	}
	
	/// <summary>
	/// Builds a plain white counter, attaches the unit at pos + unitAddPos, then counts again after
	/// setFootUnit.
	/// </summary>
	private CounterData _createCounterWhiteWithUnit(int count, Vector3 pos, int keta, Vector3 unitAddPos, Vector2 unitSize, Rect unitTextureRect)
	{
		CounterData data = this._createCounterWhite(count, pos, keta);
		
		CounterGUI.setFootUnit(data, pos + unitAddPos, unitSize, unitTextureRect);
		CounterGUI.count(data, count);
		
		return data;
	}
	
	/// <summary>
	/// Smaller 29.6 by 31.2 digits from another rect, used only on the hit score board.
	/// </summary>
	private CounterData _createCounterBlack(int count, Vector3 pos, int keta)
	{
		CounterData data = CounterGUI.create(pos, new Vector2(29.6f,31.2f), keta, 28.0f, new Rect( 1029,1217,740,78), 10);
		CounterGUI.count(data, count);
		return data;
	}
	
	/// <summary>
	/// Reads triples (column, row, rows tall): x is 512 times column, y is 72 times row, width 512
	/// and height 72 times rows tall. Index 1 reads 0, 1, 2 and gives Rect(0, 72, 512, 144). The
	/// table holds 69 triples, three slots for each of 23 hitoIndex values.
	/// </summary>
	private Rect _getMessageTextureRect(int index)
	{
		int[] texIndexs = {0,0,1, 0,1,2, 0,3,2,
						   0,5,2, 0,7,2, 0,9,1,
						   0,10,2, 0,12,1, 0,13,1,
						   0,14,2, 0,16,1, 0,17,1,
						   0,18,1, 0,19,2, 0,21,1,
						   0,22,1, 0,23,2, 0,25,2,
						   1,0,2, 1,2,2, 1,4,2,
						   1,6,1, 1,7,1, 1,8,1,
						   1,9,2, 1,11,2, 1,13,2,
						   1,15,2, 1,17,2, 1,19,2,
						   1,21,2, 1,23,2, 1,25,2,
						   2,0,2, 2,2,1, 2,3,1,
						   2,4,1, 2,5,2, 2,7,2,
						   2,9,2, 2,11,2, 2,13,2,
						   2,15,2, 2,17,2, 2,19,2,
						   2,21,1, 2,22,1, 2,23,1,
						   2,24,1, 2,25,1, 3,0,2,
						   3,2,2, 3,4,1, 3,5,2,
						   3,7,1, 3,8,2, 3,10,2,
						   3,12,1, 3,13,2, 3,15,2,
						   3,17,2, 3,19,1, 3,20,2,
						   3,22,2, 3,24,2, 3,26,2,
						   0,27,1, 1,27,1, 2,26,2};
		
		return new Rect(512 * texIndexs[index * 3], 72 * texIndexs[index * 3 + 1], 512, 72 * texIndexs[index * 3 + 2]);
	}
	
	/// <summary>
	/// Reads pairs (column, row) into 170.6-unit square cells offset by (1024, 682.8): index 0
	/// reads 0, 5 and gives x 1024, y 1535.8. The table holds 23 pairs, one per hitoIndex accepted
	/// by _getMessageTextureRect.
	/// </summary>
	private Rect _getHitoNameTextureRect(int index)
	{
		int[] texIndexs = {0,5, 0,6, 0,7,
						   1,5, 1,6, 1,7,
						   2,5, 2,6, 2,7,
						   3,5, 3,6, 3,7,
						   4,5, 4,6, 4,7,
						   5,0, 5,1, 5,2,
						   5,3, 5,4, 5,5,
						   5,6, 5,7};
		
		return new Rect(1024 + 170.6f * texIndexs[index * 2], 682.8f + 170.6f * texIndexs[index * 2 + 1], 170.6f, 170.6f);
	}
	
	//--------------------------
	// Update
	//--------------------------
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
	}	
}
