/*
 * Calls the game's rules directly in the test process. The static constructor points PlayerPrefs
 * at a temp file and registers the scenes. Each test loads a scene with Engine.LoadLevel, finds
 * components by object name and sets UserData statics. It then checks fields, PlayerPrefs and the
 * captured console. UserData state and the prefs file carry over from test to test, so each test
 * sets every value it reads. The console writer and the culture are process-wide, and the
 * assembly's disabled test parallelization keeps tests from clashing over them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on, called in this process on the scenes as the start
/// builds them (no frames run).
/// </summary>
public class RuleTests {
	private readonly StringWriter log = new StringWriter();

	/// <summary>
	/// Runs once before any test, so all tests share this one prefs file.
	/// </summary>
	static RuleTests() {
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName());
		Scenes.register();
	}

	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets an empty log, and en-US fixes
	/// the number format of the logged text.
	/// </summary>
	public RuleTests() {
		Console.SetOut(log);
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
	}

	private static T find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	[Fact]
	public void CrossLineAndCircleGivesNoneOneOrTwoNearerFirst() {
		// A segment far from the unit circle, or one of zero length, gives no points. (0,0) to
		// (2,0) starts inside and crosses once, at (1,0). (-2,0) to (2,0) crosses twice, listed
		// nearer its start first, so reversing the segment reverses the order.
		Assert.Empty(GetCrossLineAndCircle.get(new Vector2(5, 5), new Vector2(6, 6), new Vector2(), 1));
		Assert.Empty(GetCrossLineAndCircle.get(new Vector2(1, 1), new Vector2(1, 1), new Vector2(), 1));
		Assert.Equal(new[] { new Vector2(1, 0) }, GetCrossLineAndCircle.get(new Vector2(), new Vector2(2, 0), new Vector2(), 1));
		Assert.Equal(new[] { new Vector2(-1, 0), new Vector2(1, 0) }, GetCrossLineAndCircle.get(new Vector2(-2, 0), new Vector2(2, 0), new Vector2(), 1));
		Assert.Equal(new[] { new Vector2(1, 0), new Vector2(-1, 0) }, GetCrossLineAndCircle.get(new Vector2(2, 0), new Vector2(-2, 0), new Vector2(), 1));
	}

	[Fact]
	public void TimeDisplaysShowMinutesSecondsAndHundredths() {
		Engine.LoadLevel("hg");
		TimeDisplay time = find<TimeDisplay>("TimeDisplay");
		// 125.25 s is 2 min 5 s 25 hundredths, so the digits read 0 2 0 5 2 5.
		time.setTime(125.25f);
		Assert.Equal("num0 num2 num0 num5 num2 num5", string.Join(" ", new[] { time.m1, time.m2, time.s1, time.s2, time.mm1, time.mm2 }.Select(r => r.sprite.name)));

		Engine.LoadLevel("title");
		UITimeDisplay best = find<UITimeDisplay>("bestTimeDisplay");
		// 6015.5 s is 100 min 15.50 s, which the title display shows as 1 0, 1 5, 5 0.
		best.setTime(6015.5f);
		Assert.Equal("num1 num0 num1 num5 num5 num0", string.Join(" ", new[] { best.m1, best.m2, best.s1, best.s2, best.mm1, best.mm2 }.Select(i => i.sprite.name)));
	}

	[Fact]
	public void EveryDayCheckCountsTheNextDayOnlyAndRestartsAfterAGap() {
		DateTime now = DateTime.Now;
		// Same day: the last check is now and the next day is tomorrow, so -1 comes back and the
		// count stays at 2.
		UserData.everyCount = 2;
		UserData.everyToday = now.ToBinary().ToString();
		UserData.everyTomorrow = now.AddDays(1).ToBinary().ToString();
		Assert.Equal(-1, UserData.checkEveryDay());
		Assert.Equal(2, UserData.everyCount);

		// The next day is reached, so count 3 is returned and saved, and the next expected day
		// moves to tomorrow.
		UserData.everyToday = now.AddDays(-1).ToBinary().ToString();
		UserData.everyTomorrow = now.ToBinary().ToString();
		Assert.Equal(3, UserData.checkEveryDay());
		Assert.Equal(3, PlayerPrefs.GetInt("everyCount", 0));
		Assert.Equal(now.AddDays(1).Date, DateTime.FromBinary(long.Parse(UserData.everyTomorrow)).Date);

		// With the expected day two days ago, a day was missed, so -1 comes back and the count
		// resets to 0.
		UserData.everyToday = now.AddDays(-3).ToBinary().ToString();
		UserData.everyTomorrow = now.AddDays(-2).ToBinary().ToString();
		Assert.Equal(-1, UserData.checkEveryDay());
		Assert.Equal(0, UserData.everyCount);
	}

	[Fact]
	public void NoticesStartTodayOrTomorrowWithThatWeekday() {
		DateTime now = DateTime.Now;
		// The slot is 12:30: before it the notice starts today (0), from then on it starts
		// tomorrow (1), and the weekday in the message follows from that.
		int day = now.Hour < 12 || now.Hour == 12 && now.Minute < 30 ? 0 : 1;
		string weekday = new[] { "日", "月", "火", "水", "木", "金", "土" }[((int)now.DayOfWeek + day) % 7] + "曜日だよ。";
		// haveOshirase 4 selects OSHIRASES[4] as the booked text.
		UserData.haveOshirase = 4;
		Assert.True(Oshirase.create(false));
		Assert.Contains("[native] setLocalNotificationNextDate 41 | " + weekday, log.ToString());
		Assert.Contains(Setting.OSHIRASES[4] + " | O K | " + day + "/12/30", log.ToString());
		// The saved start time is that day at 12:30, which is 12.5 hours after midnight.
		Assert.Equal(now.Date.AddDays(day).AddHours(12.5), DateTime.FromBinary(long.Parse(Oshirase.loadOshiraseStartTime())));

		Assert.True(Oshirase.create(true));
		Assert.Contains("[native] setLocalNotificationNextDate 01 | _ | O K | " + day + "/12/30", log.ToString());
	}

	[Fact]
	public void AResumeCountsANoticeOnlyOnceItsSlotHasPassed() {
		UserData.unlockDatsu = false;
		UserData.haveOshirase = 2;
		// With no start time saved, nothing is counted.
		PlayerPrefs.SetString("oshiraseStartTime", string.Empty);
		Oshirase.checkNewOshirase();
		Assert.Equal(2, UserData.haveOshirase);

		// A slot an hour ahead has not passed yet, so the count and the unlock stay as they were.
		Oshirase.saveOshiraseStartTime(DateTime.Now.AddHours(1));
		Oshirase.checkNewOshirase();
		Assert.Equal(2, UserData.haveOshirase);
		Assert.False(UserData.unlockDatsu);

		// The slot passed an hour ago, so count 3 is saved and the jump mode is unlocked.
		Oshirase.saveOshiraseStartTime(DateTime.Now.AddHours(-1));
		Oshirase.checkNewOshirase();
		Assert.Equal(3, UserData.haveOshirase);
		Assert.Equal(3, PlayerPrefs.GetInt("haveOshirase", 0));
		Assert.True(UserData.unlockDatsu);
	}

	[Fact]
	public void SettingRowsAreHiddenLockedOrSwitchableByMissionLevel() {
		Engine.LoadLevel("title");
		// With 3 as setup's second argument, the row is hidden at mission level 2. At level 3 it
		// shows locked, with no switch and not the unlocked name sprite. At level 4, called with
		// true, it shows its switch on at x = 33 with the unlocked sprite.
		SettingMenu row = find<SettingMenu>("settingMenuNenkinMode");
		UserData.missionLv = 2;
		row.setup(false, 3);
		Assert.False(row.gameObject.activeSelf);

		UserData.missionLv = 3;
		row.setup(false, 3);
		Assert.True(row.gameObject.activeSelf);
		Assert.False(row.checkButton.gameObject.activeSelf);
		Assert.NotEqual(row.unlockedNameSprite, row.descriptionImg.sprite);

		UserData.missionLv = 4;
		row.setup(true, 3);
		Assert.True(row.checkButton.gameObject.activeSelf);
		Assert.Equal(row.unlockedNameSprite, row.descriptionImg.sprite);
		Assert.Equal(33, row.checkPanel.rectTransform.anchoredPosition.x);
	}

	[Fact]
	public void CompletedMissionsAdvanceLevelOneAndThree() {
		Engine.LoadLevel("title");
		SettingPanel panel = find<SettingPanel>("SettingPanel");
		UserData.missionLv = 2;
		UserData.missionCompleteFlg = true;
		// At level 2 a completed mission does nothing and returns false.
		Assert.False(panel.checkMissionCompleteActions());
		Assert.Equal(2, UserData.missionLv);

		UserData.missionLv = 1;
		// Level 1, with the flag still set, advances to 2, clears the flag and alerts
		// UNLOCKED_MESSAGE[1].
		Assert.True(panel.checkMissionCompleteActions());
		Assert.Equal(2, UserData.missionLv);
		Assert.False(UserData.missionCompleteFlg);
		Assert.Contains("alert " + Setting.UNLOCKED_MESSAGE[1], log.ToString());

		UserData.missionLv = 3;
		UserData.missionCompleteFlg = true;
		UserData.everyCount = 4;
		// Level 3 advances to 4, which is saved, and the login-day count restarts at 0.
		Assert.True(panel.checkMissionCompleteActions());
		Assert.Equal(4, PlayerPrefs.GetInt("missionLv", 0));
		Assert.Equal(0, UserData.everyCount);
		Assert.Contains("alert " + Setting.UNLOCKED_MESSAGE[3], log.ToString());
	}

	[Fact]
	public void GameOverCallbacksReadTheLastSuccessAndShareTruncatedHundredths() {
		Engine.LoadLevel("game");
		GameoverPanel panel = find<GameoverPanel>("GameoverPanel");
		int closed = 0, shared = 0;
		panel.callbackCloseAdmobInterstitial = () => closed++;
		panel.callbackShareTwitterOrFacebook = () => shared++;
		// Only the last success value counts: "success:1" runs the close callback, while
		// "success:1&success:0" reads 0, skips the callback and alerts an error.
		panel._onCloseAdMobInterstitialAd("success:1");
		Assert.Equal(1, closed);
		panel._onCloseAdMobInterstitialAd("success:1&success:0");
		Assert.Equal(1, closed);
		Assert.Contains("alert Ad load error.", log.ToString());

		// 1.0625 s is shared with two decimals as 1.06, and sharing shows kaniImg and runs the
		// share callback.
		panel.sendCurrentRecord(1.0625f);
		panel.onPressShareFBButton();
		Assert.Contains("shareText facebook | My score is 1.06 seconds", log.ToString());
		Assert.Equal(1, shared);
		Assert.True(panel.kaniImg.gameObject.activeSelf);
	}

	[Fact]
	public void HairWearsOutUnderTheBorderUntilItFalls() {
		Engine.LoadLevel("game");
		Hage hage = find<Hage>("hage");
		hage.setHusahusa(0);
		// After setHusahusa(0), the head's children include 20 Kamitaba strands.
		Transform[] strands = Enumerable.Range(0, hage.transform.childCount).Select(i => hage.transform.GetChild(i)).Where(t => t.name.StartsWith("Kamitaba")).ToArray();
		Assert.Equal(20, strands.Length);

		// Two hits of 0.03 with first argument 0 leave strand 10 standing, and a third makes it
		// fall, as the Nukege component added to it shows.
		hage.damage(0, 0.03f);
		hage.damage(0, 0.03f);
		Assert.Null(strands[10].GetComponent<Nukege>());
		hage.damage(0, 0.03f);
		Assert.NotNull(strands[10].GetComponent<Nukege>());

		// A 0.05 hit with first argument 1 drops strand 3, and damage(5, 1) drops no further
		// strand, which leaves two fallen.
		hage.damage(1, 0.05f);
		Assert.NotNull(strands[3].GetComponent<Nukege>());
		hage.damage(5, 1);
		Assert.Equal(2, strands.Count(t => t.GetComponent<Nukege>() != null));
	}
}
