using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes "title", "game" and "hg" and the prefabs, built in code as the engine's scene files
/// would hold them: every object a script finds by name, every public field wired as the code
/// implies, each sprite a blank placeholder with a name.
/// </summary>
public static class Scenes {

	// A loader for each scene that the scripts load, and the prefabs that Resources.Load asks for.
	public static void register() {
		Engine.scenes["title"] = title;
		Engine.scenes["game"] = game;
		Engine.scenes["hg"] = hg;
		foreach (string name in new[] { "NukegeA", "NukegeB" }) {
			GameObject prefab = sprite(name, null, 0, 0);
			prefab.AddComponent<Nukege>();
			Engine.Prefab(prefab);
		}
		foreach (string name in new[] { "KamitabaA", "KamitabaB", "Hanage" }) {
			Engine.Prefab(sprite(name, null, 0, 0));
		}
	}

	public static void title() {
		camera();
		TitleMain main = obj("TitleMain", null, 0, 0).AddComponent<TitleMain>();
		main.uiPanel = ui("uiPanel", null);
		main.startButtonImg = image("startButton", main.uiPanel);
		main.datsuModeButtonImg = image("datsuModeButton", main.uiPanel);
		main.ikuModeButtonImg = image("ikuModeButton", main.uiPanel);
		main.settingButton = image("settingButton", main.uiPanel).gameObject;
		main.hgButton = image("hgButton", main.uiPanel).gameObject;
		main.bestTimeDisplay = uiTimeDisplay("bestTimeDisplay", main.uiPanel);
		main.focusCursor = focus("focusCursor", main.uiPanel);
		main.settingPanel = settingPanel(null);
		main.loginBonusPanel = loginBonusPanel(null);
		main.loginBonusPanel.gameObject.SetActive(false);
		main.debugText = ui("debugText", null).AddComponent<Text>();
	}

	public static void game() {
		camera();
		GameObject go = obj("GameMain", null, 0, 0);
		go.AddComponent<GameMain>().privacyBoardSprites = sprites("privacyBoard", 5);
		go.AddComponent<SpriteChange>().sprites = sprites("hage", 5).Concat(sprites("hagePrivacy", 5)).ToArray();
		BorderMotion motion = go.AddComponent<BorderMotion>();
		motion.stands = sprites("stand", 30);
		motion.jumps = sprites("jump", 3);
		motion.lands = sprites("land", 3);
		motion.kanis = sprites("kani", 40);
		motion.prins = sprites("prin", 36);
		motion.leftFall = new Sprite("leftFall");
		motion.rightFall = new Sprite("rightFall");
		go.AddComponent<AudioSource>().clip = new AudioClip { name = "landing" };
		go.AddComponent<SE>();
		ui("debugText", null).AddComponent<Text>();

		GameObject border = obj("border", null, 0, 5.3f);
		sprite("player01", border, 0, 0);
		timeDisplay(border);

		GameObject hanageCreator = obj("hanageCreator", head("hage", 0), 0, 0);
		hanageCreator.AddComponent<HanageCreator>().hanage = sprite("hanage", hanageCreator, 0, 0);
		hanageCreator.AddComponent<SpriteChange>().sprites = sprites("hanage", 12);
		head("nextHage", 6);
		head("prevHage", -6);
		foreach (string name in new[] { "bg", "dummyBg" }) {
			GameObject bg = sprite(name, null, 0, 0);
			bg.AddComponent<SpriteChange>().sprites = sprites("bg", 5).Concat(sprites("bgKinai", 1)).ToArray();
		}
		uiTimeDisplay("UITimeDisplay", null);
		image("lvupImage", null);

		GameObject panel = ui("GameoverPanel", null);
		GameoverPanel gameover = panel.AddComponent<GameoverPanel>();
		gameover.btnContinueSprite = new Sprite("btnContinue");
		gameover.btnTitleSprite = new Sprite("btnTitle");
		gameover.btnContinueEnSprite = new Sprite("btnContinueEn");
		gameover.btnTitleEnSprite = new Sprite("btnTitleEn");
		gameover.settingPanel = settingPanel(panel);
		gameover.loginBonusPanel = loginBonusPanel(panel);
		gameover.focusCursor = focus("focusCursor", panel);
		gameover.btnContinue = button("btnContinue", panel);
		gameover.btnSetting = button("btnSetting", panel);
		gameover.btnTwitter = button("btnTwitter", panel);
		gameover.btnFacebook = button("btnFacebook", panel);
		gameover.kaniImg = image("kaniImg", panel);
		gameover.shareImage = image("shareImage", panel);

		obj("ParticleKemuri", null, 0, 0).AddComponent<ParticleSystem>();
		image("PrivacyImage", null);
	}

	public static void hg() {
		camera();
		obj("HGMain", null, 0, 0).AddComponent<HGMain>();
		// HGMain's head has a radius of 3: its top stands 0.15 below the player, who sinks 0.1 a second.
		sprite("hage", null, 0, -3.15f);
		sprite("player", null, 0, 0);
		timeDisplay(null);
		sprite("gokou", null, 0, 0);
		obj("ParticleKemuri", null, 0, 0).AddComponent<ParticleSystem>();
	}

	private static void camera() {
		GameObject go = obj("Main Camera", null, 0, 0);
		go.transform.position = new Vector3(0, 0, -10);
		go.AddComponent<Camera>();
	}

	// A head of radius 10/3 scaled 0.6, a radius of 2 in the world, with its strands' Hage and an eye mask.
	private static GameObject head(string name, float x) {
		GameObject go = sprite(name, null, x, -2);
		go.transform.localScale = new Vector3(0.6f, 0.6f, 1);
		go.AddComponent<Hage>().eyemask = sprite("eyemask", go, 0, 0);
		return go;
	}

	private static GameObject obj(string name, GameObject parent, float x, float y) {
		return place(new GameObject(name), parent, x, y);
	}

	private static GameObject place(GameObject go, GameObject parent, float x, float y) {
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.transform.localScale = new Vector3(1, 1, 1);
		return go;
	}

	private static GameObject sprite(string name, GameObject parent, float x, float y) {
		GameObject go = obj(name, parent, x, y);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
		return go;
	}

	private static Sprite[] sprites(string name, int count) {
		return Enumerable.Range(0, count).Select(i => new Sprite(name + i)).ToArray();
	}

	private static GameObject ui(string name, GameObject parent) {
		return place(new GameObject(name, typeof(RectTransform)), parent, 0, 0);
	}

	private static Image image(string name, GameObject parent) {
		Image img = ui(name, parent).AddComponent<Image>();
		img.sprite = new Sprite(name);
		return img;
	}

	private static Button button(string name, GameObject parent) {
		return image(name, parent).gameObject.AddComponent<Button>();
	}

	private static FocusPopAction focus(string name, GameObject parent) {
		FocusPopAction f = image(name, parent).gameObject.AddComponent<FocusPopAction>();
		f.movePos = new Vector3(10, 10, 0);
		return f;
	}

	private static void timeDisplay(GameObject parent) {
		TimeDisplay d = obj("TimeDisplay", parent, 0, 0).AddComponent<TimeDisplay>();
		d.m1 = sprite("m1", d.gameObject, 0, 0).GetComponent<SpriteRenderer>();
		d.m2 = sprite("m2", d.gameObject, 0, 0).GetComponent<SpriteRenderer>();
		d.s1 = sprite("s1", d.gameObject, 0, 0).GetComponent<SpriteRenderer>();
		d.s2 = sprite("s2", d.gameObject, 0, 0).GetComponent<SpriteRenderer>();
		d.mm1 = sprite("mm1", d.gameObject, 0, 0).GetComponent<SpriteRenderer>();
		d.mm2 = sprite("mm2", d.gameObject, 0, 0).GetComponent<SpriteRenderer>();
		d.numSprites = sprites("num", 10);
		d.newRecordText = sprite("newRecordText", d.gameObject, 0, 0);
	}

	private static UITimeDisplay uiTimeDisplay(string name, GameObject parent) {
		UITimeDisplay d = ui(name, parent).AddComponent<UITimeDisplay>();
		d.m1 = image("m1", d.gameObject);
		d.m2 = image("m2", d.gameObject);
		d.s1 = image("s1", d.gameObject);
		d.s2 = image("s2", d.gameObject);
		d.mm1 = image("mm1", d.gameObject);
		d.mm2 = image("mm2", d.gameObject);
		d.numSprites = sprites("num", 10);
		return d;
	}

	private static SettingPanel settingPanel(GameObject parent) {
		GameObject go = ui("SettingPanel", parent);
		SettingPanel panel = go.AddComponent<SettingPanel>();
		panel.oshirasePanel = image("oshirasePanel", go).gameObject;
		panel.oshirasePanel.AddComponent<Language>().englishSprite = new Sprite("oshirasePanelEn");
		panel.settingMenuPrivacyMode = settingMenu("settingMenuPrivacyMode", go);
		panel.settingMenuKinaiMode = settingMenu("settingMenuKinaiMode", go);
		panel.settingMenuNotificationMode = settingMenu("settingMenuNotificationMode", go);
		panel.settingMenuNenkinMode = settingMenu("settingMenuNenkinMode", go);
		panel.settingMenuSleepMode = settingMenu("settingMenuSleepMode", go);
		panel.settingMenuScalpMode = settingMenu("settingMenuScalpMode", go);

		MissionWindow mission = ui("missionWindow", go).AddComponent<MissionWindow>();
		mission.missionCountImage = image("missionCount", mission.gameObject);
		mission.missionDescriptionImage = image("missionDescription", mission.gameObject);
		mission.missionCountSprites = sprites("missionCount", 7);
		mission.missionDescriptionSprites = sprites("missionDescription", 7);
		mission.missionReviewBtn = button("missionReviewBtn", mission.gameObject);
		mission.missionShareBtn = button("missionShareBtn", mission.gameObject);
		mission.missionShareCursor = focus("missionShareCursor", mission.gameObject).GetComponent<Image>();
		mission.missionClickText = image("missionClickText", mission.gameObject);
		panel.missionWindow = mission;
		return panel;
	}

	private static SettingMenu settingMenu(string name, GameObject parent) {
		SettingMenu menu = ui(name, parent).AddComponent<SettingMenu>();
		menu.descriptionImg = image("description", menu.gameObject);
		menu.checkBasePanel = image("checkBase", menu.gameObject);
		menu.checkPanel = image("check", menu.checkBasePanel.gameObject);
		menu.checkButton = button("checkButton", menu.gameObject);
		menu.unlockedNameSprite = new Sprite(name + "Name");
		return menu;
	}

	private static LoginBonusPanel loginBonusPanel(GameObject parent) {
		GameObject go = ui("LoginBonusPanel", parent);
		LoginBonusPanel panel = go.AddComponent<LoginBonusPanel>();
		panel.stamp1 = image("stamp1", go).gameObject;
		panel.stamp2 = image("stamp2", go).gameObject;
		panel.stamp3 = image("stamp3", go).gameObject;
		panel.stamp4 = image("stamp4", go).gameObject;
		panel.stamp5 = image("stamp5", go).gameObject;
		panel.stamp6 = image("stamp6", go).gameObject;
		panel.stamp7 = image("stamp7", go).gameObject;
		panel.btnClose = button("btnClose", go);
		return panel;
	}
}
