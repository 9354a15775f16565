/*
 * Drives the game-over screen. setup wires the settings panel and hides the overlays.
 * updateContinueButtonSprite and sendCurrentRecord store state that later button handlers read,
 * and each handler either calls a native helper or invokes a delegate its owner assigns. Native
 * results come back as key:value pairs joined by '&', which the two callback methods parse.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameoverPanel : MonoBehaviour
{
    public Sprite btnContinueSprite;
    public Sprite btnTitleSprite;
    public Sprite btnContinueEnSprite;
    public Sprite btnTitleEnSprite;
    public SettingPanel settingPanel;
    public LoginBonusPanel loginBonusPanel;
    public FocusPopAction focusCursor;
    public Button btnContinue;
    public Button btnSetting;
    public Button btnTwitter;
    public Button btnFacebook;
    public Image kaniImg;
    public Image shareImage;

    /// <summary>
    /// Owner-supplied callbacks that the handlers invoke directly, so they must be assigned before
    /// the buttons can be pressed.
    /// </summary>
    public delegate void onPressBtnCallback();
    public onPressBtnCallback callbackReplay;
    public onPressBtnCallback callbackCloseSetting;
    public onPressBtnCallback callbackCloseAdmobInterstitial;
    public onPressBtnCallback callbackShareTwitterOrFacebook;
    private float _recordTime;
    private bool _isShowContinueButton;

    public void setup()
    {
        settingPanel.setup();
        settingPanel.setupLoginBonusPanel(this.loginBonusPanel);
        settingPanel.setBackButtonCallback(onPressCloseSettingButton);

        this.kaniImg.gameObject.SetActive(false);
        this.loginBonusPanel.gameObject.SetActive(false);

        settingPanel.setupLoginBonusPanel(this.loginBonusPanel);

        // The setting button appears only when settingEditService is 1, while the share image
        // shows for any nonzero value.
        this.btnSetting.gameObject.SetActive(UserData.settingEditService == 1);
        this.shareImage.gameObject.SetActive(UserData.settingEditService != 0);
        // Outside Japanese, both share buttons move to local y = -100 and keep their x and z.
        if (!Language.isJp())
        {
            var pos = this.btnTwitter.GetComponent<RectTransform>().localPosition;
            pos.y = -100;
            this.btnTwitter.GetComponent<RectTransform>().localPosition = pos;
            pos = this.btnFacebook.GetComponent<RectTransform>().localPosition;
            pos.y = -100;
            this.btnFacebook.GetComponent<RectTransform>().localPosition = pos;
        }
    }

    /// <summary>
    /// value picks the continue or title sprite for the current language. It is also kept for
    /// onPressContinueButton, so the button's picture and its action stay in step.
    /// </summary>
    public void updateContinueButtonSprite(bool value)
    {
        _isShowContinueButton = value;
        if (Language.isJp()) { 
            this.btnContinue.GetComponent<Image>().sprite = value ? btnContinueSprite : btnTitleSprite;
        }
        else
        {
            this.btnContinue.GetComponent<Image>().sprite = value ? btnContinueEnSprite : btnTitleEnSprite;
        }
    }

    public void sendCurrentRecord(float recordTime)
    {
        this._recordTime = recordTime;
    }

    public void onPressReplayButton()
    {
        this.kaniImg.gameObject.SetActive(false);
        callbackReplay();
    }
    public void onPressContinueButton()
    {
        if (_isShowContinueButton)
        {
            this.kaniImg.gameObject.SetActive(false);
            // The native side answers by sending to this GameObject's name and the method named
            // here, so the string must match _onCloseAdMobInterstitialAd.
            Native.showAdMobInterstitial(Setting.ADMOB_INTERSTITIAL_AD, base.name, "_onCloseAdMobInterstitialAd");
        }
        else
        {
            Application.LoadLevel("title");
        }
    }
    public void _onCloseAdMobInterstitialAd(string rtn)
    {
        bool success = false;
        // Each pair must contain a ':'. A later 'success' pair overrides an earlier one, and only
        // "1" counts: "success:1" calls back, while "success:0" or no such key shows the alert.
        foreach (string pair in rtn.Split('&'))
        {
            string[] kv = pair.Split(':');
            string key = kv[0];
            string value = kv[1];
            if (key=="success")
                success = (value=="1");
        }
        if (success)
        {
            callbackCloseAdmobInterstitial();
        }
        else
        {
            Native.simpleAlert("Ad load error.");
        }
    }
    public void onPressShareFBButton()
    {
        _shareText(false);
    }
    public void onPressShareTWButton()
    {
        _shareText(true);
    }
    private void _shareText(bool isTwitter)
    {
        string type = isTwitter ? "twitter" : "facebook";
        // Splits the time into whole seconds and two truncated hundredths. For 2.0625, recordInt
        // is 2 and (int)206.25 - 200 = 6, padded to "06", so the message shows 2.06.
        int recordInt = (int)this._recordTime;
        int recordFrac = (int)(this._recordTime * 100) - recordInt * 100;
        var recordFracString = recordFrac < 10 ? "0" + recordFrac : "" + recordFrac;
        string url = "\nhttp://games.example/hagame/ ";
        string message = Language.isJp() ? "ハゲームＨＧで" + recordInt + "秒" + recordFracString + "を達成しました。" + url : "My score is " + recordInt + "." + recordFracString + " seconds on bald head!" + url;
        Native.shareText(type, message);
        // The image and the share callback fire as soon as the share is requested, before any
        // result reaches onCallbackShareAction.
        this.kaniImg.gameObject.SetActive(true);
        this.callbackShareTwitterOrFacebook();
    }
    public void onCallbackShareAction(string rtn)
    {
        bool success = false;
        foreach (string pair in rtn.Split('&'))
        {
            string[] kv = pair.Split(':');
            string key = kv[0];
            string value = kv[1];
            // Same parsing as the ad callback, but keyed on 'result'.
            if (key == "result")
                success = (value=="1");
        }
        if (success) { 
            this.kaniImg.gameObject.SetActive(true);
            this.callbackShareTwitterOrFacebook();
        }
    }
    public void onPressRankingButton()
    {
        if (Native.isGameCenterLogin())
        {
            Native.showRanking(Setting.LEADER_BOARD_ID);
        }
        else
        {
            Native.simpleAlert("Please login GameCenter!");
        }
    }
    public void onPressMoreAppsButton()
    {
        // 1 shows a Nend interstitial, 2 opens the apps page with the developer id appended, and
        // any other value does nothing.
        if (UserData.settingMoreApps == 1)
        {
            Native.showNendInterstitial();
        }
        else if (UserData.settingMoreApps == 2)
        {
            Application.OpenURL(Setting.GARRENO_APPS_URL + UserData.settingDevId);
        }
    }
    public void onPressSettingButton()
    {
        this.settingPanel.show();
        Native.setAdPosition(0, 1, -2);
        Setting.showNendIcon();
    }
    public void onPressCloseSettingButton()
    {
        // The panel's edits go into UserData before saving, so the saved options include them.
        this.settingPanel.userDataApply();
        UserData.saveOptions();
        this.settingPanel.hide();
        Native.setAdPosition(0, 0.85f, -2);
        Native.hideNendIcon();
        this.callbackCloseSetting();
    }
}
