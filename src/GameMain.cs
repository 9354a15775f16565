/*
 * Runs a balancing game in which a figure rides the rim of a round object. Start looks up the
 * scene objects and then either hands control to IkuModeMain and removes this component, or
 * prepares normal or DATSU mode. Update is a state machine over borderStatus. In READY the figure
 * drops onto the object, in GAME tilt input steers it around the rim while time counts up, in JUMP
 * (DATSU only) it is in the air, and in FALL it drops past FALL_END_Y, where the best time is
 * saved and the result panel opens. iTween completion callbacks move SET to READY and LEVELUP back
 * to GAME, and the result panel callbacks reset the props and return to READY.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMain : MonoBehaviour
{
	/// <summary>
	/// Update runs one branch per frame. SET and GAMEOVER have no branch, so nothing moves while
	/// the intro tween plays or the result panel is open.
	/// </summary>
	private enum BorderStatus { SET, READY, GAME, JUMP, FALL, LEVELUP, GAMEOVER, NOT }

	/// <summary>
	/// Radius of the rim the figure rides on, also passed to the jump landing intersection test.
	/// </summary>
	private static readonly float HAGE_R = 2f; 
	/// <summary>
	/// Added to the fall speed and to the jump's vertical speed every second, so it acts as gravity
	/// in units per second squared.
	/// </summary>
	private static readonly float FALL_GRAVITY = -60f; 
	private static readonly float PI_HALF = Mathf.PI * .5f;
	/// <summary>
	/// Tilt is sampled only once per 0.15 s, so borderBalance gains one accelerometer reading per
	/// interval whatever the frame rate.
	/// </summary>
	private static readonly float ACCELERO_INTERVAL = .15f;
	private static readonly float JUMP_UP = 10f;
	private static readonly float JUMP_UP_BONUS = 3f;
	private static readonly float FALL_END_Y = -7f;
	/// <summary>
	/// One swing frame per 1/60 s, so frames 1 to 35 play in about 0.58 s.
	/// </summary>
	private static readonly float PRIN_SWING_INTERVAL = 1f / 60f;
	/// <summary>
	/// A swing restarts when the previous frame's movement is under 20% of this frame's, that is on
	/// a sudden speed-up.
	/// </summary>
	private static readonly float PRIN_SWING_START_RATE = .2f;
	/// <summary>
	/// Clamps the kani animation speed to ±800 frames per second across the 40-frame cycle.
	/// </summary>
	private static readonly float KANI_MAX_ADD_MOTION = 800f;


	public Sprite[] privacyBoardSprites;
	 //横位置
	private float borderCenter;	
	 //三半規管
	private float borderBalance;
	 //落下速度
	private float borderFall;
	 //難易度すべり角速度加算
	private float difficultySlip;
	 //風加算速度
	private float difficultyWindX;
	/// <summary>
	/// Seconds survived. It keeps counting during LEVELUP and is kept on continue, but reset on
	/// replay.
	/// </summary>
	private float recordTime;
	/// <summary>
	/// Accumulator for ACCELERO_INTERVAL. It starts full on reset so the first GAME frame samples
	/// tilt at once.
	/// </summary>
	private float acceleroTime;

	private Text debugText;
	private GameObject borderSprite;
	private GameObject hageSprite;
	private GameObject nextHageSprite;
	private GameObject prevHageSprite;
	private GameObject bgSprite;
	private GameObject dummyBgSprite;
	private ParticleSystem particleKemuri;
	private TimeDisplay timeDisplay;
	private UITimeDisplay bestTimeDisplay;
	private GameObject lvupImage;
	private GameoverPanel gameoverPanel;

	//BS
	private BorderStatus borderStatus;
	//禿レベル:0~4
	private int hageLevel;
	//禿
	private float hageNextLevelTime;
	//ヌゲ
	private float nukegeDistance;
	private UserData.GameMode gameMode;
	/// <summary>
	/// Jump velocity set at take-off. Its y part loses FALL_GRAVITY each second.
	/// </summary>
	private Vector2 jumpMove;
	private GameObject mainCamera;
    private SpriteChange hageSpriteChange;
    private BorderMotion borderMotion; 
    private SpriteRenderer borderSpriteRenderer;
    /// <summary>
    /// Seconds since landing or take-off. It picks the three-step land or jump sprites in 0.05 s
    /// steps and stops advancing in GAME after 0.3 s.
    /// </summary>
    private float landingMotionTime;
    private Hage hageTargetScript;
    private Image privacyBoard;
    private HanageCreator hanageCreator;
    /// <summary>
    /// Counts jumps that landed on the next object. Replay sets it back to zero.
    /// </summary>
    private int hageWatariCount;

    private bool isKani;
    /// <summary>
    /// Seconds of kani mode left. The share callback sets it to 10.
    /// </summary>
    private float kaniTime;
    /// <summary>
    /// Fractional frame index into kanis, kept in [0, 40).
    /// </summary>
    private float kaniMotionNum;

    private bool isPrin;
    private float prinSwingTime;
    /// <summary>
    /// 0 means no swing is playing, and 1 to 35 is the prins frame on screen.
    /// </summary>
    private int prinSwingFrame;

    /// <summary>
    /// Distance moved in the previous GAME frame, used to detect a speed-up.
    /// </summary>
    private float prinPrevMoving;

    /// <summary>
    /// Lets the landing sound play only on the first landing after scene load, not after replay or
    /// continue.
    /// </summary>
    private bool isFirstSeFlg;
    void Start()
	{
        // Must run before any UserData field below is read.
        UserData.setup();
		// Turning vSync off lets targetFrameRate 60 take effect.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;

		// The banner is shown at start only below setting 3. With setting 3, _replayOrContinue
		// hides it.
		if (UserData.settingBanner < 3) {
			Setting.showAd (UserData.settingAdCorp);
			Native.setAdPosition (0f, 1f, -2);
		}

		debugText = GameObject.Find("debugText").GetComponent<Text>();
		borderSprite = GameObject.Find("border");
        borderSpriteRenderer = GameObject.Find("border/player01").GetComponent<SpriteRenderer>();
		hageSprite = GameObject.Find("hage");
		nextHageSprite = GameObject.Find("nextHage");
		prevHageSprite = GameObject.Find("prevHage");
		bgSprite = GameObject.Find("bg");
		dummyBgSprite = GameObject.Find("dummyBg");
		timeDisplay = GameObject.Find("TimeDisplay").GetComponent<TimeDisplay>();
		bestTimeDisplay = GameObject.Find("UITimeDisplay").GetComponent<UITimeDisplay>();
		lvupImage = GameObject.Find("lvupImage");
		gameoverPanel = GameObject.Find("GameoverPanel").GetComponent<GameoverPanel>();
		particleKemuri = GameObject.Find("ParticleKemuri").GetComponent<ParticleSystem>();
		hageSpriteChange = GetComponent<SpriteChange>();
        borderMotion = GetComponent<BorderMotion>();
        mainCamera = GameObject.Find("Main Camera");
        privacyBoard = GameObject.Find("PrivacyImage").GetComponent<Image>();
        hanageCreator = GameObject.Find("hanageCreator").GetComponent<HanageCreator>();


		// Set up before the IKU branch so the panel is ready for IkuModeMain as well.
		gameoverPanel.setup();

		_resetGameProps();
		gameMode = UserData.gameMode;

		if(gameMode == UserData.GameMode.IKU_MODE)
		{
			// The time display is moved out from under the border before the border is destroyed,
			// so it survives in IKU mode.
			timeDisplay.transform.parent = borderSprite.transform.parent;
			
			Destroy(borderSprite);
			Destroy(nextHageSprite);
			Destroy(prevHageSprite);
			Destroy(lvupImage);
			Destroy(hageSpriteChange);
			Destroy(borderMotion);
            Destroy(debugText);

			IkuModeMain ikuModeMain = gameObject.AddComponent<IkuModeMain>();
			ikuModeMain.setup(gameoverPanel,privacyBoardSprites);
			Destroy(gameObject.GetComponent<GameMain>());
			return;
		}

		gameoverPanel.callbackReplay = onPressResultReplayButton;
		gameoverPanel.callbackCloseSetting = onPressResultCloseSettingButton;
		gameoverPanel.callbackCloseAdmobInterstitial = onCloseAdMobInterstitialAd;
		gameoverPanel.callbackShareTwitterOrFacebook = onShareTwitterOrFacebook;

		// Non-normal modes remove hanageCreator, which is why every later use of it is guarded by
		// a NORMAL_MODE check.
		if(gameMode != UserData.GameMode.NORMAL_MODE)
		{
			Destroy(hanageCreator.transform.GetChild(0).gameObject);
            Destroy(hanageCreator.gameObject);

        }
		
		recordTime = 0;
		hageLevel = 0;
		hageWatariCount = 0;

        isKani = false;
        kaniTime = 0;
        kaniMotionNum = 0;

        isPrin = UserData.optionSkullprin;
        prinSwingTime = 0;
        prinSwingFrame = 0;

        prinPrevMoving = 0;
        isFirstSeFlg = true;


		// Both Setting tables are indexed by hageLevel, which in normal mode stops at 4.
		hageNextLevelTime = Setting.NORMAL_PASS_TIMES[hageLevel];

		difficultySlip = Setting.NORMAL_MODE_DIFFICULTY_SLIPS[hageLevel];
        // With the prin option the slip drift is 10% weaker. The same scaling is repeated wherever
        // difficultySlip is reloaded.
        if (isPrin) difficultySlip *= .9f;

		lvupImage.SetActive(false);
		gameoverPanel.gameObject.SetActive(false);
		dummyBgSprite.SetActive(false);
		particleKemuri.gameObject.SetActive(false);
		gameoverPanel.focusCursor.hide();

		// DATSU keeps three objects (prev, current, next) that rotate on each jump. Other modes
		// destroy and null the extra two, and _updateOptionSetting checks the mode before touching
		// them.
		if(gameMode == UserData.GameMode.DATSU_MODE)
		{
			hageTargetScript = hageSprite.GetComponent<Hage>();
			hageTargetScript.setHusahusa(hageLevel);
			nextHageSprite.GetComponent<Hage>().setHusahusa(hageLevel);
			prevHageSprite.GetComponent<Hage>().setHusahusa(hageLevel);
		}
		else
		{
			Destroy(nextHageSprite);
			Destroy(prevHageSprite);
			nextHageSprite = null;
			prevHageSprite = null;
		}

		_updateOptionSetting();

		// Update only writes debugText when Setting.debugConsole is set, matching this removal.
		if(!Setting.debugConsole)
		{
			Destroy(debugText);
			debugText = null;
		}
		
		borderStatus = BorderStatus.SET;
		
		// The object starts at y = -16 and tweens back to its scene height over 1.4 s.
		// _onCompHageIn then turns SET into READY.
		float oldY = hageSprite.transform.position.y;
		hageSprite.transform.position = new Vector3(0, -16, 0);
        if (isPrin) borderSpriteRenderer.sprite = borderMotion.prins[0];
        bestTimeDisplay.setTime(UserData.bestTime);
		iTween.MoveTo(hageSprite, iTween.Hash("y", oldY, "time", 1.4f, "oncomplete", "_onCompHageIn", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Sprite indices 0 to 4 follow the level and 5 + level is the privacy variant. Background
	/// index 5 replaces the level background when optionKinai is on. Called at start and when the
	/// settings panel closes.
	/// </summary>
	private void _updateOptionSetting()
	{
		hageSprite.GetComponent<Hage>().eyemask.SetActive(UserData.optionOyasumi);
		hageSpriteChange.setSpriteTo(hageSprite, UserData.optionPrivacy ? 5 + hageLevel : hageLevel);

		if (gameMode == UserData.GameMode.DATSU_MODE)
		{
			nextHageSprite.GetComponent<Hage>().eyemask.SetActive(UserData.optionOyasumi);
			prevHageSprite.GetComponent<Hage>().eyemask.SetActive(UserData.optionOyasumi);
			hageSpriteChange.setSpriteTo(nextHageSprite, UserData.optionPrivacy ? 5 + hageLevel : hageLevel);
			hageSpriteChange.setSpriteTo(prevHageSprite, UserData.optionPrivacy ? 5 + hageLevel : hageLevel);
		}

        if (gameMode == UserData.GameMode.NORMAL_MODE && UserData.optionNenkin) {
			privacyBoard.sprite = privacyBoardSprites[hageLevel];
			privacyBoard.gameObject.SetActive(true);
        }
        else privacyBoard.gameObject.SetActive(false);
		

		bgSprite.GetComponent<SpriteChange>().setSprite(UserData.optionKinai ? 5 : hageLevel);
		dummyBgSprite.GetComponent<SpriteChange>().setSprite(UserData.optionKinai ? 5 : hageLevel);
		isPrin = UserData.optionSkullprin;
	}

	private void _onCompHageIn()
	{
		borderStatus = BorderStatus.READY;
	}

	/// <summary>
	/// Places the figure at y = 5.3 for READY to drop it. The sprite choice gives kani priority
	/// over prin, then the default jump pose.
	/// </summary>
	private void _resetGameProps()
	{
		borderCenter		= 0;
		borderBalance		= 0;
		borderFall			= 0;
		difficultyWindX		= 0;
		acceleroTime		= ACCELERO_INTERVAL;
		// The first Nukege object appears after 3 units of travel along the rim.
		nukegeDistance		= 3f;
		borderSprite.transform.position = new Vector3(0, 5.3f, 0);
        borderSpriteRenderer.sprite = isKani ? borderMotion.kanis[0] : (isPrin ? borderMotion.prins[0] : borderMotion.jumps[2]);
    }


	void Update()
	{
		// Escape quits straight away, before any state handling.
		if(Input.GetKey(KeyCode.Escape))
		{
			Native.quit();
			return;
		}
		//落下
		if(borderStatus == BorderStatus.READY)
		{
			// Falls from rest under gravity. From y = 5.3 with -60 it reaches y = 0 after about
			// 0.42 s.
			borderFall += FALL_GRAVITY * Time.deltaTime;
			Vector3 p = borderSprite.transform.position;
			p.y += borderFall * Time.deltaTime;
			if(p.y < 0)
			{
				p.y = 0;
				borderStatus = BorderStatus.GAME;
				// Switching the particle object off and on restarts the landing dust.
				particleKemuri.gameObject.SetActive(false);
				particleKemuri.gameObject.SetActive(true);
                landingMotionTime = 0;

                if(isFirstSeFlg)
                {
                    GetComponent<SE>().playSE();
                    isFirstSeFlg = false;
                }

                if (!isKani && !isPrin) borderSpriteRenderer.sprite = borderMotion.lands[0];
			}
			borderSprite.transform.position = p;
		}
		//ゲーム
		else if(borderStatus == BorderStatus.GAME)
		{
			float oldRecordTime = recordTime;
			recordTime += Time.deltaTime;
			timeDisplay.setTime(recordTime);
			// True only in the frame where recordTime first passes the best time. For example,
			// with a best of 12.0, old 11.99 and new 12.006, the new-record text is shown once.
			if (UserData.bestTime >= oldRecordTime && UserData.bestTime < recordTime) timeDisplay.showNewrecordText();

			// Normal mode level up. dummyBg takes the old background and fades to transparent over
			// the new one. The figure hops up 2 units and the object slides out to x = -5, and
			// callbacks finish both moves. LEVELUP stops control but keeps the clock running.
			if (hageLevel < 4 && gameMode == UserData.GameMode.NORMAL_MODE && recordTime >= hageNextLevelTime)
			{
				
				int index = UserData.optionKinai ? 5 : hageLevel;
				dummyBgSprite.GetComponent<SpriteChange>().setSprite(index);
				dummyBgSprite.SetActive(true);
				hageLevel++;
				hageNextLevelTime = Setting.NORMAL_PASS_TIMES[hageLevel];
				difficultySlip = Setting.NORMAL_MODE_DIFFICULTY_SLIPS[hageLevel];
                if (isPrin) difficultySlip *= .9f;
                borderStatus = BorderStatus.LEVELUP;
				iTween.MoveBy(borderSprite, iTween.Hash("y", 2f, "time", .5f, "oncomplete", "_onCompLevelUpBorderJumpUp", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeOutQuad));
				iTween.MoveTo(hageSprite, iTween.Hash("x", -5f, "delay", .3f, "time", .25f, "oncomplete", "_onCompHageNextOut", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeInQuad));
				iTween.FadeTo (dummyBgSprite, iTween.Hash ("a", 0f, "delay", .3f, "time", .5f));
				index = UserData.optionKinai ? 5 : hageLevel;
				bgSprite.GetComponent<SpriteChange>().setSprite(index);
				lvupImage.SetActive(true);
			}

			if (isKani) {
                kaniTime -= Time.deltaTime;
                // When kani time runs out, the upright standing frame (n = 0, index 15) and zero
                // rotation are restored.
                if(kaniTime < 0)
                {
                    isKani = false;
                    borderSpriteRenderer.sprite = borderMotion.stands[15];
                    var r = borderSprite.transform.eulerAngles;
                    r.z = 0;
                    borderSprite.transform.eulerAngles = r;
                }
            }

            
            acceleroTime += Time.deltaTime;
            if(acceleroTime >= ACCELERO_INTERVAL)
            {
                acceleroTime -= ACCELERO_INTERVAL;
                // borderBalance sums the tilt readings and never decays, so it acts as a speed
                // that tilt only changes.
                borderBalance += Input.acceleration.x;
            }
            
            
            // The 60 factor makes each term per-frame at 60 fps. The slip term is proportional to
            // borderCenter, so any offset grows by itself. With a slip of 0.01 it grows about 1%
            // per frame.
            borderCenter += (borderBalance * Time.deltaTime) * 60f;
            borderCenter += borderCenter * Time.deltaTime * 60f * difficultySlip;
            borderCenter += difficultyWindX * Time.deltaTime;
            
            Vector3 oldPos = borderSprite.transform.position;
            Vector3 newPos = borderSprite.transform.position;

            // borderCenter is an angle scaled by 30, measured clockwise from straight up.
            // borderCenter 15 gives rad 0.5 and an offset of (0.96, 1.76) with radius 2. The
            // figure rolls off when |borderCenter| passes about 47.1 (π/2 × 30).
            float rad = borderCenter / 30f;
            newPos.x = hageSprite.transform.position.x + (Mathf.Sin(rad) * HAGE_R);
            newPos.y = hageSprite.transform.position.y + (Mathf.Cos(rad) * HAGE_R);

            if (isKani || isPrin) {
                var r = borderSprite.transform.eulerAngles;
                // Turns the kani or prin sprite to follow the rim: rad 0.5 gives about -28.6
                // degrees.
                r.z = -rad / Mathf.PI * 180;
                borderSprite.transform.eulerAngles = r;
            }

            // This frame's movement drives the swing trigger, DATSU damage, the roll-off fall
            // speed and the Nukege spacing.
            float distance = Vector3.Distance(newPos,oldPos);
            
            if (isPrin && !isKani)
            {
                if (prinPrevMoving < distance * PRIN_SWING_START_RATE)
                {
                    prinSwingFrame = 1;
                    prinSwingTime = PRIN_SWING_INTERVAL;
                }

                prinPrevMoving = distance;

                if (prinSwingFrame > 0)
                {
                    prinSwingTime -= Time.deltaTime;
                    if (prinSwingTime < 0)
                    {
                        prinSwingTime += PRIN_SWING_INTERVAL;
                        prinSwingFrame++;
                        // Shows frames 1 to 35, then returns to the rest frame at 36 and stops.
                        if (prinSwingFrame >= 36)
                        {
                            prinSwingFrame = 0;
                            borderSpriteRenderer.sprite = borderMotion.prins[0];
                        }
                        else
                        {
                            borderSpriteRenderer.sprite = borderMotion.prins[prinSwingFrame];
                        }
                    }
                }
            }

            // Land frames 0, 1 and 2 show for 0.05 s each. The last one holds until 0.3 s, and
            // then the balance poses take over.
            if (landingMotionTime < .3f)
            {
                landingMotionTime += Time.deltaTime;
                if (isKani || isPrin)
                {

                }
                else if (landingMotionTime < .05f)
                {
                    borderSpriteRenderer.sprite = borderMotion.lands[0];
                }
                else if (landingMotionTime < .1f)
                {
                    borderSpriteRenderer.sprite = borderMotion.lands[1];
                }
                else if (landingMotionTime < .15f)
                {
                    borderSpriteRenderer.sprite = borderMotion.lands[2];
                }
            }
            else
            {
                if (isKani)
                {
                    // Animation speed follows balance. The loop wraps any overshoot back into [0,
                    // 40), so -3 becomes 37 and 41 becomes 1.
                    float a = borderBalance * 480;

                    if (a > KANI_MAX_ADD_MOTION) a = KANI_MAX_ADD_MOTION;
                    else if (a < -KANI_MAX_ADD_MOTION) a = -KANI_MAX_ADD_MOTION;
                    kaniMotionNum += a * Time.deltaTime;

                    bool flag = true;
                    while (flag)
                    {
                        if (kaniMotionNum < 0) kaniMotionNum = 40 + kaniMotionNum;
                        else if (kaniMotionNum >= 40) kaniMotionNum -= 40;
                        else flag = false;
                    }
                    borderSpriteRenderer.sprite = borderMotion.kanis[(int)kaniMotionNum];
                }
                else if (!isPrin)
                {
                    // The lean pose follows the offset, truncated toward zero and clamped to -15
                    // to 14, giving indices 0 to 29. borderCenter 9 gives stands[19], and -40
                    // gives -20, which clamps to stands[0].
                    int n = (int)(borderCenter * .5f);
                    if (n < -15) n = -15;
                    else if (n > 14) n = 14;
                    borderSpriteRenderer.sprite = borderMotion.stands[n + 15];
                }
            }

            if (gameMode == UserData.GameMode.DATSU_MODE)
            {
                hageTargetScript.damage(rad, distance);
                // The camera scrolls right, so a figure more than 8 units from the camera
                // horizontally falls.
                float d = borderSprite.transform.position.x - mainCamera.transform.position.x;
                if (d < -8 || d > 8) borderStatus = BorderStatus.FALL;
            }


            //転がり落ち
            if (rad > PI_HALF || rad < -PI_HALF)
			{
				// Seeds the fall with this frame's movement. Only x is set again at the ±π/2 edge,
				// and y keeps the overshot value.
				borderFall = -distance;
				rad = rad > PI_HALF ? PI_HALF : -PI_HALF;
				newPos.x = hageSprite.transform.position.x + (Mathf.Sin(rad) * HAGE_R);
				borderStatus = BorderStatus.FALL;
                if (isKani || isPrin) {
                    borderSpriteRenderer.sprite = isKani ? borderMotion.kanis[0] : borderMotion.prins[0];
                    borderSprite.transform.eulerAngles = new Vector3();
                }
                else borderSpriteRenderer.sprite = rad < 0 ? borderMotion.leftFall : borderMotion.rightFall;
			}
			
			borderSprite.transform.position = newPos;
			
			// Spawns one Nukege object per 3 units of travel. Adding 3 keeps the leftover
			// distance, and levels 2 and 4 use the B prefab.
			nukegeDistance -= Vector3.Distance(newPos, oldPos);
			if(nukegeDistance < .01f)
			{
				nukegeDistance += 3;
				string str = hageLevel == 2 || hageLevel == 4 ? "NukegeB" : "NukegeA";	
				Instantiate(Resources.Load(str), newPos, Quaternion.identity);
			}

			if(gameMode == UserData.GameMode.NORMAL_MODE && IsTouch.began())
			{
				hanageCreator.doba(hageLevel);	
			}

			//ジャンプ
			if (gameMode == UserData.GameMode.DATSU_MODE &&	IsTouch.began ())
			{
				borderStatus = BorderStatus.JUMP;
                borderSpriteRenderer.sprite = isKani ? borderMotion.kanis[0] : (isPrin ? borderMotion.prins[0] : borderMotion.jumps[0]);
                landingMotionTime = 0;

				// dv is the rim speed in units per second and rv is the outward unit vector from
				// the object's centre. At the top at rest, rv = (0, 1) and jumpMove = (0, 13),
				// which peaks about 1.41 units higher after 0.22 s. The return also skips this
				// frame's camera scroll.
				Vector2 dv = new Vector2(newPos.x - oldPos.x, newPos.y - oldPos.y);
				dv.x *= 1f / Time.deltaTime;
				dv.y *= 1f / Time.deltaTime;

				Vector2 rv = new Vector2(newPos.x - hageSprite.transform.position.x, newPos.y - hageSprite.transform.position.y);
				rv = rv.normalized;

				jumpMove = new Vector2();
				jumpMove.x = rv.x * JUMP_UP + dv.x;
				jumpMove.y = rv.y * JUMP_UP + JUMP_UP_BONUS;
				return;
			}
			else if(Setting.debugConsole)
			{
				debugText.text = "borderBalance : " + borderBalance + "\nborderCenter : " + borderCenter + "\n";
			}
		}
		//レベルアップ
		else if(borderStatus == BorderStatus.LEVELUP)
		{
			recordTime += Time.deltaTime;
			timeDisplay.setTime(recordTime);
		}
		//ジャンプ中
		else if(borderStatus == BorderStatus.JUMP)
		{
			Vector3 p = borderSprite.transform.position;
			Vector2 oldPos = new Vector2(p.x,p.y);
			p.x += jumpMove.x * Time.deltaTime;
			p.y += jumpMove.y * Time.deltaTime;
			Vector2 endPos = new Vector2(p.x,p.y);
			borderSprite.transform.position = p;
			// Gravity is applied after the move, so the take-off speed is used in full for the
			// first frame.
			jumpMove.y += FALL_GRAVITY * Time.deltaTime;

			//落下
			if(jumpMove.y < 0)
			{
				float len1 = hageSprite.transform.position.x - p.x;
				float len2 = nextHageSprite.transform.position.x - p.x;
				if(len1 < 0) len1 = -len1;
				if(len2 < 0) len2 = -len2;
				
				GameObject targetHage = len1 < len2 ? hageSprite : nextHageSprite;
				Vector2[] ret = GetCrossLineAndCircle.get(oldPos, endPos, targetHage.transform.position , HAGE_R);
				if(ret.Length > 0)
				{
					p.x = ret[0].x;
					p.y = ret[0].y;
					borderSprite.transform.position = p;
					
					float rad = Mathf.Atan2(p.y - targetHage.transform.position.y , p.x - targetHage.transform.position.x);
					// Atan2 is counterclockwise from +x, and this turns it into the
					// clockwise-from-up scale. A landing on top (π/2) gives 0, and one on the
					// right side (0) gives about 47.1, right at the roll-off edge.
					borderCenter = -(rad - PI_HALF) * 30f;
					
					if(targetHage == nextHageSprite)
					{
						// Rotates the ring. With objects at -6, 0 and 6, the old prev moves from
						// -6 to 12, six units past the new current.
						GameObject tmp = prevHageSprite;
						prevHageSprite = hageSprite;
						hageSprite = nextHageSprite;
						nextHageSprite = tmp;
						
						Vector3 p2 = nextHageSprite.transform.position;
						p2.x += 18;
						nextHageSprite.transform.position = p2;
						
						// Random.Range with ints excludes 4, so the new next object gets level 0
						// to 3.
						int idx = Random.Range(0, 4);
						nextHageSprite.GetComponent<Hage>().setHusahusa(idx);
						hageSpriteChange.setSpriteTo(nextHageSprite, UserData.optionPrivacy ? 5 + idx : idx);
						hageTargetScript = hageSprite.GetComponent<Hage>();
						
						// The level comes from the new current object's sprite, with the privacy
						// offset of 5 removed.
						idx = hageSpriteChange.getSpriteIndex(hageSprite);
						if(idx >= 5) idx -= 5;
						hageLevel = idx;
						difficultySlip = Setting.NORMAL_MODE_DIFFICULTY_SLIPS[hageLevel];
                        if (isPrin) difficultySlip *= .9f;
                        hageWatariCount++;
					}
					borderStatus = BorderStatus.GAME;
					particleKemuri.gameObject.SetActive(false);
					particleKemuri.gameObject.SetActive(true);
                    landingMotionTime = 0;
                    borderSpriteRenderer.sprite = isKani ? borderMotion.kanis[0] : (isPrin ? borderMotion.prins[0] : borderMotion.lands[0]);
                }
			}
            else
            {
                landingMotionTime += Time.deltaTime;
                if (isKani || isPrin)
                {

                }
                else if (landingMotionTime < .05f)
                {
                    borderSpriteRenderer.sprite = borderMotion.jumps[0];
                }
                else if (landingMotionTime < .1f)
                {
                    borderSpriteRenderer.sprite = borderMotion.jumps[1];
                }
                else if (landingMotionTime < .15f)
                {
                    borderSpriteRenderer.sprite = borderMotion.jumps[2];
                }
            }
			
			// Going below FALL_END_Y in the air hands over to FALL, which ends the run on its next
			// frame.
			if(borderSprite.transform.position.y < FALL_END_Y)
			{
				borderStatus = BorderStatus.FALL;
			}
		}
		//落下
		else if(borderStatus == BorderStatus.FALL)
		{
			borderFall += FALL_GRAVITY * Time.deltaTime;
			Vector3 p = borderSprite.transform.position;
			p.y += borderFall * Time.deltaTime;
			borderSprite.transform.position = p;
			
			if(p.y <= FALL_END_Y)
			{
				//BEST
				if(recordTime > UserData.bestTime)
				{
					UserData.bestTime = recordTime;
					bestTimeDisplay.setTime(UserData.bestTime);
					UserData.saveBestTime();
				}

				if(Native.isGameCenterLogin())
				{
					// The leaderboard takes whole milliseconds, so 23.456 s is sent as 23456.
					Native.sendIntScore(Setting.LEADER_BOARD_ID, (int)(UserData.bestTime * 1000));
				}


				borderStatus = BorderStatus.GAMEOVER;

				Setting.showAd(UserData.settingAdCorp);
				Native.setAdPosition(0f, .85f, -2);

                if (isKani) isKani = false;

				//リザルト
				gameoverPanel.gameObject.SetActive(true);
				gameoverPanel.updateContinueButtonSprite(UserData.restCount > 0);
				gameoverPanel.sendCurrentRecord(recordTime);
				gameoverPanel.focusCursor.hide();


				// Only one branch runs per game over. A mission unlock takes precedence over an
				// interstitial ad. The first ad branch fires when continues are used up, and the
				// second when the replay counter reaches zero, which also refills it.
				if(UserData.missionLv == 0 && recordTime >= 20f && UserData.settingEditService != 0)
				{
					UserData.missionLv = 1;
					UserData.saveMissionLv();
					Native.simpleAlert(Setting.UNLOCKED_MESSAGE[0]);

					gameoverPanel.settingPanel.setupMissionWindow();
					gameoverPanel.settingPanel.menuUpdate();
					gameoverPanel.focusCursor.move();
				}
				else if(UserData.missionLv == 2 && recordTime >= 70f)
				{
					UserData.missionLv = 3;
					UserData.saveMissionLv();
					Native.simpleAlert(Setting.UNLOCKED_MESSAGE[2]);

					gameoverPanel.settingPanel.setupMissionWindow();
					gameoverPanel.settingPanel.menuUpdate();
					gameoverPanel.focusCursor.move();
				}
				else if(UserData.restCount <= 0 && UserData.settingEndAd > 0)
				{
					Native.showAdMobInterstitial(Setting.ADMOB_INTERSTITIAL_AD, string.Empty, string.Empty);
				}
				else if (UserData.endAdPlayCount <= 0 && UserData.settingEndAd > 0)
				{
					UserData.endAdPlayCount = UserData.settingEndAd;
					Native.showAdMobInterstitial(Setting.ADMOB_INTERSTITIAL_AD, string.Empty, string.Empty);
				}

				if(UserData.gameMode == UserData.GameMode.NORMAL_MODE)
				{
					hanageCreator.hanageEnabled(false);
				}
			}
		}

		//カメラ移動
		if(gameMode == UserData.GameMode.DATSU_MODE)
		{
			// The camera scrolls 1.5 units per second in DATSU mode during GAME, JUMP, FALL and
			// LEVELUP.
			if (borderStatus == BorderStatus.READY || borderStatus == BorderStatus.SET || borderStatus == BorderStatus.GAMEOVER) return;

			Vector3 camPos = mainCamera.transform.position;
			camPos.x += 1.5f * Time.deltaTime;
			mainCamera.transform.position = camPos;
		}
	}


	/// <summary>
	/// Second half of the level-up hop: changes the face at the top, then drops 2 units back.
	/// iTween calls these callbacks by name, so renaming one breaks the chain.
	/// </summary>
	public void _onCompLevelUpBorderJumpUp()
	{
		
		hanageCreator.changeFace(hageLevel);
		iTween.MoveBy(borderSprite, iTween.Hash("y", -2f, "time", .5f, "oncomplete", "_onCompLevelUpBorderJump", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeInQuad));
	}

	public void _onCompLevelUpBorderJump()
	{
		borderStatus = BorderStatus.GAME;
		// The fade left dummyBg transparent, so full white is restored for the next crossfade.
		dummyBgSprite.GetComponent<SpriteRenderer>().material.color = Color.white;
		dummyBgSprite.SetActive(false);
		lvupImage.SetActive(false);

		if(gameMode == UserData.GameMode.NORMAL_MODE && UserData.optionNenkin)
		{
			privacyBoard.sprite = privacyBoardSprites[hageLevel];
		}
	}

	/// <summary>
	/// The sprite is swapped while the object is off screen at x = -5. It then slides in from x = 5
	/// to 0 over 0.25 s.
	/// </summary>
	public void _onCompHageNextOut()
	{
		int n = UserData.optionPrivacy ? hageLevel + 5 : hageLevel;
		hageSpriteChange.setSpriteTo(hageSprite, n);
		Vector3 p = hageSprite.transform.position;
		p.x = 5;
		hageSprite.transform.position = p;
		iTween.MoveTo(hageSprite, iTween.Hash("x", 0f, "time", .25f, "easetype", iTween.EaseType.easeOutCirc));
	}


	/// <summary>
	/// Replay starts over from level 0 and time 0. Each replay lowers the end-ad counter and
	/// refills the continue count.
	/// </summary>
	public void onPressResultReplayButton()
	{
		// 広告視聴カウントを減らす
		--UserData.endAdPlayCount;
		//広告視聴回数をリセットする
		UserData.restCount = UserData.settingEndAd;
		

		recordTime = 0;
		hageLevel = 0;
		hageWatariCount = 0;
		hageNextLevelTime = Setting.NORMAL_PASS_TIMES[hageLevel];
		difficultySlip = Setting.NORMAL_MODE_DIFFICULTY_SLIPS[hageLevel];
        if (isPrin) difficultySlip *= .9f;
        int n = UserData.optionKinai ? 5 : hageLevel;
		bgSprite.GetComponent<SpriteChange>().setSprite(n);
		hageSpriteChange.setSpriteTo(hageSprite, UserData.optionPrivacy ? 5 + hageLevel : hageLevel);

		_replayOrContinue();
	}

	/// <summary>
	/// Closing the interstitial counts as a continue. Time and level are kept and only the figure
	/// is dropped again.
	/// </summary>
	public void onCloseAdMobInterstitialAd()
	{
		UserData.endAdPlayCount = UserData.settingEndAd;
		--UserData.restCount;
		gameoverPanel.btnContinue.gameObject.SetActive(true);
		_replayOrContinue();
	}

	/// <summary>
	/// Shared by replay and continue. The figure is reset above the object and READY drops it
	/// again.
	/// </summary>
	private void _replayOrContinue(){
		_resetGameProps();
		borderStatus = BorderStatus.READY;
		gameoverPanel.gameObject.SetActive(false);
		timeDisplay.hideNewrecordText();
		if(gameMode == UserData.GameMode.NORMAL_MODE)
		{
			hanageCreator.changeFace(hageLevel);
			hanageCreator.hanageEnabled(true);
			if(UserData.optionNenkin)
			{
				privacyBoard.sprite = privacyBoardSprites[hageLevel];
			}
		}
		else if(gameMode == UserData.GameMode.DATSU_MODE){
			retryDatsuMode ();
		}
		if (UserData.settingBanner == 3) Native.hideAd();
		Native.setAdPosition(0f,1f,-2);
	}

	/// <summary>
	/// Kani mode lasts 10 seconds. It is set after game over, so it applies to the next round, and
	/// _resetGameProps picks its sprite.
	/// </summary>
	public void onShareTwitterOrFacebook(){
		isKani = true;
        kaniTime = 10;
    }

	public void onPressResultCloseSettingButton()
	{
		_updateOptionSetting();
	}

	private void retryDatsuMode()
	{
		// Jumps swap the field references, so the objects are found by name again and put back at
		// -6, 0 and 6 with the camera at 0.
		hageSprite = GameObject.Find("hage");
		nextHageSprite = GameObject.Find("nextHage");
		prevHageSprite = GameObject.Find("prevHage");
		hageTargetScript = hageSprite.GetComponent<Hage>();
		hageTargetScript.setHusahusa(0);
		nextHageSprite.GetComponent<Hage>().setHusahusa(0);
		prevHageSprite.GetComponent<Hage>().setHusahusa(0);

		_setPositionX(hageSprite, 0);
		_setPositionX(nextHageSprite, 6);
		_setPositionX(prevHageSprite,-6);
		_setPositionX(mainCamera,0);

		int n = UserData.optionPrivacy ? 5 : 0;
		hageSpriteChange.setSpriteTo(hageSprite, n);
		hageSpriteChange.setSpriteTo(nextHageSprite, n);
		hageSpriteChange.setSpriteTo(prevHageSprite, n);

		difficultySlip = Setting.NORMAL_MODE_DIFFICULTY_SLIPS[0];
        if (isPrin) difficultySlip *= .9f;

    }

	private void _setPositionX(GameObject target,float x)
	{
		Vector3 p = target.transform.position;
		p.x = x;
		target.transform.position = p; 
	}

	void OnApplicationPause(bool pauseStatus){
		// Runs only on resume. It checks for news when that option is on, then lets the settings
		// panel finish mission actions.
		if (pauseStatus == false) {
			Debug.Log ("onResume");
			if (UserData.optionNews == true) {
				Oshirase.checkNewOshirase ();
				if (gameoverPanel != null)
				if (!UserData.optionNews)
					gameoverPanel.settingPanel.menuUpdate ();
			}
				if (gameoverPanel == null) {
					return;
				}
			if (gameoverPanel.settingPanel.checkMissionCompleteActions ()) {
				gameoverPanel.focusCursor.move ();
			}
		}
	}
}
