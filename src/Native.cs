using UnityEngine;

/// <summary>
/// Thin static bridge: each method passes its arguments unchanged to CallJava.
/// </summary>
public class Native : MonoBehaviour  {
	public Native(){}

	// ネイティブメッセージアラート 未使用
	public static void alert(string message, int buttons, string button1, string button2, string target, string callbackFunc){
		CallJava.Alert(message, buttons, button1, button2, target, callbackFunc);
	}
	/** 未使用
	 * コールバック用親オブジェクト名、関数名を設定.
	 * 親オブジェクト名	コールバックの親オブジェクト名(自クラス名を渡す)
	 * 関数名		コールバックの関数名(今回は"callbackNative") . void型、引数(int)の関数を渡す.
	 */
	public static void simpleAlertWithCallback(string message, string target, string callbackFunc){
		CallJava.SimpleAlertWithCallback(message, target, callbackFunc);
	}

	// ネイティブメッセージアラート 未使用
	public static void simpleAlert(string message){
		CallJava.SimpleAlert(message);
	}
	
	// シェア出力
	public static void shareText (string shareType, string message) {
		Native.shareTextWithCallback(shareType, message, string.Empty, string.Empty);
	}

/** 未使用
 * シェア出力.
 * type: 通信タイプ(0:Facebook, 1:Twitter)
 * message: 投稿文
 * target: 親オブジェクト名(GameObject.Find用)
 * callbackFunc: 親オブジェクト上の関数名
 */
public static void shareTextWithCallback (string shareType, string message, string target, string callbackFunc) {
		CallJava.ShareText(shareType, message, target, callbackFunc);
	}

	// ネイティブ広告表示
	public static void showAd (string adType, string mediaID, string spotID) {
		CallJava.ShowAd(adType, mediaID, spotID);
	}
	
	// ネイティブ広告非表示
	public static void hideAd () {
		CallJava.HideAd();
	}

	// ネイティブ広告OFF
	public static void removeAd () {
		CallJava.RemoveAd();
	}
	
	// ネイティブ広告の位置　下から0〜1の範囲で調整
	public static void setAdPosition (float x, float y, int addHalf) {
		CallJava.SetAdPosition(x, y, addHalf);
	}
	
	/** 未使用.
	 * nendの300x100をプレゼンター(表示位置)に表示する.
	 * @param nend ID(nendの管理画面で設定したもの)
	 * @param スポットID(任意)
	 * @u3dparam y アンカー位置(0〜1)
	 */
	public static void showNend300x100Ad(string apiKey, int spotID, float y){
	}

	/** 未使用.
	 * nendの300x100を削除する.
	 */
	public static void removeNend300x100Ad(){
	}
	
	/** 未使用.
	 * nendのフルスクリーンビデオを初期化する. 
	 * @param nendID
	 * @param spotID
	 */
	public static void setupNendInterstitial(string apiKey, int spotID){
		CallJava.SetupNendInterstitial(apiKey, spotID);
	}
	
	/** 未使用.
	 * nendのフルスクリーンビデオを表示する. 
	 */
	public static void showNendInterstitial(){
		CallJava.ShowNendInterstitial();
	}
	
	// admob 実装済み
	/**
	 * AdMobの320x100のバナーを表示する（Android専用）.
	 * @param adUnitID
	 * @param y Y位置(0〜1)
	 */
	public static void showAdMob320x100Ad(string adUnitID, float y){
		CallJava.ShowAdMob320x100Ad(adUnitID, y);
	}

	/** 未使用．
	 * AdMobの320x100のバナーを削除する（Android専用）
	 */
	public static void removeAdMob320x100Ad(){
		CallJava.RemoveAdMob320x100Ad();
	}

	/**
	 * AdMobのインターステシャル広告を表示.
	 * @param adUnitID
	 */
	public static void showAdMobInterstitial(string adUnitID, string target, string callbackFunc){
		CallJava.ShowAdMobInterstitial(adUnitID, target, callbackFunc);
	}

	/** 未使用
	 * アドクロスバナー広告を表示する
	 * @param posY
	 */
	public static void showAdcropsTelopAd(float posY){
		CallJava.ShowAdcropsTelopAd(posY);
	}

	/** 未使用
	 * アドクロスバナー広告を削除する
	 */
	public static void removeAdcropsTelopAd(){
		CallJava.RemoveAdcropsTelopAd();
	}
	/**
	 * 通信中描画
	 */
	public static void showIndicator () {
		CallJava.ShowIndicator();
	}
	/**
	 * 通信中描画削除
	 */
	public static void hideIndicator () {
		CallJava.HideIndicator();
	}


	/** 
	 * テキストフィールド表示
	 * @param x 左下から中心位置までの横座標(0-1)
	 * @param y 左下から中心位置までの縦座標(0-1)
	 * @param width 横幅(0-1)
	 * @param height 縦幅(0-1)
	 * @param text 初期テキスト
	 * @param placeHolder 場所指定文字
	 */
		public static void showTextField(float posX, float posY, float width, float height, string text, string placeHolder) {
		CallJava.ShowTextField(posX, posY, width, height, text, placeHolder);
	}
	/** テキストフィールド非表示 */
		public static void hideTextField() {
		CallJava.HideTextField();
	}
	/** テキストフィールドのテキスト変更 */
		public static void setTextFieldText(string text) {
		CallJava.SetTextFieldText(text);
	}
	/** テキストフィールド明示 */
		public static string getTextFieldText() {
		return CallJava.GetTextFieldText();
	}
	
	/* ランキング画面を表示する */
	public static void showRanking () {
		CallJava.ShowRanking();
	}
	/* ランキング画面を表示する */
	public static void showRanking (string leaderboardID) {
		CallJava.ShowRanking(leaderboardID);
	}

	/** 未使用
	 * setup game_center ゲームセンター連携の初期化を行う
	 * */
	public static void setupGameCenter(){
		CallJava.SetupGameCenter();
	}

	/** 
	 * ログイン gamecenter
	 * */
	public static void gameCenterLogin(){
		CallJava.GameCenterLogin();
	}
	/**
	 * ログイン済みか判定する
	 */
	public static bool isGameCenterLogin(){
		return CallJava.IsGameCenterLogin();
		}

	/**
	 * スコアを送信する
	 */
	public static void sendIntScore (string leaderBoardID, int score){
		CallJava.SendIntScore(leaderBoardID, score);
	}

	/** 未使用
	 * アチーブメントをクリア
	 */
	public static void sendAchievement (string achievementID, float per){
		CallJava.SendAchievement(achievementID, per);
	}

/** 未使用
 * ローカル通知が有効化されているか確認する
 */
	public static bool isEnabledLocalNotificationPermission () {
		// This returns true on every call and does not ask the platform.
		return true;
	}

/** 未使用
 * IOSのAPIKeyの認証に必要なプッシュ通知情報をセットアップする
 */
	public static void setupLocalNotificationRegisterDevice(string target, string callbackFunc){
	}

	/** 
	 * ローカル通知をセットする
	 * @param notificationID 通知ID ローカル通知の削除の際に必須
	 * @param body 通知が表示された時に表示する内容
	 * @param action 通知が見された時に表示されるアクションテキスト(iOSの場合、OS8以上、通知設定->APIKeyが付与されている場合)
	 * @param time 通知を発火する時間（0で即時、１以上で指定した秒数の待機開始後即時通知）
	 */
	public static void setLocalNotification (string notificationID, string body, string action, int time){
		CallJava.SetLocalNotification(notificationID, body, action, time);
	}

	/** 未使用
	 * ローカル通知をセットする
	 * @param notificationID 通知ID ローカル通知の削除の際に必須
	 * @param body 通知が表示された時に表示する内容
	 * @param action 通知が見された時に表示されるアクションテキスト(iOSの場合、OS8以上、通知設定->APIKeyが付与されている場合)
	 * @param day 何日後
	 * @param hour 時
	 * @param minute 分
	 */
	public static void setLocalNotificationNextDate (string notificationID, string body, string action, int day, int hour, int minute){
CallJava.SetLocalNotificationNextDate(notificationID, body, action, day, hour, minute);
	}

/**
	 * ローカル通知を中止する
	 */
	public static void stopLocalNotification () {
		CallJava.StopLocalNotification();
	}

/**
	 * ローカル通知を全て削除.
	 */
	public static void cancelAllLocalNotifications () {
		CallJava.CancelAllLocalNotifications();
	}
	
	/**
	 * アイコン広告を表示する
	 * @param icons アイコン一覧データ
	 * @param iconSize アイコン１つあたりのサイズ[px] 未使用
	 */
	public static void showNendIcon (string nendID, string spotID, string icons, float iconSize) {
		CallJava.ShowNendIcon (nendID, spotID, icons, iconSize);
	}
	
	public static void hideNendIcon () {
		CallJava.HideNendIcon();
	}

	/** アプリケーションを終了するメソッド */
	public static void quit () {
		CallJava.quit ();
	}
}
