/*
 * Shows a time in seconds as minutes, seconds and hundredths on six sprite digits, each taken from
 * numSprites by its digit value, so numSprites must hold the digits 0 to 9 in order.
 */
using UnityEngine;

public class TimeDisplay : MonoBehaviour {
	public SpriteRenderer m1;
	public SpriteRenderer m2;
	public SpriteRenderer s1;
	public SpriteRenderer s2;
	public SpriteRenderer mm1;
	public SpriteRenderer mm2;

	public Sprite[] numSprites;

	public GameObject newRecordText;

	public void Start() {
		newRecordText.SetActive(false);
	}

	public void setTime(float time) {
		int intTime = (int)time;
		float mili = time - intTime;

		// Hundredths are truncated, not rounded: 83.456 gives 45, shown as 4 and 5. Below 10 a
		// leading zero is added, so 7 becomes "07".
		int miliInt = (int)(mili * 100);
		string miliStr = (miliInt < 10) ? "0" + miliInt : "" + miliInt;

		mm1.sprite = numSprites[int.Parse(miliStr.Substring(0, 1))];
		mm2.sprite = numSprites[int.Parse(miliStr.Substring(1, 1))];

		// Example: 83 seconds splits into minute 1 and second 23, displayed as 01 and 23.
		int minute = intTime / 60;
		int sec = intTime - (minute * 60);

		string minuteStr = (minute < 10) ? "0" + minute : "" + minute;
		string secondStr = (sec < 10) ? "0" + sec : "" + sec;

		m1.sprite = numSprites[int.Parse(minuteStr.Substring(0, 1))];
		m2.sprite = numSprites[int.Parse(minuteStr.Substring(1, 1))];
		s1.sprite = numSprites[int.Parse(secondStr.Substring(0, 1))];
		s2.sprite = numSprites[int.Parse(secondStr.Substring(1, 1))];
	}

	public void showNewrecordText() {
		newRecordText.SetActive(true);
	}

	public void hideNewrecordText() {
		newRecordText.SetActive(false);
	}
}
