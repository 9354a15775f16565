/*
 * Plays whole jobs of the game through Start. Each test seeds a PlayerPrefs file with key=value
 * lines and runs a command script in a separate game process. The script holds waits, method
 * presses on named objects, taps, tilts, keys, resumes and "show" prints. The test then checks the
 * printed lines and the prefs file the game left behind. A second run on the same Start keeps that
 * prefs file, so it sees what the first run saved, while its output replaces the first run's. The
 * helpers shown, shownTree and shownX pick the lines printed for one exact name, since " active="
 * must follow the name.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// One test a job of shared/JOBS.md, each through the start as it joins the scripts, then the
/// branches those jobs rest on that need a whole scene.
/// </summary>
public class JobTests {
	/// <summary>
	/// Enters a normal game from the title, and the jobs that play a game begin with it.
	/// </summary>
	private const string START = "wait 0.5\npress TitleMain onPressStartButton\nwait 3\n";
	/// <summary>
	/// Tilts and then waits; in these tests a game that goes through it reaches its game-over
	/// panel.
	/// </summary>
	private const string FALL = "tilt 0.3\nwait 3\n";

	/// <summary>
	/// Prefs hold dates as DateTime.ToBinary numbers written as text, so a seeded date has to be
	/// written the same way.
	/// </summary>
	private static string yesterday() {
		return DateTime.Now.AddDays(-1).ToBinary().ToString();
	}

	[Fact]
	public void TitleOnLaunchShowsTheMenuFromTheSettingsFile() {
		// Seeds a best time of 75.5 s and the jump-mode unlock; no tap-mode unlock is seeded, so
		// that button stays hidden.
		Start s = new Start("bestTime=75.5", "unlockDatsu=1").run("wait 0.5\nshow uiPanel\n");
		Assert.Contains("[native] gameCenterLogin", s.output);
		Assert.Contains("[native] showAd admob", s.output);
		Assert.Contains("active=True", s.shown("uiPanel"));
		Assert.Contains("active=True", s.shown("datsuModeButton"));
		Assert.Contains("active=False", s.shown("ikuModeButton"));
		Assert.Contains("active=True", s.shown("settingButton"));
		Assert.Contains("active=True", s.shown("hgButton"));
		// Collects the digit of each num sprite printed, in order: 75.5 s is 01 min 15 s 50
		// hundredths, which gives 0,1,1,5,5,0.
		string digits = string.Join(",", Regex.Matches(s.output, @"sprite=num(\d)").Select(m => m.Groups[1].Value));
		Assert.Equal("0,1,1,5,5,0", digits);
	}

	[Fact]
	public void TitleMenuStaysHiddenWithoutItsSettings() {
		// Settings whose only item has version 0.9 make the game log that error and keep the menu
		// hidden.
		string noItem = Start.serveSettings("<items><item id=\"0.9\"><en><banner>1</banner></en></item></items>");
		Start s = new Start().run("wait 0.5\nshow uiPanel\n", noItem);
		Assert.Contains("XML Error : not need item version.", s.output);
		Assert.Contains("active=False", s.shown("uiPanel"));

		// Pointing WWW at port 1 on the loopback makes the request fail, so the WWW stub logs its
		// [www] line and the menu stays hidden.
		s.run("wait 0.5\nshow uiPanel\n", "http://127.0.0.1:1");
		Assert.Contains("[www]", s.output);
		Assert.Contains("active=False", s.shown("uiPanel"));

		// The first settings request gets a 404 and later ones succeed, so the first uiPanel print
		// is hidden and the one 3 s later is shown.
		string failsOnce = Start.serveSettings("<items><item id=\"1.0\"><en><edit_service>1</edit_service></en></item></items>", 1);
		s.run("wait 0.5\nshow uiPanel\nwait 3\nshow uiPanel\n", failsOnce);
		// This takes the first matching line, rather than shown's last, to catch the print made
		// before the retry.
		Assert.Contains("active=False", s.output.Split('\n').First(l => l.StartsWith("uiPanel active=")));
		Assert.Contains("active=True", s.shown("uiPanel"));
	}

	[Fact]
	public void NormalModeLevelsUpAndEndsInTheGameOverPanel() {
		// Plays 20 s of a normal game and then falls. The run checks the landing sound, a Hanage
		// clone, the background moved to bg1, and a saved best time above 20 s. It also checks
		// that mission level 1 is saved with its unlock alert.
		Start s = new Start().run(START + "tap 568 320\nshow hanageCreator\nwait 20\nshow bg\n" + FALL + "show GameoverPanel\n");
		Assert.Contains("[audio] play one shot landing", s.output);
		Assert.Contains("Hanage(Clone) active=True", s.output);
		Assert.Contains("sprite=bg1", s.shown("bg"));
		Assert.Contains("active=True", s.shown("GameoverPanel"));
		Assert.True(Start.number(s.prefs["bestTime"]) > 20);
		Assert.Contains("[native] sendIntScore", s.output);
		Assert.Contains("[native] alert プライバシーモードがアンロックされた!", s.output);
		Assert.Equal("1", s.prefs["missionLv"]);

		// The same fall under a German locale, where a comma is the decimal mark, must still print
		// 0.85 in the ad position.
		s = new Start().run(START + FALL, lang: "de_DE.UTF-8");
		Assert.Contains("[native] setAdPosition 0 | 0.85 | -2", s.output);
	}

	[Fact]
	public void JumpModeLandsOnTheNextHeadAndFallsBehindTheCamera() {
		// Jump mode with the privacy option on: a short tilt and a tap, then prints of the border,
		// the camera and the previous head while the game goes on.
		Start s = new Start("unlockDatsu=1", "optionPrivacy=1").run("wait 0.5\npress TitleMain onPressDatsuModeButton\nwait 2.5\ntilt 0.1\nwait 0.15\ntilt 0\nwait 1.8\nshow hage\ntap 10 10\nwait 0.6\nshow border\nshow Main Camera\nshow prevHage\nwait 8\nshow GameoverPanel\n");
		// Some KamitabaA clone line must carry a number below -1.7 right after the first ", " in
		// that line.
		Assert.Contains(s.output.Split('\n'), l => l.Contains("KamitabaA(Clone)") && Start.number(Regex.Match(l, @", (-?[\d.]+),").Groups[1].Value) < -1.7f);
		Assert.InRange(s.shownX("border").Last(), 4f, 8f);
		Assert.True(s.shownX("Main Camera").Last() > 0);
		Assert.Contains("sprite=hagePrivacy", s.shown("prevHage"));
		Assert.Contains("active=True", s.shown("GameoverPanel"));
	}

	[Fact]
	public void TapModeCountsFromTheFirstHitUntilAHeadSinksUntouched() {
		// In tap mode, one tap on the head makes a NukegeA clone, and 8 s without touches end the
		// game with a best time saved.
		Start s = new Start("unlockIku=1").run("wait 0.5\npress TitleMain onPressIkuModeButton\nwait 3\ntap hage\nshow keHolder\nwait 8\nshow GameoverPanel\n");
		Assert.Contains("NukegeA(Clone) active=True", s.output);
		Assert.Contains("active=True", s.shown("GameoverPanel"));
		Assert.True(s.prefs.ContainsKey("bestTime"));

		// Sixteen taps 0.9 s apart, then twice: a head left alone, a continue and a print of
		// hageBase.
		s = new Start("unlockIku=1").run("wait 0.5\npress TitleMain onPressIkuModeButton\nwait 3\n" + string.Concat(Enumerable.Repeat("tap hage\nwait 0.9\nshow hageBase\n", 16))
			+ string.Concat(Enumerable.Repeat("wait 2\ntap hage\nwait 6\npress GameoverPanel onPressContinueButton\nshow hageBase\n", 2)));
		Assert.StartsWith("hageBase active=False", s.shown("hageBase"));
		string[] lines = s.output.Split('\n');
		// Each hidden hageBase line is compared with the line after it; the range stops one line
		// short so that this next line always exists.
		foreach (int i in Enumerable.Range(0, lines.Length - 1).Where(i => lines[i].StartsWith("hageBase active=False"))) {
			// These are the decimal numbers of each line in order: b[0] and b[1] are the printed x
			// and y, and b[3], the fourth number, is used as an angle in degrees.
			float[] b = Regex.Matches(lines[i], @"-?\d+\.\d+").Select(m => Start.number(m.Value)).ToArray();
			float[] h = Regex.Matches(lines[i + 1], @"-?\d+\.\d+").Select(m => Start.number(m.Value)).ToArray();
			double z = b[3] * Math.PI / 180;
			// The offset from the base to the next line's position, projected on (cos z, sin z),
			// must lie within 0.03. So that position sits on the line through the base at right
			// angles to that direction.
			Assert.InRange((h[0] - b[0]) * Math.Cos(z) + (h[1] - b[1]) * Math.Sin(z), -0.03, 0.03);
		}
	}

	[Fact]
	public void HGModeClearUnlocksLevelSixAndTheBackKeyReturns() {
		// At mission level 5 with both other modes played, a small tilt in HG mode reaches gokou
		// and saves level 6 with its alert. Escape then returns to the title.
		Start s = new Start("missionLv=5", "playedDatsu=1", "playedIku=1").run("wait 0.5\npress TitleMain onPressHGButton\nwait 1.8\ntilt 0.01\nwait 3.8\nshow gokou\nwait 1\nkey escape\nwait 0.5\nshow uiPanel\n");
		Assert.Contains("active=True", s.shown("gokou"));
		Assert.Contains("[native] alert スカルプリンモードがアンロックされた!", s.output);
		Assert.Equal("6", s.prefs["missionLv"]);
		Assert.Contains("active=True", s.shown("uiPanel"));
	}

	[Fact]
	public void HGModeWithoutTheMissionsSlipsOffAndStartsAgain() {
		// Without those prefs, the player is left of x = -1 after 2 s and back at x = 0 a second
		// later, with gokou still hidden.
		Start s = new Start().run("wait 0.5\npress TitleMain onPressHGButton\nwait 2\nshow player\nwait 1\nshow player\nshow gokou\n");
		Assert.True(s.shownX("player")[0] < -1);
		Assert.Equal(0, s.shownX("player")[1]);
		Assert.Contains("active=False", s.shown("gokou"));
	}

	[Fact]
	public void GameOverPanelSharesContinuesAndAppliesTheSettings() {
		// One game-over panel works through sharing, ranking, more apps and the privacy setting.
		// It then does a continue, a second fall and an ad close that reports success:0.
		Start s = new Start("missionLv=1").run(START + FALL
			+ "press GameoverPanel onPressShareTWButton\nshow kaniImg\npress GameoverPanel onPressRankingButton\npress GameoverPanel onPressMoreAppsButton\n"
			+ "press GameoverPanel onPressSettingButton\npress settingMenuPrivacyMode onPressCheckButton\npress SettingPanel onPressedBackButton\nshow hage\n"
			+ "press GameoverPanel onPressContinueButton\nshow GameoverPanel\n" + FALL + "press GameoverPanel _onCloseAdMobInterstitialAd success:0\n");
		Assert.Matches(@"shareText twitter \| My score is \d+\.\d\d seconds", s.output);
		Assert.Contains("kaniImg active=True", s.output);
		Assert.Contains("[native] showRanking", s.output);
		Assert.Contains("[url] https://play.google.com/store/apps/developer?id=YOUR_DEVELOPER_ID1", s.output);
		// The privacy switch pressed in settings changes the head's sprite.
		Assert.Contains("sprite=hagePrivacy0", s.shown("hage"));
		Assert.Contains("[native] showAdMobInterstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID | GameoverPanel", s.output);
		// Any hidden print of the panel counts, and here that is the print right after the
		// continue.
		Assert.Contains("GameoverPanel active=False", s.output);
		Assert.Contains("[native] alert Ad load error.", s.output);
	}

	[Fact]
	public void GameOverWithNoContinueLeftGoesToTheTitle() {
		// With end_ad 0 in the settings, continuing shows no interstitial and lands on the title.
		string noContinue = Start.serveSettings("<items><item id=\"1.0\"><en><end_ad>0</end_ad><edit_service>1</edit_service></en></item></items>");
		Start s = new Start().run(START + FALL + "press GameoverPanel onPressContinueButton\nwait 0.1\nshow uiPanel\n", noContinue);
		Assert.DoesNotContain("showAdMobInterstitial", s.output);
		Assert.Contains("active=True", s.shown("uiPanel"));
	}

	[Fact]
	public void SettingsSwitchSaveAndAreReadBackByALaterStart() {
		// At mission level 3, this turns on the kinai switch and then the notification switch,
		// accepts the notice prompt and leaves settings.
		Start s = new Start("missionLv=3").run("wait 0.5\npress TitleMain onPressSettingButton\nshow SettingPanel\n"
			+ "press settingMenuKinaiMode onPressCheckButton\nwait 0.3\nshow settingMenuKinaiMode\n"
			+ "press settingMenuNotificationMode onPressCheckButton\nshow oshirasePanel\npress SettingPanel onPressOshiraseYesButton\npress SettingPanel onPressedBackButton\n");
		Assert.Contains("checkButton active=True", s.shownTree("settingMenuNotificationMode"));
		Assert.Contains("settingMenuNenkinMode active=True", s.shownTree("settingMenuNenkinMode"));
		Assert.Contains("checkButton active=False", s.shownTree("settingMenuNenkinMode"));
		Assert.Contains("active=False", s.shown("settingMenuSleepMode"));
		// A check at -33 marks a switch off and one at 33 marks it on; the second check print
		// comes from the SettingPanel print, and the last one from the kinai row after its press.
		Assert.Equal(-33, s.shownX("check")[1]);
		Assert.Equal(33, s.shownX("check").Last());
		Assert.Contains("active=True", s.shown("oshirasePanel"));
		Assert.Contains("[native] setLocalNotificationNextDate", s.output);
		Assert.Equal("1", s.prefs["optionKinai"]);
		Assert.Equal("1", s.prefs["optionNews"]);

		// A later start on the same prefs file reads the kinai switch back as on, and pressing the
		// notification switch now turns it off.
		s.run("wait 0.5\npress TitleMain onPressSettingButton\nshow settingMenuKinaiMode\npress settingMenuNotificationMode onPressCheckButton\n");
		Assert.Equal(33, s.shownX("check").Last());
		Assert.Contains("[native] cancelAllLocalNotifications", s.output);
		Assert.Equal("0", s.prefs["optionNews"]);
	}

	[Fact]
	public void ANoticeRefusedTurnsTheSwitchBackOff() {
		// Refusing the notice prompt puts the switch back at -33 and books no notification.
		Start s = new Start("missionLv=3").run("wait 0.5\npress TitleMain onPressSettingButton\npress settingMenuNotificationMode onPressCheckButton\npress SettingPanel onPressOshiraseNoButton\nwait 0.3\nshow settingMenuNotificationMode\nshow oshirasePanel\n");
		Assert.Equal(-33, s.shownX("check").Last());
		Assert.Contains("active=False", s.shown("oshirasePanel"));
		Assert.DoesNotContain("setLocalNotificationNextDate", s.output);
	}

	[Fact]
	public void MissionReviewAdvancesTheLevelOnResume() {
		// The review button opens the store page; the level rises only at the resume that follows,
		// with its alert, and the complete flag is cleared.
		Start s = new Start("missionLv=1").run("wait 0.5\npress TitleMain onPressSettingButton\npress missionWindow onPressReviweBtn\npress SettingPanel onPressedBackButton\nresume\n");
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=YOUR_APP_PACKAGE_ID", s.output);
		Assert.Contains("[native] alert 機内モードがアンロックされた!", s.output);
		Assert.Equal("2", s.prefs["missionLv"]);
		Assert.Equal("0", s.prefs["missionCompleteFlg"]);
	}

	[Fact]
	public void TheSixthLoginStampReachesLevelFive() {
		// The last stamp was yesterday and the next one is due now, so this start counts another
		// day: everyCount 5 becomes 6, stamp7 shows and level 4 becomes 5.
		Start s = new Start("missionLv=4", "everyCount=5", "everyToday=" + yesterday(), "everyTomorrow=" + DateTime.Now.ToBinary()).run("wait 2\nshow LoginBonusPanel\n");
		Assert.Contains("active=True", s.shown("stamp7"));
		Assert.Contains("[native] alert おやすみモードがアンロックされた!", s.output);
		Assert.Equal("5", s.prefs["missionLv"]);
		Assert.Equal("6", s.prefs["everyCount"]);
	}

	[Fact]
	public void ANoticeSlotPassedUnlocksJumpModeAtThreeAndTapModeAtSeven() {
		// A notice slot a minute old has already passed.
		string passed = "oshiraseStartTime=" + DateTime.Now.AddMinutes(-1).ToBinary();
		// The third notice unlocks the jump mode and books the next notice.
		Start s = new Start("optionNews=1", "haveOshirase=2", passed).run("wait 0.5\nresume\nshow uiPanel\n");
		Assert.Equal("3", s.prefs["haveOshirase"]);
		Assert.Contains("active=True", s.shown("datsuModeButton"));
		Assert.Contains("[native] setLocalNotificationNextDate", s.output);

		// There is no resume here: the start alone counts the passed slot, and the seventh notice
		// unlocks tap mode.
		s = new Start("optionNews=1", "haveOshirase=6", passed).run("wait 0.5\nshow uiPanel\n");
		Assert.Equal("7", s.prefs["haveOshirase"]);
		Assert.Equal("1", s.prefs["unlockIku"]);
		Assert.Contains("active=True", s.shown("ikuModeButton"));
	}

	[Fact]
	public void TheBackKeyQuitsFromTheTitleAndFromAGame() {
		// Escape at the title quits, and the output holds no "> show", so the show command after
		// the quit left no trace.
		Start s = new Start().run("wait 0.5\nkey escape\nshow uiPanel\n");
		Assert.Contains("[native] quit", s.output);
		Assert.DoesNotContain("> show", s.output);

		// The same check from inside a normal game.
		s.run(START + "key escape\nshow border\n");
		Assert.Contains("[native] quit", s.output);
		Assert.DoesNotContain("> show", s.output);
	}
}
