/*
 * Runs a balancing minigame as a state machine stepped in Update. The player drops toward a round
 * head while device tilt steers it; in the normal mode it slides off after landing, and in the
 * clear mode it must stay balanced on top for GAME_TIME seconds. Tilt is summed into borderBalance
 * and integrated into borderCenter, which becomes an x position while landing and an angle around
 * the head during GAME. Every failure path calls _resetGameProps, returns the player to the origin
 * and goes back to LANDING.
 */
using UnityEngine;

public class HGMain: MonoBehaviour
{
	private static readonly float ACCELERO_INTERVAL = 0.15f;
	private static readonly float HAGE_R = 3.0f;
	private static readonly float LOSTCONTROL_AREA_X = 2.3f;
	private static readonly float OUT_OF_AREA_X = 4.5f;
	private static readonly float OUT_OF_AREA_Y = -6.0f;
	private static readonly float AD_CHANGER_Y = 1.5f;
	private static readonly float GAME_TIME = 3.0f;
	private static readonly float PI_HALF = Mathf.PI * 0.5f;
	private static readonly float FALL_GRAVITY = -30.0f;

	private enum Status{
		LANDING, LOST_CONTROL, LANDING_WAIT, SLIP, GAME, CLEAR, FALL
	}
	private GameObject hageSprite;
	private GameObject playerSprite;
	private TimeDisplay timeDisplay;
	private GameObject gokouSprite;
	private ParticleSystem particleKemuri;
	private Status status;
	private float borderCenter;
	private float borderBalance;
	private float acceleroTime;
	private float difficultySlip;
	private float playerAngZ;
	private Vector3 groundPos;
	private float statusTime;
	private bool clearFlg;
	private float slipMoveX;
	private float slipRad;
	private float borderFall;

	// Use this for initialization
	void Start ()
	{
        // Banner settings below 3 show the 320x100 ad; any other value hides ads.
        if (UserData.settingBanner < 3) {
            Native.showAdMob320x100Ad(Setting.ADMOB_320x100_AD_UNIT_ID, 0.7f);
        } else {
            Native.hideAd();
        }

        this.hageSprite = GameObject.Find ("hage");
		this.playerSprite = GameObject.Find ("player");
		this.timeDisplay = GameObject.Find("TimeDisplay").GetComponent<TimeDisplay> ();
		this.gokouSprite = GameObject.Find ("gokou");
		this.particleKemuri = GameObject.Find ("ParticleKemuri").GetComponent<ParticleSystem> ();
		
		this.groundPos = this.hageSprite.transform.position;
		// Clear mode needs missionLv 5 or more and both other modes played; a debug setting forces
		// it on.
		this.clearFlg = UserData.missionLv >= 5 && UserData.playedDatsu && UserData.playedIku;
		if (Setting.debugHGModeClearFlg) {
			this.clearFlg = true;
		}
		this._resetGameProps ();
		this.timeDisplay.gameObject.SetActive (false);
		this.gokouSprite.SetActive (false);
		this.particleKemuri.gameObject.SetActive (false);
		this.status = Status.LANDING;
	}

	private void _resetGameProps(){
		this.borderCenter = 0f;
		this.borderBalance = 0f;
		// Starting at the full interval makes the first accelerometer sample happen on the first
		// frame.
		this.acceleroTime = ACCELERO_INTERVAL;
		this.difficultySlip = 0.01f;
		this.playerAngZ = 0f;
	}

	private void Update(){
		if (Input.GetKey (KeyCode.Escape)) {
			this.onPressBackButton();
			return;
		}
		if (this.status == Status.LANDING) {
			this.acceleroTime += Time.deltaTime;
			// Tilt is sampled every 0.15 s and added rather than assigned, so borderBalance holds
			// the sum of all samples since the last reset.
			if (this.acceleroTime >= ACCELERO_INTERVAL) {
				this.acceleroTime -= ACCELERO_INTERVAL;
				this.borderBalance += Input.acceleration.x;
			}
		}

		if (this.status == Status.LANDING) {
			this.borderCenter += this.borderBalance * Time.deltaTime * 60;
			// Feeds borderCenter back into itself. At 60 fps with difficultySlip 0.01, it grows 1%
			// per frame even with zero balance, so the player must keep correcting.
			this.borderCenter += this.borderCenter * Time.deltaTime * 60 * this.difficultySlip;
			var basePlayerPos = this.playerSprite.transform.position;
			var pos = this.playerSprite.transform.position;
            // x座標は 回転中心角度×半径r 1/100の値
            pos.x = this.borderCenter * (1 / 100.0f);
            pos.y -= Time.deltaTime * 0.1f;		// 重力
            this.playerSprite.transform.position = pos;
			// Past x ±2.3, control is lost, and borderBalance is pushed to at least 1 outward so
			// LOST_CONTROL carries the player further away.
			if (pos.x > LOSTCONTROL_AREA_X || pos.x < -LOSTCONTROL_AREA_X) {
				this.status = Status.LOST_CONTROL;
				if (pos.x > 0f) {
					if (this.borderBalance < 1) {
						this.borderBalance = 1;
					}
				} else {
					if (this.borderBalance > -1) {
						this.borderBalance = -1;
					}
				}
                return;
			}
			this.playerAngZ += this.borderBalance * 0.1f;
			pos = this.playerSprite.transform.eulerAngles;
            pos.z = this.playerAngZ;
			this.playerSprite.transform.eulerAngles = pos;


			// プレイヤーが地面に当たっていないか判定
			var crossPoints = GetCrossLineAndCircle.get(basePlayerPos, this.playerSprite.transform.position, this.groundPos, HAGE_R);
			if (crossPoints.Length > 0) {
				// 出発座標から最も近い交点Aを座標に設定して
				this.playerSprite.transform.position = new Vector3(crossPoints[0].x, crossPoints[0].y, this.playerSprite.transform.position.z);
				pos = this.playerSprite.transform.eulerAngles;
				pos.z = 0;
				this.playerSprite.transform.eulerAngles = pos;

				// パーティクル再生
				this.particleKemuri.gameObject.SetActive(false);
				this.particleKemuri.gameObject.SetActive(true);

				if (clearFlg) {
					// クリアモードの場合
					this.timeDisplay.gameObject.SetActive(true);
					this.timeDisplay.setTime(GAME_TIME);
					// Converts the landing angle, measured from +x, into borderCenter so that
					// GAME's borderCenter / 30 is the angle from the top. Landing at 45° gives
					// about 23.6, and GAME then places the player at x = sin(0.785) * 3 ≈ 2.12.
					var radian = Mathf.Atan2(this.playerSprite.transform.position.y - this.groundPos.y, this.playerSprite.transform.position.x - this.groundPos.x);
					this.borderCenter = -(radian - HGMain.PI_HALF) * 30;
					this.status = Status.LANDING_WAIT;	// 待機状態に遷移
					this.statusTime = 0.5f;
				} else {
					// 普通のモードはここでスライドモードに入る
					this.slipMoveX = this.playerSprite.transform.position.x > 0 ? 1 : -1;
					this.status = Status.SLIP;
					this.statusTime = 2.0f;
				}
			}
		}
		else if (this.status == Status.LOST_CONTROL) {
			var pos = this.playerSprite.transform.eulerAngles;
			pos.z += Time.deltaTime * 100;
            this.playerSprite.transform.eulerAngles = pos;
			
			// Moves sideways at twice the landing rate while spinning 100° per second.
			this.borderCenter += this.borderBalance * Time.deltaTime * 120;
            pos = this.playerSprite.transform.position;
			pos.x = this.borderCenter * (1 / 100.0f);
			this.playerSprite.transform.position = pos;

			// X座標が一定以上行ったら初期状態に戻す
			if (pos.x > OUT_OF_AREA_X || pos.x < -OUT_OF_AREA_X) {
				this._resetGameProps();
				this.playerSprite.transform.position = new Vector3(0, 0, 0);
				this.playerSprite.transform.eulerAngles = new Vector3();
				this.status = Status.LANDING;
                return;
			}
		}
		else if (this.status == Status.LANDING_WAIT) {
			this.statusTime -= Time.deltaTime;
			if (this.statusTime < 0) {
				// After the 0.5 s pause, balance is cleared so tilt from landing does not carry
				// into the timed stage.
				this.borderBalance = 0;
				this.acceleroTime = ACCELERO_INTERVAL;
				this.status = Status.GAME;
				this.statusTime = GAME_TIME;
			}
		}
		else if (this.status == Status.SLIP) {
			var pos = this.playerSprite.transform.position;
			pos.x += this.slipMoveX * 6.0f * Time.deltaTime;
			this.playerSprite.transform.position = pos;
			
			pos = this.playerSprite.transform.eulerAngles;
			pos.z += this.slipMoveX * 360 * Time.deltaTime;
			this.playerSprite.transform.eulerAngles = pos;

			float playerX = this.playerSprite.transform.position.x;
			if (playerX > OUT_OF_AREA_X || playerX < -OUT_OF_AREA_X) {
				this._resetGameProps();
				this.playerSprite.transform.position = new Vector3(0, 0, 0);
				this.playerSprite.transform.eulerAngles = new Vector3();
				this.status = Status.LANDING;
			}
		}
		else if (this.status == Status.GAME) {
			// The countdown reaching zero clears the stage; the only way to fail is tipping past
			// ±π/2 before that.
			this.statusTime -= Time.deltaTime;
			if (this.statusTime > 0) {
				this.timeDisplay.setTime (this.statusTime);
			} else {
				this.gokouSprite.SetActive(true);
				this.timeDisplay.gameObject.SetActive(false);
				this.particleKemuri.gameObject.SetActive(false);
				this.status = Status.CLEAR;
				this.statusTime = 1f;
                return;
			}
			this.acceleroTime += Time.deltaTime;
			if (this.acceleroTime >= ACCELERO_INTERVAL) {
				this.acceleroTime -= ACCELERO_INTERVAL;
				this.borderBalance += Input.acceleration.x;
			}
			this.borderCenter += this.borderBalance * Time.deltaTime * 60;
			this.borderCenter += this.borderCenter * Time.deltaTime * 60 * this.difficultySlip;
			var basePlayerPos = this.playerSprite.transform.position;
			var pos = this.playerSprite.transform.position;
            // Reaching ±π/2, the side of the head, counts as a fall, and the angle is clamped
            // there.
            float radian = this.borderCenter / 30;
            bool isFalled = false;
			if (radian > PI_HALF || radian < -PI_HALF) {
				radian = radian > PI_HALF ? PI_HALF : -PI_HALF;
				isFalled = true;
			}
			// Sin for x and cos for y keep the player on the head's circle of radius HAGE_R, with
			// the angle measured clockwise from the top.
			pos.x = this.hageSprite.transform.position.x + Mathf.Sin (radian) * HAGE_R;
			pos.y = this.hageSprite.transform.position.y + Mathf.Cos (radian) * HAGE_R;
            this.playerSprite.transform.position = pos;
			if (isFalled) {
                this.timeDisplay.gameObject.SetActive(false);
				// The last frame's displacement, negated, becomes the starting downward speed of
				// the fall.
				this.borderFall = -Vector3.Distance(basePlayerPos, pos);
				this.status = Status.FALL;
			}

		}
		else if (this.status == Status.FALL) {
			// Gravity of -30 per second squared accelerates borderFall until y reaches -6.
			this.borderFall += HGMain.FALL_GRAVITY * Time.deltaTime;
			var pos = this.playerSprite.transform.position;
			pos.y += this.borderFall * Time.deltaTime;

			this.playerSprite.transform.position = pos;
            
			if (pos.y <= OUT_OF_AREA_Y) {
			    this.particleKemuri.gameObject.SetActive(false);
                this._resetGameProps();
                this.playerSprite.transform.position = new Vector3(0, 0, 0);
                this.playerSprite.transform.eulerAngles = new Vector3();
                this.status = Status.LANDING;
            }
        }
        else if (this.status == Status.CLEAR) {
			var pos = this.gokouSprite.transform.eulerAngles;
			pos.z += -20 * Time.deltaTime;
            this.gokouSprite.transform.eulerAngles = pos;
			
			// statusTime crosses below 0 exactly once, so the unlock check runs on a single frame.
			if (this.statusTime >= 0) {
				this.statusTime -= Time.deltaTime;
				if (this.statusTime < 0) {
					// Only a player at missionLv 5 is raised to 6 and shown the unlock message.
					if (UserData.missionLv == 5) {
						UserData.missionLv = 6;
						UserData.saveMissionLv();
						Native.simpleAlert(Setting.UNLOCKED_MESSAGE[5]);
					}
				}
			}
		}
	}

	public void onPressBackButton()
	{
        // Escape in Update also routes here, removing the banner before the title scene loads.
        Native.removeAdMob320x100Ad();
        Application.LoadLevel("title");
	}
    
    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            // バックグラウンドからの起動
            if (UserData.optionNews)
            {
                Oshirase.checkNewOshirase();
            }
            // Debug-only shortcuts. The first raises missionLv 4 to 5; the second marks notices up
            // to 7 as seen and unlocks both other modes. At most one runs per resume.
            if (Setting.debugWeekPlay && UserData.missionLv == 4)
            {
                UserData.missionLv = 5;
                UserData.saveMissionLv();
                Native.simpleAlert("(Debug)" + Setting.UNLOCKED_MESSAGE[4]);
            }
            else if (Setting.debugWeekPlay && UserData.haveOshirase < 7 && UserData.optionNews)
            {
                UserData.haveOshirase = 7;
                UserData.saveHaveOshirase();
                UserData.unlockDatsuMode();
                UserData.unlockIkuMode();
                Oshirase.create(false);
                Native.simpleAlert("(Debug)お知らせ７まで見たことにしました。一度再起動してください。");
            }
        }
    }
}
