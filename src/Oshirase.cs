/*
 * Schedules a single local notification at 12:30 that carries the next message of a 32-message
 * series, and counts how many messages have been delivered. The state every method shares is a
 * start time kept in PlayerPrefs. create writes the next slot; the private update step compares
 * that slot with the clock, credits UserData.haveOshirase, advances the slot and calls create
 * again. checkNewOshirase and resetAll both go through that update first, so they do nothing until
 * create has stored a start time once. In debug notification mode, the stored slot and the
 * crediting step use DEBUG_MIN_INTERVAL minutes instead of a day.
 */
using UnityEngine;

public class Oshirase : MonoBehaviour{
	/// <summary>
	/// Minutes between slots when Setting.debugLocalNotification is on; create uses it to place the
	/// stored start time and the update step uses it to advance that time.
	/// </summary>
	private static int	DEBUG_MIN_INTERVAL = 3;

	/// <summary>
	/// Indexed by the same 0 to 6 value as System.DayOfWeek, Sunday first; create puts the matching
	/// entry in front of each message.
	/// </summary>
	private static string[]	WEEK_MESSAGES = new string[]{
		"日曜日だよ。 ",
		"月曜日だよ。",
		"火曜日だよ。",
		"水曜日だよ。",
		"木曜日だよ。",
		"金曜日だよ。",
		"土曜日だよ。"
	};

	//作成
	public static bool	create(bool isEmptyLoop)
	{
		// LocalNotificationが有効化されているか
		if (Native.isEnabledLocalNotificationPermission()) {
			// ローカルプッシュ通知の登録をすべて削除
			Native.cancelAllLocalNotifications();

			// 現在使ったoshirase数を記録
			int loopStartIndex = isEmptyLoop ? 0 : UserData.haveOshirase;

			// 今日は既に配信後か？
			bool isToday = false;
			System.DateTime nowTime = System.DateTime.Now;
			// Before 12:30 today's slot is still ahead, so scheduling starts today; from 12:30 on
			// (for example at 12:30 or 15:00) it starts tomorrow.
			if (nowTime.Hour<12)isToday=true;
			else if (nowTime.Hour == 12 && nowTime.Minute < 30)isToday=true;
			// 開始が今日か明日かのフラグ
			if (Setting.debugAlert && !Setting.debugLocalNotification) {
				if (isToday)Native.simpleAlert("本日12時30に設定");
				else Native.simpleAlert("本日12時30は過ぎているので明日に設定");
			}
			// Day offset of the first notification, 0 for today and 1 for tomorrow; it seeds
			// addDayNum and is reused when the stored start time is computed.
			int dayDuration = isToday ? 0 : 1;

			// 曜日の取得をして開始の通知メッセージ作成
			System.DayOfWeek dayOfWeek = nowTime.DayOfWeek;
			int dayOfWeekInt = 0;
			// The chain yields the same numbers as casting DayOfWeek to int, which matches the
			// order of WEEK_MESSAGES.
			if (dayOfWeek == System.DayOfWeek.Sunday)dayOfWeekInt=0;
			else if (dayOfWeek == System.DayOfWeek.Monday)dayOfWeekInt=1;
			else if (dayOfWeek == System.DayOfWeek.Tuesday)dayOfWeekInt=2;
			else if (dayOfWeek == System.DayOfWeek.Wednesday)dayOfWeekInt=3;
			else if (dayOfWeek == System.DayOfWeek.Thursday)dayOfWeekInt=4;
			else if (dayOfWeek == System.DayOfWeek.Friday)dayOfWeekInt=5;
			else if (dayOfWeek == System.DayOfWeek.Saturday)dayOfWeekInt=6;

			// The weekday text must name the delivery day, so it moves with the one-day shift;
			// Saturday after 12:30 goes 6 to 7 and wraps to 0, Sunday.
			if (!isToday) {
				// 今日が配信後だった場合は、通知内容も一日ずらす
				dayOfWeekInt ++;
				if (dayOfWeekInt >= 7) {
					dayOfWeekInt -= 7;
				}
			}

			// debug時は３分おき、通常時は１日おき
			// ローカルプッシュの登録上限は32個
			// 毎週部分は最初だけ書き換えて、その後から流れるようにしてある
			int addDayNum = dayDuration;
			// The 32 is replaced at once by loopStartIndex + 1, so each call registers one
			// notification, the next undelivered message; the cap keeps i inside OSHIRASES, and
			// with loopStartIndex at 32 or more the loop registers nothing.
			int maxNum = 32;

			// null送信は残りの今日分は送信しない様にしているので、送りたい数を入れる
			maxNum = loopStartIndex + 1;
			// 10月だと31日なので32日目は翌月１日になり、ずれるので最大値を32に修正
			if (maxNum > 32) {
				maxNum = 32;
			}

			// 送信するお知らせの個数分登録処理
			for (int i = loopStartIndex; i < maxNum; i++) {
				// 送る内容作成
				string eachDayOfWeekMsg = isEmptyLoop ? string.Empty : WEEK_MESSAGES[dayOfWeekInt];
				// Empty mode sends a bare "_" with no weekday; otherwise message i is used.
				// Example: with haveOshirase 5 at 10:00 on a Monday, WEEK_MESSAGES[1] +
				// OSHIRASES[5] is registered for today at 12:30.
				string oshiraseMsg = isEmptyLoop ? "_" : Setting.OSHIRASES[i];
				// Debug numbering is 1-based, so index 5 is shown as "6:".
				string debugNum = Setting.debugShowOshiraseNumber ? (i+1)+":" : string.Empty;

				// プッシュ通知を登録
				// トータルのおしらせ配信をやりきるまで登録を継続
				// OSにより、重複登録が出来ない場合がある。その際の対処をおこなうように作成
				// 一度登録したPush通知ますIdで管理で＝解除しなければならない
				// OS=>DaySub0==Sun...DaySub6==Sat、不足の場合はaddで対応
				Native.setLocalNotificationNextDate(""+i+1,debugNum+eachDayOfWeekMsg+oshiraseMsg, "O K", addDayNum, 12, 30);
				// Weekday and day offset advance together, so any further iteration targets the
				// next day with its own weekday text; 7 wraps to 0.
				dayOfWeekInt ++;
				addDayNum ++;
				dayOfWeekInt = dayOfWeekInt >= 7 ? dayOfWeekInt - 7 : dayOfWeekInt;
			}

			// 最後のoshiraseの日時記録
			System.DateTime lastTime;
			if (Setting.debugLocalNotification) {
				// In debug mode seconds are dropped and the next slot is DEBUG_MIN_INTERVAL
				// minutes ahead.
				lastTime = new System.DateTime(nowTime.Year, nowTime.Month, nowTime.Day, nowTime.Hour, nowTime.Minute, 0).AddMinutes(Oshirase.DEBUG_MIN_INTERVAL);
				Oshirase.saveOshiraseStartTime(lastTime);
			}
			else {
				// The stored start time is the same 12:30 slot just scheduled, today or tomorrow;
				// the update step credits a delivery once the clock passes it. Example: a call at
				// 15:00 stores tomorrow at 12:30.
				lastTime = nowTime.Date.AddDays(dayDuration).AddHours(12).AddMinutes(30);
				Oshirase.saveOshiraseStartTime(lastTime);
			}

			if (Setting.debugAlert) {
				if (isEmptyLoop) {
					// In empty mode loopStartIndex was 0, so the real delivered count is restored
					// for the alert text.
					loopStartIndex = UserData.haveOshirase;
				}
				Native.simpleAlert("お知らせの作成\n(次回配信:vol" + (loopStartIndex + 1) + ")\n次にくる時間:" + lastTime);
			}

			// push通知が登録出来ました
			return true;
		}
		else {
			// LocalNotificationが無効化されている
			Native.simpleAlert(Setting.OSHIRASE_ALERT_JP);
			// Nothing is cancelled or stored on this path; SettingPanel slides its toggle back off
			// when it gets false.
			return false;
		}
	}

	/// <summary>
	/// Runs the update step and then unlocks two modes by delivered count, at 3 and at 7, which
	/// line up with indices 2 and 6 of OSHIRASES. Each unlock runs only while its flag is still
	/// false. A missing start time returns early without unlocking.
	/// </summary>
	public static void checkNewOshirase() {
		// お知らせの更新
		if (!_update_startKaishiTime_and_UserDataHaveOshirase()) {
			if (Setting.debugAlert) {
				Native.simpleAlert("お知らせの確認失敗\n（startTimeが無い）");
			}
			return;// GD:アプリのplayを一度もクリアしてない場合
		}

		// アンロック情報
		if (!UserData.unlockDatsu && UserData.haveOshirase >= 3) {
			// 脱モード
			UserData.unlockDatsuMode();
		}

		if (!UserData.unlockIku && UserData.haveOshirase >= 7) {
			// 育モード
			UserData.unlockIkuMode();
		}
	}

	// お知らせワードのスタート時間保存用
	public static void saveOshiraseStartTime(System.DateTime time) {
		// ToBinary keeps the DateTimeKind along with the ticks, so FromBinary in the update step
		// restores a local time.
		PlayerPrefs.SetString("oshiraseStartTime", time.ToBinary().ToString());
	}

	// お知らせワードのスタート時間取得用
	public static string loadOshiraseStartTime() {
		// An empty string means create has never stored a start time; the update step treats that
		// as nothing to do.
		return PlayerPrefs.GetString("oshiraseStartTime", string.Empty);
	}

	public static void resetAll() {
		// The update runs first so that any passed slot is credited. Its own call to create
		// registers notifications, which the cancel below then removes. With no stored start time,
		// it returns before anything is cancelled.
		if (!_update_startKaishiTime_and_UserDataHaveOshirase()) {
			return;
		}

		Native.cancelAllLocalNotifications();
	}

	/// <summary>
	/// Logs a fixed span of 40 days plus 2 h plus 75 min, which reads as 40 day 3h 15m because the
	/// extra 60 minutes roll into the hours.
	/// </summary>
	public static void saTest() {
		System.DateTime nowTime = System.DateTime.Now;
		System.DateTime lastTime = System.DateTime.Now;
		lastTime = lastTime.AddDays(40);
		lastTime = lastTime.AddHours(2);
		lastTime = lastTime.AddMinutes(75);

		System.TimeSpan physicalLengthSpan = lastTime - nowTime;
		Debug.Log("saC= " + physicalLengthSpan.Days + "day " + physicalLengthSpan.Hours + "h " + physicalLengthSpan.Minutes + "m.");
	}

	/// <summary>
	/// Advances the schedule by at most one slot per call and then registers the next notification.
	/// Returns false when no start time is stored or a FormatException is caught.
	/// </summary>
	private static bool _update_startKaishiTime_and_UserDataHaveOshirase() {
		string startTimeStr = Oshirase.loadOshiraseStartTime();
		if (startTimeStr == string.Empty) {
			return false; // GD:アプリのplayを一度もクリアしてない場合
		}

		// 念の為、UserDataはnewsnoがonかどうかをこちらでも保証しておく
		if (!Native.isEnabledLocalNotificationPermission() && UserData.optionNews) {
			if (Setting.debugAlert) {
				Native.simpleAlert("OS通知設定がオフ");
			}

			// If the OS permission was withdrawn while the option was on, the option is switched
			// off and saved so that the settings toggle matches.
			UserData.optionNews =false;
			UserData.saveOptionNews();
			// OSの通知解除
			Native.cancelAllLocalNotifications();
		}

		// お知らせの更新
		System.DateTime nowTime = System.DateTime.Now;
		// FromBinary reverses the ToBinary encoding written by saveOshiraseStartTime.
		System.DateTime oshiraseStartTime = System.DateTime.FromBinary(System.Convert.ToInt64(startTimeStr));
		// Kept for the debug alert that reports the old and new counts.
		int beforeHave = UserData.haveOshirase;

		try {
			// お知らせ配信の更新
			System.TimeSpan physicalLengthSpan = nowTime - oshiraseStartTime;

			if (Setting.debugLocalNotification) {
				if (nowTime > oshiraseStartTime) {
					int duration = 1;
					// 経過時間 / 開始時からの時間
					int timeNum = physicalLengthSpan.Days * 24 * 60 + physicalLengthSpan.Hours * 60 + physicalLengthSpan.Minutes;
					if (timeNum >= Oshirase.DEBUG_MIN_INTERVAL) {
						duration += timeNum / Oshirase.DEBUG_MIN_INTERVAL;
					}
					// Whatever the elapsed time, duration ends as 1, so a call credits one message
					// and moves the slot by DEBUG_MIN_INTERVAL minutes.
					duration = 1;// GD:電池減るのでほんとはダメ

					if (Native.isEnabledLocalNotificationPermission()) {
						// A message is credited only while notifications are allowed, but the
						// start time below advances either way, so slots that pass with permission
						// off are never counted.
						UserData.haveOshirase += duration;
						UserData.saveHaveOshirase();
					}
					else if (Setting.debugAlert) {
						Native.simpleAlert("通知設定がオフのためお知らせの更新(+" + duration + ")はありません");
					}

					oshiraseStartTime = oshiraseStartTime.AddMinutes(duration * Oshirase.DEBUG_MIN_INTERVAL);
					Oshirase.saveOshiraseStartTime(oshiraseStartTime);
				}
			}
			else {
				if (nowTime > oshiraseStartTime) {
					int duration = 1;
					// 経過時間 / 開始時からの時間
					int dayNum = physicalLengthSpan.Days;
					if (dayNum >= 1) {
						duration += dayNum;
					}
					// Same single-step rule for days. Example: start Monday 12:30 and now
					// Wednesday 09:00 credits one and stores Tuesday 12:30, which has still
					// passed, so the next call credits again.
					duration = 1;// GD:電池減るのでほんとはダメ

					if (Native.isEnabledLocalNotificationPermission()) {
						UserData.haveOshirase += duration;
						UserData.saveHaveOshirase();
					}
					else if (Setting.debugAlert) {
						Native.simpleAlert("通知設定がオフのためお知らせの更新(+" + duration + ")はありません");
					}

					oshiraseStartTime = oshiraseStartTime.AddDays(duration);
					Oshirase.saveOshiraseStartTime(oshiraseStartTime);
				}
			}
		}
		catch (System.FormatException) {
			Native.simpleAlert("FormatException - don't load UserData.oshiraseStartTime");
			return false;
		}

		if (Setting.debugAlert) {
			if (beforeHave == UserData.haveOshirase) {
				Native.simpleAlert("お知らせの新着無し\n(配信完了:vol" + UserData.haveOshirase + ")\n次回の時間:" + oshiraseStartTime);
			}
			else {
				Native.simpleAlert("お知らせの更新\n(配信完了:vol" + beforeHave + "->" + UserData.haveOshirase + ")\n次回の時間:" + oshiraseStartTime);
			}
		}

		// お知らせ再配置
		if (UserData.haveOshirase >= 32) {
			// おやすみモードの場合空っぽで配信する場合に対応
			if (Native.isEnabledLocalNotificationPermission()) {
				// 全部配信済みの場合は全てがからっぽの配信
				Oshirase.create(true);
			}
		}
		// 31日未満の場合は再配置
		else if (UserData.haveOshirase < 32) {
			// Below 32 the next unsent message is scheduled. At 32 or more an empty notification
			// is registered only while permission is on, because create shows an alert when it is
			// off.
			Oshirase.create(false);
		}

		return true;
	}
}
