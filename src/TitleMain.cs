/*
 * Drives the title screen. On the first launch in a process it loads saved data, sets up native
 * ads and login, hides the menu and downloads the settings XML. It then copies the values for item
 * version "1.0" and the device language into UserData before showing the menu. Because firstBoot
 * is static, later visits skip the download and go straight to _onCompleteSettingXML. Mode buttons
 * set UserData.gameMode and run a 0.4 second iTween on the chosen image before the "game" scene
 * loads, and resuming the app reruns the daily, mission and news checks.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TitleMain : MonoBehaviour {

	public GameObject uiPanel;
	public Image startButtonImg;
	public Image datsuModeButtonImg;
	public Image ikuModeButtonImg;

	public GameObject settingButton;
	public GameObject hgButton;
	public SettingPanel settingPanel;
	public LoginBonusPanel loginBonusPanel;

	public UITimeDisplay bestTimeDisplay;

	public Text debugText;

	public FocusPopAction focusCursor;

	/// <summary>
	/// Static, so it survives scene reloads; it stays true until the first _onCompleteSettingXML
	/// finishes, and while true the download and one-time native setup run.
	/// </summary>
	private static bool firstBoot = true;
	private Image _selectedImg;

	void Start() {
		if (firstBoot) {
			UserData.setup();

			Application.targetFrameRate = 60;
			Native.setupNendInterstitial(Setting.NEND_INTERSTITIAL_AD_APIKEY, Setting.NEND_INTERSTITIAL_AD_SPOTID);

			if (!Native.isGameCenterLogin()) {
				Native.gameCenterLogin();
			}
		}
		settingPanel.setupLoginBonusPanel(loginBonusPanel);

		bestTimeDisplay.setTime(UserData.bestTime);
		focusCursor.hide();

		// The menu and both optional buttons stay hidden until Build has parsed the downloaded
		// settings; _onCompleteSettingXML turns them back on.
		if (firstBoot) {
			settingButton.SetActive(false);
			hgButton.SetActive(false);
			uiPanel.SetActive(false);
			StartCoroutine(loadStageData((string data) => {
				Build(data);
			}));
		} else {
			_onCompleteSettingXML();
		}
	}

	public IEnumerator loadStageData(System.Action<string> callback) {
		// The random query value makes each request URL different, so a cached copy of the
		// settings file is not reused. A failed download gives empty text: it is tried again every
		// 3 seconds, and the menu stays hidden until the file arrives.
		var url = Setting.SETTING_XML + "?" + Random.value;
		var www = new WWW(url);
		yield return www;
		while (www.text == string.Empty) {
			Debug.Log("XML Error : no reply, retry.");
			yield return new WaitForSeconds(3.0f);
			www = new WWW(url);
			yield return www;
		}
		callback(www.text);
	}
	/// <summary>
	/// Takes the first item element whose id is "1.0", then its child named jp or en, and maps each
	/// grandchild by name to a UserData setting. If either node is missing it logs and returns
	/// without calling _onCompleteSettingXML, so uiPanel stays inactive.
	/// </summary>
	private void Build(string data) {
		XmlDocument xml = new XmlDocument();
		xml.Load(new StringReader(data));
		XmlNodeList nodelist = xml.GetElementsByTagName("item");
		XmlNode baseNode = null;
		foreach (XmlNode node in nodelist) {
			if (node.Attributes["id"].Value == "1.0") {
				baseNode = node;
				break;
			}
		}
		if (baseNode == null) {
			Debug.Log("XML Error : not need item version.");
			return;
		}

		nodelist = baseNode.ChildNodes;
		baseNode = null;

		string lang = Language.isJp() ? "jp" : "en";
		Debug.Log("XML get lang:" + lang);
		foreach (XmlNode node in nodelist) {
			if (node.Name == lang) {
				baseNode = node;
				break;
			}
		}
		if (baseNode == null) {
			Debug.Log("XML Error : not need item language.");
			return;
		}
		nodelist = baseNode.ChildNodes;


		string s = string.Empty;
		// Unknown element names are only logged; int.Parse throws on text that is not an integer,
		// which ends Build before the menu appears.
		foreach (XmlNode node in nodelist) {
			s += node.Name + " : " + node.InnerText + "\n";
			if (node.Name == "banner") {
				UserData.settingBanner = int.Parse(node.InnerText);
			} else if (node.Name == "more_apps") {
				UserData.settingMoreApps = int.Parse(node.InnerText);
			} else if (node.Name == "dev_id") {
				UserData.settingDevId = int.Parse(node.InnerText);
			} else if (node.Name == "end_ad") {
				UserData.settingEndAd = int.Parse(node.InnerText);
			} else if (node.Name == "edit_service") {
				UserData.settingEditService = int.Parse(node.InnerText);
			} else if (node.Name == "ad_corp") {
				UserData.settingAdCorp = int.Parse(node.InnerText);
			} else {
				Debug.Log("xml error :" + node.Name);
			}
		}

		_onCompleteSettingXML();
	}

	/// <summary>
	/// Reached after parsing on the first boot and straight from Start on later visits; it relies
	/// on the UserData settings already being filled.
	/// </summary>
	private void _onCompleteSettingXML() {
		if (!Setting.debugXML) {
			this.debugText.gameObject.SetActive(false);
		}

		settingPanel.setup();
		settingPanel.setBackButtonCallback(onPressBackSettingButton);
		uiPanel.SetActive(true);
		datsuModeButtonImg.gameObject.SetActive(UserData.unlockDatsu);
		ikuModeButtonImg.gameObject.SetActive(UserData.unlockIku);
		settingButton.SetActive(UserData.settingEditService==1);
		hgButton.SetActive(UserData.settingEditService==1);
		UserData.restCount = UserData.settingEndAd;
		UserData.endAdPlayCount = UserData.settingEndAd;

		if (UserData.settingBanner == 1) {
			Setting.showAd(UserData.settingAdCorp);
			Native.setAdPosition(0.0f, 1.0f, -2);
		} else {
			Native.hideAd();
		}
		this._showDebugMessage();

		if (settingPanel.checkMissionCompleteActions()) focusCursor.move();

		// Runs the resume checks once at launch; clearing firstBoot afterwards keeps this call
		// from repeating them on later visits.
		if (firstBoot) {
			OnApplicationPause(false);
		}
		firstBoot = false;
	}

	private void _showDebugMessage() {
		if (!Setting.debugXML) return;

		string s = "banner :" + UserData.settingBanner + 
			"\nmore_apps :" + UserData.settingMoreApps + 
				"\ndev_id :" + UserData.settingDevId + 
				"\nend_ad :" + UserData.settingEndAd + 
				"\nedit_service :" + UserData.settingEditService + 
				"\nad_corp :" + UserData.settingAdCorp + 
				"\nrenzoku play :" + UserData.everyCount + "day" + 
				"\noshirase vol :" + UserData.haveOshirase;
		this.debugText.text = s;
	}

	/// <summary>
	/// Unity calls this with false when the app returns to the foreground. UserData.setup returns
	/// at once after its first call, so stored data is not reread here and the checks work on the
	/// values in memory.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		
		if (!pauseStatus) {
			UserData.setup();
			settingPanel.setupLoginBonusPanel(loginBonusPanel);
			if (settingPanel.checkMissionCompleteActions()) focusCursor.move();

			if (UserData.optionNews) {
				Oshirase.checkNewOshirase();
				if (!UserData.optionNews) {
					settingPanel.menuUpdate();
				}
			}
			datsuModeButtonImg.gameObject.SetActive(UserData.unlockDatsu);
			ikuModeButtonImg.gameObject.SetActive(UserData.unlockIku);

			this._showDebugMessage();
		}
	}

	public void onPressStartButton() {
		datsuModeButtonImg.gameObject.SetActive(false);
		ikuModeButtonImg.gameObject.SetActive(false);
		settingButton.SetActive(false);
		hgButton.SetActive(false);
		UserData.gameMode = UserData.GameMode.NORMAL_MODE;

		_selectedImg = startButtonImg;
		// iTween finds onUpdateScale and onCompleteStartButton by name on this object, so renaming
		// either breaks the animation or the scene change.
		iTween.ValueTo(startButtonImg.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.4f, "onupdate", "onUpdateScale", "onupdatetarget", this.gameObject, "oncomplete", "onCompleteStartButton", "oncompletetarget", this.gameObject));
	}
	/// <summary>
	/// Receives 0 to 1 from the tween: scale goes from 0.65 to 1.05 while alpha falls from 1 to 0;
	/// at 0.5 the image is at 0.85 scale and half transparent.
	/// </summary>
	public void onUpdateScale(float value) {
		float s = 0.65f + 0.4f * value;
		float a = 1.0f - value;
		_imageSetScaleAndAlpha(_selectedImg, s, a);
	}

	/// <summary>
	/// All three mode buttons end here; the chosen mode reaches the game scene only through
	/// UserData.gameMode.
	/// </summary>
	public void onCompleteStartButton() {
		Application.LoadLevel("game");
	}

	private void _imageSetScaleAndAlpha(Image img, float scale, float alpha) {
		Vector3 v3 = img.rectTransform.localScale;
		v3.x = scale;
		v3.y = scale;
		img.rectTransform.localScale = v3;
		Color c = img.color;
		c.a = alpha;
		img.color = c;
	}

	public void onPressSettingButton() {
		uiPanel.SetActive(false);
		settingPanel.show();
		Setting.showNendIcon();
	}

	public void onPressBackSettingButton() {
		// The panel's apply step comes before saveOptions, which writes the option flags currently
		// held in UserData to PlayerPrefs.
		settingPanel.userDataApply();
		UserData.saveOptions();
		uiPanel.SetActive(true);
		settingPanel.hide();
		Native.hideNendIcon();
	}

	public void onPressDatsuModeButton() {
		if (!UserData.playedDatsu) {
			UserData.playedDatsu = true;
			UserData.playingDatsuMode();
		}
		UserData.gameMode = UserData.GameMode.DATSU_MODE;
		_selectedImg = datsuModeButtonImg;
		startButtonImg.gameObject.SetActive(false);
		ikuModeButtonImg.gameObject.SetActive(false);
		settingButton.SetActive(false);
		hgButton.SetActive(false);
		iTween.ValueTo(datsuModeButtonImg.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.4f, "onupdate", "onUpdateScale", "onupdatetarget", this.gameObject, "oncomplete", "onCompleteStartButton", "oncompletetarget", this.gameObject));
	}
	public void onPressIkuModeButton() {
		if (!UserData.playedIku) {
			UserData.playedIku = true;
			UserData.playingIkuMode();
		}
		UserData.gameMode = UserData.GameMode.IKU_MODE;
		_selectedImg = ikuModeButtonImg;
		datsuModeButtonImg.gameObject.SetActive(false);
		startButtonImg.gameObject.SetActive(false);
		settingButton.SetActive(false);
		hgButton.SetActive(false);
		iTween.ValueTo(ikuModeButtonImg.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.4f, "onupdate", "onUpdateScale", "onupdatetarget", this.gameObject, "oncomplete", "onCompleteStartButton", "oncompletetarget", this.gameObject));
	}

	public void onPressHGButton() {
		Application.LoadLevel("hg");
	}

	/// <summary>
	/// Setting debugOptionUnlock makes UserData.saveMissionLv and saveMissionCompleteFlg skip their
	/// writes, so the raised missionLv stays in memory only.
	/// </summary>
	public void onPressDebugUnlockButton() {
		Setting.debugOptionUnlock = true;
		UserData.missionLv++;
		settingPanel.changeMenuStatus();
		settingPanel.setupMissionWindow();
	}

	void Update() {
		if (Input.GetKey(KeyCode.Escape)) {
			Native.quit();
		}
	}
}
