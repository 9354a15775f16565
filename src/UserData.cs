/*
 * Holds the player's saved progress and options as static fields. setup reads them from
 * PlayerPrefs once, and the save, unlock and playing methods write them back key by key, storing
 * booleans as 0 or 1. The setting fields are not saved here; the title screen fills them from the
 * downloaded XML. startEveryDayCheck and checkEveryDay track a run of launches on consecutive days
 * in everyCount and two stored dates.
 */
using UnityEngine;
using System;

public class UserData : MonoBehaviour {

	public enum GameMode {
		NORMAL_MODE = 0,
		DATSU_MODE,
		IKU_MODE,
	}

	public static int settingMoreApps;
	public static int settingDevId;
	public static int settingEndAd;
	public static int settingEditService;
	public static int settingAdCorp;
	public static int settingBanner = 0;

	public static bool optionPrivacy;
	public static bool optionKinai;
	public static bool optionNews;
	public static bool optionNenkin;
	public static bool optionOyasumi;
	public static bool optionSkullprin;
	public static float bestTime;
	public static int missionLv;
	public static int haveOshirase;
	public static bool unlockDatsu;
	public static bool unlockIku;
	public static bool isFirstOshiraseBoot;
	public static bool missionCompleteFlg;
	public static string everyToday;
	public static string everyTomorrow;
	public static int everyCount;
	public static bool playedDatsu;
	public static bool playedIku;
	public static int restCount;
	public static int endAdPlayCount;

	public static GameMode gameMode;
	/// <summary>
	/// Set by the first setup call; later calls return at once, so values changed in memory are
	/// never replaced by stored ones.
	/// </summary>
	private static bool isInitialize;

	public static void setup() {
		if (isInitialize) {
			return;
		}
		isInitialize = true;

		if (Setting.debugResetSaveData) {
			PlayerPrefs.DeleteAll();
			Debug.Log("save data removed.");
		}
		optionPrivacy = PlayerPrefs.GetInt("optionPrivacy", 0)==1;
		optionKinai = PlayerPrefs.GetInt("optionKinai", 0)==1;
		optionNews = PlayerPrefs.GetInt("optionNews", 0)==1;
		optionNenkin = PlayerPrefs.GetInt("optionNenkin", 0)==1;
		optionOyasumi = PlayerPrefs.GetInt("optionOyasumi", 0)==1;
		optionSkullprin = PlayerPrefs.GetInt("optionSkullprin", 0)==1;
		bestTime = PlayerPrefs.GetFloat("bestTime", 0f);
		missionLv = PlayerPrefs.GetInt("missionLv", 0);
		haveOshirase = PlayerPrefs.GetInt("haveOshirase", 0);
		unlockDatsu = PlayerPrefs.GetInt("unlockDatsu", 0)==1;
		unlockIku = PlayerPrefs.GetInt("unlockIku", 0)==1;
		// Unlike the other flags, this one defaults to true when it has never been saved.
		isFirstOshiraseBoot = PlayerPrefs.GetInt("isFirstOshiraseBoot", 1)==1;
		missionCompleteFlg = PlayerPrefs.GetInt("missionCompleteFlg", 0)==1;
		everyToday = PlayerPrefs.GetString("everyToday", string.Empty);
		everyTomorrow = PlayerPrefs.GetString("everyTomorrow", string.Empty);
		everyCount = PlayerPrefs.GetInt("everyCount", 0);
		playedDatsu = PlayerPrefs.GetInt("playedDatsu", 0)==1;
		playedIku = PlayerPrefs.GetInt("playedIku", 0)==1;

		// The title screen's mode buttons overwrite this before the game scene loads.
		gameMode = GameMode.IKU_MODE;

		// These overrides are not written to PlayerPrefs, so they last only for the process unless
		// a later save or unlock call writes them.
		if (Setting.debugFullUnlock) {
			missionLv = 6;
			unlockDatsu = true;
			unlockIku = true;
		}
	}

	public static void saveBestTime() {
		PlayerPrefs.SetFloat("bestTime", bestTime);
	}
	public static void saveMissionLv() {
		// Skipped while debugOptionUnlock is set, so debug raises of missionLv are not kept.
		if (Setting.debugOptionUnlock) return;
		PlayerPrefs.SetInt("missionLv", missionLv);
	}
	public static void saveHaveOshirase() {
		PlayerPrefs.SetInt("haveOshirase", haveOshirase);
	}
	public static void saveOptionNews() {
		PlayerPrefs.SetInt("optionNews", optionNews ? 1 : 0);
	}
	public static void saveOptions() {
		PlayerPrefs.SetInt("optionPrivacy", optionPrivacy ? 1 : 0);
		PlayerPrefs.SetInt("optionKinai", optionKinai ? 1 : 0);
		PlayerPrefs.SetInt("optionNenkin", optionNenkin ? 1 : 0);
		PlayerPrefs.SetInt("optionOyasumi", optionOyasumi ? 1 : 0);
		PlayerPrefs.SetInt("optionSkullprin", optionSkullprin ? 1 : 0);
	}
	public static void saveIsFirstOshiraseBoot() {
		PlayerPrefs.SetInt("isFirstOshiraseBoot", isFirstOshiraseBoot ? 1 : 0);
	}
	public static void unlockDatsuMode() {
		unlockDatsu = true;
		PlayerPrefs.SetInt("unlockDatsu", 1);
	}
	public static void unlockIkuMode() {
		unlockIku = true;
		PlayerPrefs.SetInt("unlockIku", 1);
	}
	public static void playingDatsuMode() {
		playedDatsu = true;
		PlayerPrefs.SetInt("playedDatsu", 1);
	}
	public static void playingIkuMode() {
		playedIku = true;
		PlayerPrefs.SetInt("playedIku", 1);
	}
	public static void saveMissionCompleteFlg() {
		// Skipped under debugOptionUnlock, like saveMissionLv.
		if (Setting.debugOptionUnlock) return;
		PlayerPrefs.SetInt("missionCompleteFlg", missionCompleteFlg ? 1 : 0);
	}
	/// <summary>
	/// Starts a new run: the count goes to 0, and today's and tomorrow's dates are stored as
	/// DateTime.ToBinary numbers written as decimal strings.
	/// </summary>
	public static void startEveryDayCheck() {
		DateTime today = DateTime.Now;
		DateTime tomorrow = today.AddDays(1);
		everyCount = 0;
		everyToday = today.ToBinary().ToString();
		everyTomorrow = tomorrow.ToBinary().ToString();
		PlayerPrefs.SetInt("everyCount", everyCount);
		PlayerPrefs.SetString("everyToday", everyToday);
		PlayerPrefs.SetString("everyTomorrow", everyTomorrow);
	}
	/// <summary>
	/// Needs everyToday and everyTomorrow to hold numbers written by startEveryDayCheck or an
	/// earlier call. Returns -1 on a second launch the same day and the new count on the day after
	/// the last recorded one. Otherwise it restarts the run and returns -1. For example, a run
	/// started Monday gives 1 on Tuesday, -1 on a second Tuesday launch, and -1 with the count back
	/// to 0 on Thursday.
	/// </summary>
	public static int checkEveryDay() {
		// 起動日チェック
		DateTime today = DateTime.Now;  // 今日
		DateTime lastDay = DateTime.FromBinary(Convert.ToInt64(everyToday));  // 前回の起動日
		DateTime nextDay = DateTime.FromBinary(Convert.ToInt64(everyTomorrow));  // 次回の起動日
		Debug.Log("[check every day] today:" + today + "(" + everyToday + ") / tomorrow:" + everyTomorrow);

		// Whole dates are compared, so a launch one year later on the same date is not the same day.
		if (today.Date == lastDay.Date) {  // 日付が同じ
			Debug.Log("same day.");
			return -1;

		} else if (today.Date == nextDay.Date) {  // 次の日
			// The next expected day is counted from this launch, so the run moves forward one day
			// at a time.
			DateTime tomorrow = today.AddDays(1);
			everyCount++;
			everyToday = today.ToBinary().ToString();
			everyTomorrow = tomorrow.ToBinary().ToString();

			PlayerPrefs.SetInt("everyCount", everyCount);
			PlayerPrefs.SetString("everyToday", everyToday);
			PlayerPrefs.SetString("everyTomorrow", everyTomorrow);

			Debug.Log("next day! (" + everyCount + ") everyTomorrow:" + everyTomorrow);
			return everyCount;

		} else {
			startEveryDayCheck();
			Debug.Log("reset renzoku day.");
			return -1;
		}
	}

	/// <summary>
	/// Reads the stored value directly and leaves the haveOshirase field unchanged.
	/// </summary>
	public static int reloadHaveOshirase() {
		return PlayerPrefs.GetInt("haveOshirase", 0);
	}
}
