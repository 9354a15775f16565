/*
 * Runs a tap game in which a sprite pops in from a random screen edge. A tap on it adds a hair and
 * keeps the run going; a missed tap, or letting it sink, ends the run. Update drives a timer-based
 * state machine, and each _status_ method sets the next state and its duration. The hitEnabled
 * flag is set when the sprite pops up and cleared by a hit, and it decides whether the next
 * descent ends the game or starts a new round. Timing starts at the first hit and adds a level
 * every 6 seconds, which shortens durations and shrinks the sprite. At game over the best time is
 * saved and sent, and the result panel's callbacks restart play through _restartGame.
 */
using UnityEngine;

public class IkuModeMain : MonoBehaviour
{
		/// <summary>
		/// Local y of the sprite inside hageBase while hidden; EMPTY_WAIT parks it here and
		/// HAGE_DOWN eases toward it.
		/// </summary>
		private float DEEP_Y = -2.5f;
		/// <summary>
		/// Local y the sprite reaches at the end of HAGE_UP.
		/// </summary>
		private float UP_MAX = 1.0f;
		
		/// <summary>
		/// Hit radius in world units before scaling; Update multiplies it by the sprite's x
		/// scale, so at scale 0.6 a tap must land within 2.0 units.
		/// </summary>
		private static readonly float HAGE_R = 10.0f/3.0f;
		/// <summary>
		/// Hairs added by hits are placed 1.5 times this, 3.0 units, from the sprite's centre in
		/// keHolder space.
		/// </summary>
		private static readonly float IKUMOU_R = 2.0f;
		
		/// <summary>
		/// Random pause range in seconds before the sprite pops up again.
		/// </summary>
		private static readonly float TIME_EMPTY_WAIT_MIN = 0.2f;
		private static readonly float TIME_EMPTY_WAIT_MAX = 1.5f;
		
		/// <summary>
		/// Peak extra scale of the hit pulse: 0.2 gives hageBase a scale of 1.2 at the pulse's
		/// midpoint.
		/// </summary>
		private static readonly float HIT_SCALE = 0.2f;
		
		/// <summary>
		/// Screen edge the sprite rises from; _status_HAGE_UP picks each one with chance one
		/// quarter.
		/// </summary>
		private enum POS {
				LEFT,
				RIGHT,
				BOTTOM,
				TOP
		};
	
		private enum Status {
			EMPTY_WAIT,
			HAGE_UP,
			HAGE_WAIT,
			HAGE_HIT,
			HAGE_DOWN,
			GAME_OVER
		};

		/// <summary>
		/// Set false after the first successful hit and never reset, so playSE runs only once in
		/// this component's lifetime.
		/// </summary>
		private bool isFirstSeFlg = true;

		private Sprite btnContinueSprite;
		private Sprite btnTitleSprite;
		private Sprite[] privacyBoardSprites;
		private SettingPanel settingPanel;
		private FocusPopAction focusCursor;
		
		private GameObject hageSprite;
		private GameObject hageBase;
		private GameoverPanel gameoverPanel;

		private GameObject privacyBoard;
		private TimeDisplay timeDisplay;
		private UITimeDisplay bestTimeDisplay;
		
		/// <summary>
		/// World corners of the screen at z 0, bottom-left and top-right, used to place hageBase on
		/// an edge.
		/// </summary>
		private Vector3 LB;
		private Vector3 RT;

		private Status status;
		private float statusTime;
		/// <summary>
		/// Duration the current timed state began with, used to get elapsed time or the remaining
		/// fraction.
		/// </summary>
		private float startStatusTime;

		/// <summary>
		/// True while the popped sprite is still unhit; a descent that finishes while it is true
		/// ends the game.
		/// </summary>
		private bool hitEnabled;
		/// <summary>
		/// Timing, levelling, drift and the wait timeout all start only after the first hit.
		/// </summary>
		private bool isRecordStart;
		private float recordTime;
		
		private int level;
		private int hitCount;
		/// <summary>
		/// Seconds gathered toward the next level; each 6 seconds adds one.
		/// </summary>
		private float levelUpTime;
		private static readonly int FIRST_LEVEL = 0;
		
		/// <summary>
		/// Parent for the hairs added by hits; as a child of the sprite it moves and scales with
		/// it, and it is emptied on restart.
		/// </summary>
		private GameObject keHolder;
		
		/// <summary>
		/// Sprite x scale captured in setup; it is the upper bound of the random scale and the
		/// value restored on restart.
		/// </summary>
		private float defaultHageScale;
		
		/// <summary>
		/// Drift speed in world units per second during HAGE_WAIT, set by _status_HAGE_UP.
		/// </summary>
		private float moveX;
		private float moveY;
		
// Use this for initialization
void Start ()
{
}
	/// <summary>
	/// Must run before the first Update, which uses the objects found and created here; with status
	/// defaulting to EMPTY_WAIT and statusTime 0, the first frame goes straight to _status_HAGE_UP.
	/// </summary>
	public void setup(GameoverPanel _gameoverPanel, Sprite[] _privacyBoardSprites)
	{
		gameoverPanel = _gameoverPanel;
		privacyBoardSprites = _privacyBoardSprites;
		
		// リスナー登録
		gameoverPanel.callbackReplay = onPressResultReplayButton;
		gameoverPanel.callbackCloseSetting = onPressResultCloseSettingButton;
		gameoverPanel.callbackCloseAdmobInterstitial = onCloseAdMobInterstitialAd;
		gameoverPanel.callbackShareTwitterOrFacebook = onShareTwitterOrFacebook;
		
		// Scene objects are found by name, so these names must exist in the scene.
		hageSprite = GameObject.Find("hage");
		privacyBoard = GameObject.Find("PrivacyImage");
		timeDisplay = GameObject.Find("TimeDisplay").GetComponent<TimeDisplay>();
		bestTimeDisplay = GameObject.Find("UITimeDisplay").GetComponent<UITimeDisplay>();
		
		// 非表示
		gameoverPanel.gameObject.SetActive(false);
		privacyBoard.gameObject.SetActive(false);
		hageSprite.GetComponent<Hage>().eyemask.gameObject.SetActive(false);

		// 左下と右上
		LB = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
		LB.z = 0.0f;
		RT = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		RT.z = 0.0f;
		
		// hageBase is the anchor that is placed, rotated and pulsed, while the sprite moves along
		// its local y to rise and sink.
		hageBase = new GameObject("hageBase");
		hageBase.transform.position = LB;
		
		
		
		hageSprite.transform.parent = hageBase.transform;
		hageSprite.transform.localPosition = new Vector3(0, DEEP_Y, 0);
		
		keHolder = new GameObject("keHolder");
		keHolder.transform.parent = hageSprite.transform;
		keHolder.transform.localPosition = new Vector3(0, 0, 0);
		keHolder.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		timeDisplay.transform.position = new Vector3(0.0f, 0.0f, -1.0f);
		
		bestTimeDisplay.setTime(UserData.bestTime);

		isRecordStart = false;
		recordTime = 0.0f;
		hitEnabled = false;
		level = FIRST_LEVEL;
		hitCount = 0;
		levelUpTime = 0.0f;
		
		// Read before any random rescale, so later rounds scale relative to the scene's value.
		defaultHageScale = hageSprite.transform.localScale.x;
		
		_status_EMPTY_WAIT();
	}
	
// Update is called once per frame
void Update ()
{
		// After game over, input and animation stop until a result callback calls _restartGame.
		if (status == Status.GAME_OVER) return; 
		
		if (isRecordStart) {
				float prevTime = recordTime;
				recordTime += Time.deltaTime;
				timeDisplay.setTime(recordTime);
				
				// 最新記録かどうか
				if (UserData.bestTime >= prevTime && UserData.bestTime < recordTime) {
						timeDisplay.showNewrecordText();
				}
				
				levelUpTime += Time.deltaTime;
				// Subtracting keeps the remainder, so a 6.02 second total leaves 0.02 toward the
				// next level.
				if (levelUpTime > 6.0f) {
						levelUpTime -= 6.0f;
						level++;
				}
		}

		// Taps count only while the sprite is up and unhit, and the position is read only after
		// began confirms a touch.
		if (IsTouch.began() && hitEnabled) {
				Vector3 screenPos = IsTouch.getPosition();
				Vector3 worldPos = Camera.main.ScreenToWorldPoint(screenPos);
				Vector2 tapPoint = new  Vector2(worldPos.x, worldPos.y);
				Vector2 hagePoint = new  Vector2(hageSprite.transform.position.x, hageSprite.transform.position.y);
				
				// Distance is measured in the xy plane to the sprite's world position, with the
				// radius scaled by its current x scale.
				if (Vector2.Distance(tapPoint, hagePoint) < HAGE_R * hageSprite.transform.localScale.x) {
						if(isFirstSeFlg){
								GetComponent<SE>().playSE();
								isFirstSeFlg = false;
						}
						_status_HAGE_HIT();
				}
				else{
						// Before the first hit a miss is ignored. Afterwards, a miss while rising
						// or waiting forces a 0.2 second descent with hitEnabled still true, so
						// the game ends when the descent finishes.
						if(isRecordStart){
								if(status == Status.HAGE_WAIT || status == Status.HAGE_UP){
										status = Status.HAGE_DOWN;
										statusTime = 0.2f;
										startStatusTime = statusTime;
								}
						}
				}
		}
		
		if (status == Status.EMPTY_WAIT) {
				statusTime -= Time.deltaTime;
				if (statusTime < 0.0f) {
						_status_HAGE_UP();
				}
		} else if (status == Status.HAGE_UP) {
				statusTime -= Time.deltaTime;
				
				// t is elapsed seconds, not a fraction: each frame closes that share of the
				// remaining gap, and the last frame snaps to UP_MAX.
				float t = startStatusTime - statusTime;
				
				Vector3 p = hageSprite.transform.localPosition;
				if (statusTime < 0.0f) {
						p.y = UP_MAX;
				} else {
						p.y += (UP_MAX - p.y) * t;
				}
				hageSprite.transform.localPosition = p;
				
				if (statusTime < 0.0f) {
						_status_HAGE_WAIT();
				}
		} else if (status == Status.HAGE_WAIT) {
				// Before the first hit the sprite stays up with no timeout, waiting for the first
				// tap.
				if(isRecordStart == false) return;
				// Drift moves the sprite's world position along the edge chosen in
				// _status_HAGE_UP; EMPTY_WAIT later resets its local position, undoing the offset.
				Vector3 p = hageSprite.transform.position;
				p.x += moveX * Time.deltaTime;
				p.y += moveY * Time.deltaTime;
				hageSprite.transform.position = p;
				
				statusTime -= Time.deltaTime;
				if (statusTime < 0.0f) {
						_status_HAGE_DOWN();
				}
		} else if (status == Status.HAGE_DOWN) {
				statusTime -= Time.deltaTime;
				
				// Same elapsed-seconds easing as HAGE_UP, ending exactly at DEEP_Y.
				float t = startStatusTime - statusTime;

				Vector3 p = hageSprite.transform.localPosition;
				if (statusTime < 0.0f) {
						p.y = DEEP_Y;
				} else {
						p.y += (DEEP_Y - p.y) * t;
				}
				hageSprite.transform.localPosition = p;
				
				if (statusTime < 0.0f) {
						// If hitEnabled is still true, the sprite sank unhit or after a miss; if
						// false, it sank after a hit and a new round starts.
						if(hitEnabled){
								_status_GAMEOVER();
						}
						else{
								float minHageScale = 0.2f;
								
								// The lower bound drops 0.1 per level and is floored at 0.2: with
								// a default of 0.6 at level 3, the scale is drawn from 0.3 to 0.6.
								float hageScale = Random.Range(defaultHageScale - level * 0.1f, defaultHageScale);
								if(hageScale < minHageScale) hageScale = minHageScale;
								hageSprite.transform.localScale = new Vector3(hageScale, hageScale, 1.0f);

								_status_EMPTY_WAIT();
						}
				}
		} else if (status == Status.HAGE_HIT) {
				statusTime -= Time.deltaTime;
				
				// t runs from 1 down to 0, so sin(t*pi) rises to 1 halfway and falls back, pulsing
				// the scale from 1 to 1.2 and back to 1.
				float t = statusTime / startStatusTime;
				if(statusTime < 0.0f) t = 0.0f;
				float r = t * Mathf.PI;

				float s = 1.0f + Mathf.Sin(r) * HIT_SCALE;
				Vector3 sc = hageBase.transform.localScale;
				sc.x = sc.y = sc.z = s;
				hageBase.transform.localScale = sc;
				if (statusTime < 0.0f) {
						_status_HAGE_DOWN();
				}
		}	
}

/// <summary>
/// Hides the anchor and parks the sprite at DEEP_Y, so the next rise starts from the bottom with
/// any drift cleared.
/// </summary>
private void _status_EMPTY_WAIT()
{
		status = Status.EMPTY_WAIT;
		statusTime = Random.Range(TIME_EMPTY_WAIT_MIN, TIME_EMPTY_WAIT_MAX);

		hageBase.SetActive(false);
		hageSprite.transform.localPosition = new Vector3(0, DEEP_Y, 0);
}

private void _status_HAGE_UP()
{
		status = Status.HAGE_UP;
		// Rise time shrinks 0.05 per level with a 0.2 floor: at level 2 the range is 0.2 to 0.7
		// seconds.
		statusTime = Random.Range(0.3f - level * 0.05f, 0.8f - level * 0.05f);
		if(statusTime < 0.2f) statusTime = 0.2f;
		startStatusTime = statusTime;
		
		// Two coin flips choose a side or a vertical edge, then which one, giving each edge chance
		// one quarter.
		POS pos = Random.value < 0.5f ? (Random.value < 0.5f ? POS.LEFT : POS.RIGHT) : (Random.value < 0.5f ? POS.BOTTOM : POS.TOP);
		
		Vector3 p = new Vector3();
		
		// Position along the edge falls in the middle half of the screen; the branch below pins
		// the other coordinate to 0 or 1.
		float x = 0.25f + Random.value * 0.5f;
		float y = 0.25f + Random.value * 0.5f;
		float r = 0.0f;
		
		// Both axes share one sign, and the branch below zeroes the axis across the edge, so drift
		// runs along the edge at up to level*0.3 units per second.
		float dir = Random.value < 0.5f ? -1.0f : 1.0f;
		moveX = level * 0.3f * Random.value * dir;
		moveY = level * 0.3f * Random.value * dir;
		
		if (pos == POS.LEFT) {
				x = 0.0f;
				// Each rotation turns the sprite's local up toward the screen's inside, so it
				// rises inward from its edge.
				r = -90.0f;
				moveX = 0.0f;
		} else if (pos == POS.RIGHT) {
				x = 1.0f;
				r = 90.0f;
				moveX = 0.0f;
		} else if (pos == POS.BOTTOM) {
				y = 0.0f;
				r = 0.0f;
				moveY = 0.0f;
		} else if (pos == POS.TOP) {
				y = 1.0f;
				r = 180.0f;
				moveY = 0.0f;
		}
		
		// Integer Range excludes its upper bound, so the tilt jitter is -15 to 14 degrees.
		r += Random.Range(-15, 15);
		
		p = hageBase.transform.position;
		// Maps the 0 to 1 fractions onto world coordinates between LB and RT.
		p.x = x * (RT.x - LB.x) + LB.x;
		p.y = y * (RT.y - LB.y) + LB.y;
		hageBase.transform.position = p;
		p = hageBase.transform.eulerAngles;
		p.z = r;
		hageBase.transform.eulerAngles = p;
		
		hageBase.SetActive(true);
		
		hitEnabled = true;
}

private void _status_HAGE_WAIT()
{
		status = Status.HAGE_WAIT;
		// The wait shrinks 0.1 per level, floored at 0.01: at level 8 it is drawn from 0.0 to 0.6
		// and clamped.
		statusTime = Random.Range(0.8f - level * 0.1f, 1.4f - level * 0.1f);
		if(statusTime < 0.01f) statusTime = 0.01f;
}

private void _status_HAGE_DOWN()
{
		status = Status.HAGE_DOWN;
		// Descent time shrinks 0.03 per level with a 0.2 floor.
		statusTime = Random.Range(0.3f - level * 0.03f, 0.8f - level * 0.03f);
		if(statusTime < 0.2f) statusTime = 0.2f;
		startStatusTime = statusTime;
}

private void _status_HAGE_HIT()
{
		status = Status.HAGE_HIT;
		// The pulse lasts 0.4 seconds less 0.01 per level, never under 0.1.
		statusTime = 0.4f - level * 0.01f;
		if(statusTime < 0.1f) statusTime = 0.1f;
		startStatusTime = statusTime;

		// Clearing hitEnabled makes the next descent start a new round instead of ending the game;
		// the first hit also starts timing.
		hitEnabled = false;
		isRecordStart = true;
		
		// Hairs stop spawning after 100, while hitCount keeps counting.
		if (hitCount < 100) {
				float tx = IKUMOU_R * 1.5f;
				// The angle runs from 30 to 149 degrees, an upper arc in local space, at distance
				// 3.0 and z -2.
				float dir = 90 + Random.Range(-60, 60);
				float r = dir * Mathf.PI / 180.0f;
				GameObject ikumouOb = (GameObject)Instantiate(Resources.Load("NukegeA"));
				Vector3 p = new Vector3(Mathf.Cos(r) * tx, Mathf.Sin(r) * tx, -2);
				ikumouOb.transform.parent = keHolder.transform;
				ikumouOb.transform.localPosition = p;
				// The hair is turned a quarter turn past its radial angle; removing Nukege keeps
				// it fixed instead of falling.
				ikumouOb.transform.localEulerAngles = new Vector3(0.0f, 0.0f, dir + 90.0f);
				Destroy(ikumouOb.GetComponent<Nukege>());
		}
		hitCount++;
}

private void _status_GAMEOVER()
{
		status = Status.GAME_OVER;
		
		// Only a longer run replaces, displays and saves the best time.
		if (recordTime > UserData.bestTime) {
				UserData.bestTime = recordTime;
				bestTimeDisplay.setTime(UserData.bestTime);
				UserData.saveBestTime();
		}
		
		if(Native.isGameCenterLogin()){
				// The best time is sent in whole milliseconds: 12.3456 seconds becomes 12345.
				Native.sendIntScore(Setting.LEADER_BOARD_ID, (int)(UserData.bestTime * 1000));
		}
		
		timeDisplay.hideNewrecordText();
		
		timeDisplay.gameObject.SetActive(false);
		
		Setting.showAd(UserData.settingAdCorp);
		Native.setAdPosition(0, 0.85f, -2);
		
		gameoverPanel.gameObject.SetActive(true);
		gameoverPanel.updateContinueButtonSprite(UserData.restCount > 0);
		gameoverPanel.sendCurrentRecord(recordTime);
		
		gameoverPanel.focusCursor.hide();
		
		// With no restCount left, an interstitial always shows; otherwise one shows only when
		// endAdPlayCount has run down, and that count is then reset to settingEndAd.
		if (UserData.restCount <= 0) {
				Native.showAdMobInterstitial(Setting.ADMOB_INTERSTITIAL_AD, string.Empty, string.Empty);
		} else {
				if(UserData.endAdPlayCount <= 0){
						UserData.endAdPlayCount = UserData.settingEndAd;
						Native.showAdMobInterstitial(Setting.ADMOB_INTERSTITIAL_AD, string.Empty, string.Empty);
				}
		}
}


	/// <summary>
	/// Adjusts both ad counters and zeroes time, level, hit count and level timer before
	/// restarting.
	/// </summary>
	public void onPressResultReplayButton()
	{
		UserData.endAdPlayCount--;
		UserData.restCount = UserData.settingEndAd;
		
		recordTime = 0.0f;
		level = FIRST_LEVEL;
		hitCount = 0;
		levelUpTime = 0.0f;
		_restartGame();
	}

	public void onPressResultCloseSettingButton()
	{
	}

	/// <summary>
	/// Runs when the interstitial closes: it resets the ad countdown, uses one restCount and
	/// restarts without clearing recordTime, level or hitCount.
	/// </summary>
	public void onCloseAdMobInterstitialAd()
	{
		UserData.endAdPlayCount = UserData.settingEndAd;
		UserData.restCount--;
		_restartGame();
	}

	public void onShareTwitterOrFacebook()
	{
	}	

	/// <summary>
	/// Shared by both restart paths: it disarms hits and timing until the next first hit, returns
	/// to EMPTY_WAIT, restores the default scale and removes every hair.
	/// </summary>
	private void _restartGame()
	{
		isRecordStart = false;
		hitEnabled = false;
		
		_status_EMPTY_WAIT();

		gameoverPanel.gameObject.SetActive(false);
		timeDisplay.gameObject.SetActive(true);
		timeDisplay.setTime(recordTime);
		
		hageSprite.transform.localScale = new Vector3(defaultHageScale, defaultHageScale, 1.0f);
		
		// Iterates from the last child so the indices stay valid while children are destroyed.
		for (int i = keHolder.transform.childCount - 1; 0 <= i; i--) {
				Destroy(keHolder.transform.GetChild(i).gameObject);
		}
		
		// The ad is hidden only for this settingBanner value, then moved to its in-game position.
		if (UserData.settingBanner == 3) {
				Native.hideAd ();
		}
		
		Native.setAdPosition(0, 1.0f, -2);
	}
}
