/*
 * Sets up a mission panel for mission number num and handles its two action buttons. Each button
 * marks the mission complete and saves the flag only when UserData.missionLv matches, then opens a
 * URL.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionWindow : MonoBehaviour {
	
	// ミッション記述
	public Image missionCountImage;
	public Image missionDescriptionImage;
	
	public Sprite[] missionCountSprites;
	public Sprite[] missionDescriptionSprites;
	
	// ボタン
	public Button missionReviewBtn;// ミッション1:レビュー
	public Button missionShareBtn;// ミッション3:共有
	
	public Image missionShareCursor;// ミッション3:共有
	public Image missionClickText;// ミッション3:共有

	public void setup(int num){
		
		// Mission 6 has no count image and its description is centred; the others shift the
		// description down 24 to make room.
		if(num == 6){
				missionCountImage.gameObject.SetActive(false);
		} else {
				// The sprite arrays are indexed by num, so they need entries up to it.
				missionCountImage.sprite = missionCountSprites[num];
				missionCountImage.gameObject.SetActive(true);
		}
		
		missionDescriptionImage.sprite = missionDescriptionSprites[num];
		missionDescriptionImage.rectTransform.localPosition = num == 6 ? Vector3.zero : new Vector3(0.0f, -24.0f, 0.0f);
		
		// 表示
		missionReviewBtn.gameObject.SetActive(num == 1);
		
		missionShareBtn.gameObject.SetActive(num == 3);
		missionShareCursor.gameObject.SetActive(num == 3);
		missionClickText.gameObject.SetActive(num == 3);
		
		// The share cursor animates only for mission 3 and is hidden otherwise.
		if(num == 3){
				missionShareCursor.GetComponent<FocusPopAction>().move();
		} else {
				missionShareCursor.GetComponent<FocusPopAction>().hide();
		}
	}
	
	public void onPressReviweBtn(){
			// ミッションが レビューの場合のみクリア
			if (UserData.missionLv == 1) {
					UserData.missionCompleteFlg = true;
					UserData.saveMissionCompleteFlg();
			}
			
			Application.OpenURL (Setting.STORE_URL);
	}
	
	public void onPressShareBtn(){
			// ミッションが　LINEの場合のみクリア
			if(UserData.missionLv == 3){
					UserData.missionCompleteFlg = true;
					UserData.saveMissionCompleteFlg();
			}
			
			Application.OpenURL(Setting.URL_LINE_SHARE + WWW.EscapeURL(Setting.URL_LINE_SHARE_MSG));
	}
}
