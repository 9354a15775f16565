/*
 * Runs the settings screen: six SettingMenu rows with lockIDs 0 to 5 bound to UserData options,
 * the mission window, and the notification opt-in flow. checkMissionCompleteActions advances
 * mission progress, and menuUpdate rebuilds the rows. Only the notification row is acted on the
 * moment it changes, through Oshirase; userDataApply copies the other five to UserData.
 * setupLoginBonusPanel must supply the panel before level 4 checks run.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : MonoBehaviour {
	public GameObject oshirasePanel;
	public SettingMenu settingMenuPrivacyMode;
	public SettingMenu settingMenuKinaiMode;
	public SettingMenu settingMenuNotificationMode;
	public SettingMenu settingMenuNenkinMode;
	public SettingMenu settingMenuSleepMode;
	public SettingMenu settingMenuScalpMode;

	public MissionWindow missionWindow;

	private onPressBackButton _onPressBackButtonCallback;
	public delegate void onPressBackButton();

	private LoginBonusPanel loginBonusPanel;

	private void Start() {
	}

	public void setup() {
		settingMenuPrivacyMode.setup(UserData.optionPrivacy, 0);
		settingMenuKinaiMode.setup(UserData.optionKinai, 1);
		settingMenuNotificationMode.setup(UserData.optionNews, 2);
		settingMenuNenkinMode.setup(UserData.optionNenkin, 3);
		settingMenuSleepMode.setup(UserData.optionOyasumi, 4);
		settingMenuScalpMode.setup(UserData.optionSkullprin, 5);

		// This callback saves optionNews itself, which is why userDataApply leaves that option
		// out.
		settingMenuNotificationMode.setChangeButtonCallback(onChangeSettingMenuOshirase);

		missionWindow.setup(UserData.missionLv);

		oshirasePanel.SetActive(false);

		hide();
	}

	public void setupLoginBonusPanel(LoginBonusPanel panel) {
		loginBonusPanel = panel;
	}

	public void setBackButtonCallback(onPressBackButton callback) {
		_onPressBackButtonCallback = callback;
	}

	public void show() {
		this.gameObject.SetActive(true);
	}

	public void hide() {
		this.gameObject.SetActive(false);
	}

	public void setupMissionWindow() {
		missionWindow.setup(UserData.missionLv);
	}

	public void menuUpdate() {
		settingMenuPrivacyMode.setup(UserData.optionPrivacy, 0);
		settingMenuKinaiMode.setup(UserData.optionKinai, 1);
		settingMenuNotificationMode.setup(UserData.optionNews, 2);
		settingMenuNenkinMode.setup(UserData.optionNenkin, 3);
		settingMenuSleepMode.setup(UserData.optionOyasumi, 4);
		settingMenuScalpMode.setup(UserData.optionSkullprin, 5);
	}

	public void changeMenuStatus() {
		// Keeps each row's current toggle value and reapplies only visibility, whereas menuUpdate
		// reloads the values from UserData.
		settingMenuPrivacyMode.changeStatus(0);
		settingMenuKinaiMode.changeStatus(1);
		settingMenuNotificationMode.changeStatus(2);
		settingMenuNenkinMode.changeStatus(3);
		settingMenuSleepMode.changeStatus(4);
		settingMenuScalpMode.changeStatus(5);
	}

	public void userDataApply() {
		UserData.optionPrivacy = settingMenuPrivacyMode.getCheckValue();
		UserData.optionKinai = settingMenuKinaiMode.getCheckValue();
		UserData.optionNenkin = settingMenuNenkinMode.getCheckValue();
		UserData.optionOyasumi = settingMenuSleepMode.getCheckValue();
		UserData.optionSkullprin = settingMenuScalpMode.getCheckValue();
	}

	public void onPressedBackButton() {
		// The delegate is invoked without a null check, so setBackButtonCallback must be called
		// first.
		_onPressBackButtonCallback();
	}

	public bool checkMissionCompleteActions() {
		bool isUpdateSetting = false;

		// Only levels 1 and 3 are promoted here; the flag is cleared and both values are saved
		// together so that a later check does not promote again.
		if (UserData.missionCompleteFlg) {
			if (UserData.missionLv == 1) {
				Native.simpleAlert(Setting.UNLOCKED_MESSAGE[1]);
				UserData.missionLv = 2;
				UserData.missionCompleteFlg = false;
				UserData.saveMissionLv();
				UserData.saveMissionCompleteFlg();
				setupMissionWindow();
				isUpdateSetting = true;
			}
			else if (UserData.missionLv == 3) {
				Native.simpleAlert(Setting.UNLOCKED_MESSAGE[3]);
				UserData.missionLv = 4;
				UserData.missionCompleteFlg = false;
				UserData.saveMissionLv();
				UserData.saveMissionCompleteFlg();
				setupMissionWindow();
				isUpdateSetting = true;

				// Starting the daily check here begins the stamp count that level 4 reads below.
				UserData.startEveryDayCheck();
			}
		}

		if (isUpdateSetting) {
			menuUpdate();
		}

		if (UserData.missionLv == 4) {
			// A positive stamp count opens the login bonus panel, which calls
			// onCallbackLoginBonusStomp once its stamp is shown.
			int stampCount = UserData.checkEveryDay();

			// debug
			if (stampCount > 0) {
				Debug.Log("show LoginBonus");
				loginBonusPanel.setup(stampCount, onCallbackLoginBonusStomp);
				loginBonusPanel.gameObject.SetActive(true);
			}

			// Six stamps are needed, or one in debug. The alert and the window refresh happen in
			// onCallbackLoginBonusStomp when the panel reports the same count.
			int requestStampNum = Setting.debugRenzokuPlay2Day ? 1 : 6;

			if (stampCount == requestStampNum) {
				UserData.missionLv = 5;
				UserData.saveMissionLv();
				isUpdateSetting = true;
			}
		}

		return isUpdateSetting;
	}

	public void onCallbackLoginBonusStomp(int stampCount) {
		int requestStampNum = Setting.debugRenzokuPlay2Day ? 1 : 6;
		if (stampCount == requestStampNum) {
			Native.simpleAlert(Setting.UNLOCKED_MESSAGE[4]);
			setupMissionWindow();
			menuUpdate();
		}
	}

	public void onChangeSettingMenuOshirase(bool value) {
		if (value) {
			// The first opt-in shows a confirmation panel and hides the icon ad behind it; after
			// that the toggle schedules notifications directly.
			if (UserData.isFirstOshiraseBoot) {
				oshirasePanel.SetActive(true);
				Native.hideNendIcon();
			}
			else {
				_setOshiraseNotifications();
			}
		}
		else {
			// Turning the option off clears scheduled notifications through Oshirase before the
			// option is saved as false.
			Oshirase.resetAll();
			UserData.optionNews = false;
			UserData.saveOptionNews();
		}
	}

	public void onPressOshiraseNoButton() {
		// Declining reverts the toggle without firing its callback, so optionNews keeps its
		// previous value.
		settingMenuNotificationMode.selectCheck(false, true);
		oshirasePanel.SetActive(false);
		Setting.showNendIcon();
	}

	public void onPressOshiraseYesButton() {
		UserData.isFirstOshiraseBoot = false;
		UserData.saveIsFirstOshiraseBoot();

		onCallbackSetupLocalNotification(string.Empty);
	}

	public void onCallbackSetupLocalNotification(string msg) {
		oshirasePanel.SetActive(false);
		Setting.showNendIcon();

		_setOshiraseNotifications();
	}

	private void _setOshiraseNotifications() {
		// With all 32 messages delivered, an empty notification is scheduled instead of the next
		// message.
		bool isSuccess = Oshirase.create(UserData.haveOshirase>=32);

		if (isSuccess) {
			UserData.optionNews = true;
			UserData.saveOptionNews();
		}
		else {
			// Oshirase.create returns false when the OS permission is off; the toggle then slides
			// back to off.
			settingMenuNotificationMode.selectCheck(false, true);
		}
	}
}
