/*
 * Static configuration for the app: store and ad identifiers, game tuning arrays, message tables
 * and debug switches, plus two helpers that pass ad settings to Native. Other classes read these
 * fields directly. Oshirase takes its 32 messages and its permission alert text from here, and
 * SettingPanel takes its unlock messages.
 */
using UnityEngine;

public class Setting : MonoBehaviour{

	public static readonly string SETTING_XML = "http://developer.example/more_apps/app_hagame_and.xml";
	public static readonly string STORE_URL = "https://play.google.com/store/apps/details?id=YOUR_APP_PACKAGE_ID";
	public static readonly string GARRENO_APPS_URL = "https://play.google.com/store/apps/developer?id=YOUR_DEVELOPER_ID";

	// Ad
	public static readonly string ADSTIR_MEDIA_ID = "YOUR_ADSTIR_MEDIA_ID";
	public static readonly string ADSTIR_SPOT_ID = "1";
	public static readonly string NEND_NEND_ID = "YOUR_NEND_API_KEY";
	public static readonly string NEND_SPOT_ID = "YOUR_NEND_SPOT_ID";
	public static readonly string ADMOB_UNIT_ID = "YOUR_ADMOB_UNIT_ID";

	// Adcrops
	public static readonly string ADMOB_INTERSTITIAL_AD = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
	public static readonly string ADMOB_320x100_AD_UNIT_ID = "YOUR_ADMOB_320x100_UNIT_ID";
	public static readonly int ADCROPS_TELOP = -1;
	public static readonly string NEND_ICON_APIKEY = "YOUR_NEND_ICON_API_KEY";
	public static readonly int NEND_ICON_SPOTID = 0;
	public static readonly string NEND_300x100_AD_APIKEY = string.Empty;
	public static readonly int NEND_300x100_AD_SPOTID = 0;
	public static readonly string NEND_INTERSTITIAL_AD_APIKEY = "YOUR_NEND_INTERSTITIAL_API_KEY";
	public static readonly int NEND_INTERSTITIAL_AD_SPOTID = 0;

	// Etc
	public static readonly string OSHIRASE_ALERT_JP = "設定で通知を有効にしてください。";
	public static readonly string LEADER_BOARD_ID = "YOUR_LEADERBOARD_ID";

	// GameSystemSetting
	public static readonly float[] NORMAL_MODE_DIFFICULTY_SLIPS = new float[5]
	{
		0.007f,
		0.014f,
		0.02f,
		0.035f,
		0.05f
	};

	/// <summary>
	/// Five entries, the same count as NORMAL_MODE_DIFFICULTY_SLIPS; readonly fixes only the array
	/// reference, so the elements themselves can still be written.
	/// </summary>
	public static readonly float[] NORMAL_PASS_TIMES = new float[5]
	{
		20f,
		40f,
		60f,
		80f,
		100f
	};

	// 指定バナー
	public static readonly string URL_LINE_SHARE = "line://msg/text/";
	public static readonly string URL_LINE_SHARE_MSG = "ハゲームHG\nhttp://developer.example/hagame/";

	/// <summary>
	/// Six entries; SettingPanel shows indices 1, 3 and 4 as mission levels 2, 4 and 5 are reached.
	/// </summary>
	public static readonly string[] UNLOCKED_MESSAGE = new string[]{
		"プライバシーモードがアンロックされた!",
		"機内モードがアンロックされた!",
		"大切なお知らせモードがアンロックされた!",
		"年金情報漏えいモードがアンロックされた!",
		"おやすみモードがアンロックされた!",
		"スカルプリンモードがアンロックされた!"
	};

	/// <summary>
	/// Exactly 32 messages, indices 0 to 31, which is why Oshirase.create caps its loop at 32 and
	/// treats a delivered count of 32 as finished.
	/// </summary>
	public static readonly string[] OSHIRASES = new string[]{
		"リンスは禁止。",
		"雨に濡れたら悲惨だよ。",
		"『脱モード』がアンロックされたよ。",
		"ひま？",
		"つむじって知ってる？",
		"明日は特別な日だよ。",
		"『育モード』がアンロックされたよ。",
		"きっといいことあるよ。",
		"強風注意。地下を歩こう。",
		"みんながんばろう。",
		"ダメ。ぜったい。",
		"体温チェック。",
		"ハゲームやろ",
		"パーマはダメ。ぜったい。",
		"上からの外敵に備えよう。",
		"みんな生きている。",
		"頭皮ヘアーバランス。",
		"ヒートアイランド現象。",
		"本当にいいんですか？",
		"明日やろう。",
		"明後日やろう。",
		"音量大にしてハゲームやろ",
		"きのこ食べる？",
		"唐辛子をぬってみよう。",
		"ソーシャルハゲネットワークやらないか。",
		"みんなの視線気にしない。",
		"すったニンジンをぬってみよう。",
		"下向いたらダメ。",
		"ハゲ共同募金をはじめよう。",
		"マジックでかく？",
		"電車の中でハゲームやろ",
		"いままでありがとう。"
	};

	/// <summary>
	/// Maps a provider number to a provider code and its identifiers. Values 1, 2 and 3 each select
	/// a provider; any other value, 0 included, passes three empty strings to Native.showAd.
	/// </summary>
	public static void showAd(int settingAdCorp) {
		// 広告の起動
		if (settingAdCorp == 1) {// ADSTIR
			Native.showAd("adstir", Setting.ADSTIR_MEDIA_ID, Setting.ADSTIR_SPOT_ID);
		}
		else if (settingAdCorp == 2) {// NEND
			Native.showAd("nend", Setting.NEND_NEND_ID, Setting.NEND_SPOT_ID);
		}
		else if (settingAdCorp == 3) {// AdMob
			Native.showAd("admob", Setting.ADMOB_UNIT_ID, string.Empty);
		}
		else {// 何もしない
			Native.showAd(string.Empty, string.Empty, string.Empty);
		}
	}

	public static void showNendIcon() {
		// The spot id is converted to a string for Native; the comma-separated layout string and
		// 0.1f are passed through unchanged.
		Native.showNendIcon(Setting.NEND_ICON_APIKEY, "" + Setting.NEND_ICON_SPOTID, "0.2,0.7,0.4,0.7,0.6,0.7,0.8,0.7", 0.1f);
	}

	/// <summary>
	/// All debug switches are static and default to false, so a change made at runtime affects
	/// every reader for the rest of the session.
	/// </summary>
	public static bool debugMode = false;
	public static bool debugOptionUnlock = false;
	public static bool debugLocalNotification = false;
	public static bool debugWeekPlay = false;
	public static bool debugFullUnlock = false;//アンロック
	public static bool debugResetSaveData = false;//データを先頭から
	public static bool debugHGModeClearFlg = false;//HGエンディング

	public static bool debugConsole = false;
	/// <summary>
	/// debugAlert turns on diagnostic alerts in Oshirase and SettingPanel's flow;
	/// debugLocalNotification switches Oshirase's slots to minutes; debugShowOshiraseNumber adds
	/// the message number in front of the text.
	/// </summary>
	public static bool debugAlert = false;
	public static bool debugXML = false;
	public static bool debugShowOshiraseNumber = false;
	/// <summary>
	/// When set, SettingPanel needs one stamp instead of six to reach mission level 5.
	/// </summary>
	public static bool debugRenzokuPlay2Day = false;// 連続プレイ２日で脱モード解除
}
