/*
 * Shows a time in seconds as two-digit minutes, seconds and hundredths, taking each image from
 * numSprites by digit, so the array needs sprites for 0 to 9 in order.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITimeDisplay : MonoBehaviour {
	public Image m1;
	public Image m2;
	public Image s1;
	public Image s2;
	public Image mm1;
	public Image mm2;
	public Sprite[] numSprites;

	public void setTime(float time) {
		int intTime = (int)time;
		float mili = time - intTime;  // 小数点以下
		int mm = (int)(mili * 100);  // 1/100秒(0~99)
		string mms = mm < 10 ? "0"+mm : string.Empty+mm;  // 1桁なら先頭に0を付ける
		mm1.sprite = numSprites[int.Parse(mms.Substring(0, 1))];
		mm2.sprite = numSprites[int.Parse(mms.Substring(1, 1))];

		// For 125.5: hundredths 50, minutes 2, seconds 5, shown as 02 05 50.
		int minute = intTime/60;  // 分
		int sec = intTime-minute*60;  // 秒
		string minutes = minute < 10 ? "0"+minute : string.Empty+minute;  // 1桁なら0を付ける
		string seconds = sec < 10 ? "0"+sec : string.Empty+sec;
		m1.sprite = numSprites[int.Parse(minutes.Substring(0, 1))];
		m2.sprite = numSprites[int.Parse(minutes.Substring(1, 1))];
		s1.sprite = numSprites[int.Parse(seconds.Substring(0, 1))];
		s2.sprite = numSprites[int.Parse(seconds.Substring(1, 1))];
	}
}
