/*
 * Shows a login stamp card and animates the next stamp. setup shows the stamps already earned, and
 * a zero-distance iTween move then acts as a 0.6 second delay before onCompWait. onCompWait
 * bounces the chosen stamp from scale 0.6 to 0.2, after which onCompStamp unlocks closing and
 * reports the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginBonusPanel : MonoBehaviour {

	public GameObject stamp1;
    public GameObject stamp2;
    public GameObject stamp3;
    public GameObject stamp4;
    public GameObject stamp5;
    public GameObject stamp6;
    public GameObject stamp7;
    public Button btnClose;
	
	private int _stampNum;
	private onCallbackStomping _callbackStomp;
	public delegate void onCallbackStomping(int num);
	
	private bool closeBtnLock;
	
	private GameObject sprite;
	
    // Use this for initialization
    void Start () {
    }
	
	public void setup(int stampNum, onCallbackStomping callback){
			// スタンプ数初期化
			_stampNum = stampNum;
			// コールバック初期化
			_callbackStomp = callback;
			
			closeBtnLock = true;
			
			// スタンプ非表示
			stamp1.SetActive(stampNum > 0);
			stamp2.SetActive(stampNum > 1);
			stamp3.SetActive(stampNum > 2);
			stamp4.SetActive(stampNum > 3);
			stamp5.SetActive(stampNum > 4);
			stamp6.SetActive(stampNum > 5);
			stamp7.SetActive(stampNum > 6);
			
			sprite = null;
			if(stampNum == 0)sprite = stamp1;
			else if(stampNum == 1)sprite = stamp2;
			else if(stampNum == 2)sprite = stamp3;
			else if(stampNum == 3)sprite = stamp4;
			else if(stampNum == 4)sprite = stamp5;
			else if(stampNum == 5)sprite = stamp6;
			else if(stampNum == 6)sprite = stamp7;
			
			iTween.MoveBy(gameObject, iTween.Hash("x", 0, "time", 0.6f, "oncomplete", "onCompWait", "oncompletetarget", gameObject));
	}
	
	public void onCompWait(){
			sprite.transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
			sprite.SetActive(true);
			iTween.ScaleTo(sprite, iTween.Hash("scale", new Vector3(0.2f, 0.2f, 1.0f), "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce, "oncomplete", "onCompStamp", "oncompletetarget", gameObject));
	}
	
	public void onCompStamp(){
			closeBtnLock = false;
			// The callback receives the stampNum passed to setup.
			_callbackStomp(_stampNum);
	}

    // Update is called once per frame
    void Update () {
    }
	
	public void onPressCloseBtn(){
			// Closing stays locked from setup until the stamp animation finishes.
			if(closeBtnLock) return;
			gameObject.SetActive(false);
	}
}
