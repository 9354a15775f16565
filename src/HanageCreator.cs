/*
 * Animates nose hair on a face. One hair grows steadily in Update while enabled, and doba spawns a
 * one-second burst of 40 hairs that stretch, hold, shrink and are destroyed. Both use per-face
 * segments: faceID n selects points 2n and 2n+1 of the left and right tables, which have 10 points
 * each, so faceID must be 0 to 4. changeFace resets the single hair, and hanageEnabled pauses its
 * growth.
 */
using UnityEngine;

public class HanageCreator : MonoBehaviour
{
    private static readonly int HANAGES_COUNT = 40;
    private static readonly float DOBATIME_NOBI = 0.1f;
    private static readonly float DOBATIME_WAIT = 0.8f;
    private static readonly float DOBATIME_CHIZIMI = 0.1f;
    private static readonly float DOBA_SCALE_MAX = 2f;

    private UserData.GameMode gameMode;
    public GameObject hanage;
    private SpriteChange spriteChange;
	private float hanageScaleY;
    /// <summary>
    /// Each consecutive pair of points forms one segment under a nostril; the R table gives the
    /// right-side segment for the same face.
    /// </summary>
    private Vector2[] HANAGE_LINES_L = new Vector2[]{
        new Vector2(-0.5f, -1.78f), new Vector2(-0.11f, -1.98f),
        new Vector2(-0.51f, -2.41f), new Vector2(-0.23f, -2.52f), new Vector2( 0.21f, -2.56f), new Vector2( 0.48f, -2.61f),
        new Vector2(-0.54f, -2.77f), new Vector2(-0.08f, -2.79f),
        new Vector2(-0.60f, -2.73f), new Vector2(-0.38f, -2.97f)
    };
    private Vector2[] HANAGE_LINES_R = new Vector2[]{
        new Vector2( 0.43f, -1.95f), new Vector2( 0.75f, -1.72f),
        new Vector2( 0.27f, -2.56f), new Vector2( 0.60f, -2.52f), new Vector2( 1.02f, -2.64f), new Vector2( 1.23f, -2.58f),
        new Vector2( 0.72f, -2.76f), new Vector2( 1.14f, -2.73f),
        new Vector2( 0.38f, -2.88f), new Vector2( 0.60f, -2.82f)
    };
    private GameObject[] hanages;
    private float dobaScaleY;
    private float dobaTime;
    private bool _isHanageEnabled;
   
    private void Start()
	{
        gameMode = UserData.gameMode;
        spriteChange = this.GetComponent<SpriteChange>();
        this._isHanageEnabled = true;
		this.changeFace (0);
	}
    
    private void Update()
    {
		if (_isHanageEnabled) { 
	        // Grows 0.1 in y scale per second while enabled; changeFace sets it back to 0.
	        this.hanageScaleY += Time.deltaTime * 0.1f;
	        var scale = this.hanage.transform.localScale;
	        scale.y = this.hanageScaleY;
	        this.hanage.transform.localScale = scale;
		}

        if (this.hanages != null)
        {
            // Burst timeline from doba: stretch at 10 per second for 0.1 s (capped at 2), hold for
            // 0.8 s, then shrink for 0.1 s (floored at 0). At 1.0 s all 40 hairs are destroyed and
            // the array is cleared, so doba can start again.
            this.dobaTime += Time.deltaTime;
            if (this.dobaTime < DOBATIME_NOBI)
            {
                // 伸びる
                this.dobaScaleY += Time.deltaTime * 10;
                if (this.dobaScaleY > DOBA_SCALE_MAX)
                {
                    this.dobaScaleY = DOBA_SCALE_MAX;
                }
            }
            else if (this.dobaTime < DOBATIME_NOBI + DOBATIME_WAIT)
            {
                // 停止
            }
            else if (this.dobaTime < DOBATIME_NOBI + DOBATIME_WAIT + DOBATIME_CHIZIMI) {
                // 縮む
                this.dobaScaleY -= Time.deltaTime * 10;
                if (this.dobaScaleY < 0)
                {
                    this.dobaScaleY = 0;
                }
            }
            else
            {
                // 完了
                for (var i = 0; i < HANAGES_COUNT; i++)
                {
                    Destroy(this.hanages[i]);
                }
                this.hanages = null;
                return;
            }
            // Every phase except the last applies the shared scale to all 40 hairs.
            for (var i = 0; i < HANAGES_COUNT; i++)
            {
                var scale = this.hanages[i].transform.localScale;
                scale.y = this.dobaScaleY;
                this.hanages[i].transform.localScale = scale;
            }
        }
        
    }


	public void changeFace(int faceID)
	{
		this.hanageScaleY = 0;
		// The integer overload of Random.Range gives a tilt of -10 to 9 degrees.
		this.hanage.transform.eulerAngles = new Vector3(0, 0, Random.Range(-10, 10));
		this.hanage.transform.localScale = new Vector3(1, this.hanageScaleY, 1);
		
		var pos = this.hanage.transform.localPosition;
		// Chooses the left or right segment with equal chance and puts the hair at its midpoint.
		if (Random.value < 0.5f) {
			pos.x = (this.HANAGE_LINES_L[faceID * 2].x + this.HANAGE_LINES_L[faceID * 2 + 1].x) / 2;
			pos.y = (this.HANAGE_LINES_L[faceID * 2].y + this.HANAGE_LINES_L[faceID * 2 + 1].y) / 2;
		} else {
			pos.x = (this.HANAGE_LINES_R[faceID * 2].x + this.HANAGE_LINES_R[faceID * 2 + 1].x) / 2;
			pos.y = (this.HANAGE_LINES_R[faceID * 2].y + this.HANAGE_LINES_R[faceID * 2 + 1].y) / 2;
		}
		this.hanage.transform.localPosition = pos;
	}

	public void doba(int faceID)
	{
		// A running burst is left to finish, and the call is ignored rather than restarting it.
		if (this.hanages != null)
		{
			// 上書きはしない
			return;
		}
		this.hanages = new GameObject[HANAGES_COUNT];
		this.dobaScaleY = 0;
		this.dobaTime = 0;
		var pos = new Vector3(); 
		var lineLStart = this.HANAGE_LINES_L[faceID * 2];
		var lineLEnd = this.HANAGE_LINES_L[faceID * 2 + 1];
		var lineRStart = this.HANAGE_LINES_R[faceID * 2];
		var lineREnd = this.HANAGE_LINES_R[faceID * 2 + 1];
		var diffL = lineLEnd - lineLStart;
		var diffR = lineREnd - lineRStart;
		for (int i = 0; i < HANAGES_COUNT; i++) {
			// The first 20 hairs land at random points along the left segment and the other 20
			// along the right, at z -4, starting at scale 0.
			if (i < HANAGES_COUNT / 2) {
				float r = Random.value;
				pos.x = lineLStart.x + diffL.x * r;
				pos.y = lineLStart.y + diffL.y * r;
				pos.z = -4;
			} else {
				float r = Random.value;
				pos.x = lineRStart.x + diffR.x * r;
				pos.y = lineRStart.y + diffR.y * r;
				pos.z = -4;
			}
			var p = (GameObject)Instantiate (Resources.Load ("Hanage"));
			p.transform.parent = this.gameObject.transform;
			p.transform.localPosition = pos;
			p.transform.eulerAngles = new Vector3 (0, 0, Random.Range (-30, 30));
			p.transform.localScale = new Vector3 (1, this.dobaScaleY, 1);
			// Each hair gets one of 12 random sprites, 0 to 11, through SpriteChange.
			this.spriteChange.setSpriteTo(p, Random.Range(0, 12));
			this.hanages [i] = p;
		}
	}

	public void hanageEnabled(bool value)
	{
		_isHanageEnabled = value;
	}
}
