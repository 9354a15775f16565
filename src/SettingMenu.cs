/*
 * Drives one settings row: a slide toggle whose knob sits at x of 33 or -33 with a green or red
 * base, and a visibility state tied to mission level. setup decides whether the row is hidden,
 * shown locked or shown unlocked. The toggle button flips the value with a tween and reports it
 * through the delegate given to setChangeButtonCallback.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingMenu : MonoBehaviour {
	private static readonly Color COLOR_ON = new Color(0.219F, 0.701F, 0F, 1F);
	private static readonly Color COLOR_OFF = new Color(1F, 0.25F, 0.25F, 1F);

	public Image descriptionImg;
	public Image checkBasePanel;
	public Image checkPanel;
	public Button checkButton;
	public Sprite unlockedNameSprite;

	private bool _isCheck;
	private string _description;
	private onCallbackChange callbackChange;

	public void setup(bool isCheck, int lockID) {
		_isCheck = isCheck;

		selectCheck(isCheck, false);

		// Rows above the current level stay hidden, the row at the current level shows without its
		// toggle, and lower rows are unlocked. Example: missionLv 2 unlocks lockIDs 0 and 1, shows
		// 2 locked and hides 3 to 5.
		if (UserData.missionLv < lockID) {
			this.gameObject.SetActive(false);
		}
		else if (UserData.missionLv == lockID) {
			this.gameObject.SetActive(true);
			checkBasePanel.gameObject.SetActive(false);
			checkButton.gameObject.SetActive(false);
		}
		else {
			this.gameObject.SetActive(true);
			descriptionImg.sprite = unlockedNameSprite;
			checkBasePanel.gameObject.SetActive(true);
			checkButton.gameObject.SetActive(true);
		}
	}

	public void changeStatus(int lockID) {
		setup(_isCheck, lockID);
	}

	public void selectCheck(bool value, bool animation) {
		_isCheck = value;

		float posX = value ? 33 : -33;
		Color basePanelColor = value ? COLOR_ON : COLOR_OFF;
		Vector2 currentAnchoredPosition = checkPanel.rectTransform.anchoredPosition;

		if (animation) {
			// Stops any tween still running on this object so that two tweens never move the knob
			// at once.
			iTween.Stop(this.gameObject);
			iTween.ValueTo(this.gameObject, iTween.Hash("from", currentAnchoredPosition.x, "to", posX,
				"time", 0.15F,
				"onupdate", "onUpdatePanelMove", "onupdatetarget", this.gameObject));

			// The colour changes at once; only the position animates, over 0.15 s.
			checkBasePanel.color = basePanelColor;
		}
		else {
			currentAnchoredPosition.x = posX;
			checkPanel.rectTransform.anchoredPosition = currentAnchoredPosition;
			checkBasePanel.color = basePanelColor;
		}
	}

	/// <summary>
	/// The tween calls this on each update with the interpolated x; y is left as it is.
	/// </summary>
	public void onUpdatePanelMove(float value) {
		Vector2 currentAnchoredPosition = checkPanel.rectTransform.anchoredPosition;
		currentAnchoredPosition.x = value;
		checkPanel.rectTransform.anchoredPosition = currentAnchoredPosition;
	}

	public void onPressCheckButton() {
		// selectCheck never fires the callback, so code that sets the toggle programmatically does
		// not trigger the change handler.
		selectCheck(!_isCheck, true);
		if (callbackChange != null) {
			callbackChange(_isCheck);
		}
	}

	public bool getCheckValue() {
		return _isCheck;
	}

	public delegate void onCallbackChange(bool value);

	public void setChangeButtonCallback(onCallbackChange callback) {
		callbackChange = callback;
	}

}
