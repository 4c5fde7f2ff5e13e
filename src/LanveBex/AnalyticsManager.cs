/*
 * Turns game events into Google Analytics hits. Each public method picks a category and, where
 * needed, an action, label or value, then passes them to logEvent or logScreen. Those two build a
 * hit, attach every custom dimension currently in Properties.Dimensions, and send it through
 * GoogleAnalyticsV4.instance. SelectDimension is the one path that bypasses the builders and sends
 * no custom dimensions. Stage numbers are zero-padded to a fixed width, and enum values are sent
 * by their member names.
 */
using System;
using System.Collections.Generic;

namespace LanveBex
{
	public class AnalyticsManager
	{
		public AnalyticsManager ()
		{
		}

		public static void LogScreen (string screen){
			logScreen(screen);
		}

		public static void PlayStage (int stage, bool isClear, bool extraStage)
		{
			// D3 pads to at least three digits: stage 7 becomes "007", while 1234 stays "1234".
			var stageStr = $"{stage:D3}";
			var result = isClear ? "Clear" : "Fail";
			// The label is "Clear" or "Fail", and extraStage travels as the event value, 1 for
			// true and 0 for false.
			logEvent ("PlayStage", stageStr, result, Convert.ToInt32(extraStage));
		}

		public static void ShowInfoLine (InfoLineTypes type){
			// Enum names are sent as text, so renaming a member changes what gets recorded.
			logEvent ("ShowInfoLine", type.ToString());
		}

		/// <summary>
		/// アイドルアニメーション効果計測
		/// </summary>
		public static void ShowIdleAnimation (IdleAnimationTypes type){
			logEvent ("ShowIdleAnimation", type.ToString());
		}


		/// <summary>
		/// シェア計測
		/// </summary>
		public static void Share (ClickTypes type){
			logEvent ("Share", type.ToString());
		}

		/// <summary>
		/// リワード動画計測
		/// </summary>
		public static void RewardMovie (ClickTypes type){
			logEvent ("RewardMovie", type.ToString());
		}

		/// <summary>
		/// プレゼント計測
		/// </summary>
		public static void Present (ClickTypes type){
			logEvent ("Present", type.ToString());
		}

		/// <summary>
		/// レビュー計測
		/// </summary>
		public static void Review (ClickTypes type){
			logEvent ("Review", type.ToString());
		}

		/// <summary>
		/// 自社アプリ計測
		/// </summary>
		public static void OwnApps (ClickTypes type){
			logEvent ("OwnApps", type.ToString());
		}

		public static void TShirt (ClickTypes type){
			logEvent ("TShirt", type.ToString());
		}

		public static void NativeAd (ClickTypes type){
			logEvent ("NativeAd", type.ToString());
		}

		/// <summary>
		/// スキップ計測
		/// </summary>
		public static void SkipStage (int stage){
			var stageStr = $"{stage:D3}";
			logEvent ("SkipStage", stageStr);
		}

		/// <summary>
		/// ネコ購入計測
		/// </summary>
		public static void BuyNeko (string nekoName){
			logEvent ("BuyNeko", nekoName);
		}

		/// <summary>
		/// ネコ選択計測
		/// </summary>
		public static void SelectNeko (string nekoName){
			logEvent ("SelectNeko", nekoName);
		}

		/// <summary>
		/// キャンペーンフォロー計測
		/// </summary>
		public static void FollowCampaign (){
			logEvent ("Follow");
		}

		/// <summary>
		/// ポイント投稿計測
		/// </summary>
		public static void PostRec (string category, int score){
			// Action carries the category, the label is left null, and the score goes in the
			// integer value field.
			logEvent ("PostRec", category, null, score);
		}

		/// <summary>
		/// クリア計測
		/// </summary>
		public static void AllClear (int stageCount){
			// D4 pads to four digits, so 120 stages are sent as "0120".
			logEvent ("AllClear", $"{stageCount:D4}");
		}

		/// <summary>
		/// Android 終了ボタン計測
		/// </summary>
		public static void AndroidQuit (){
			logEvent ("AndroidQuit");
		}

		/// <summary>
		/// 広告イベント計測
		/// </summary>
		public static void InterstitialAdEvent (InterstitialAdEvents adEvent){
			// All four ad-event methods share the AdEvent category, with the ad format as action
			// and the event name as label. For example, a failed banner load logs AdEvent / Banner
			// / FailedToLoad.
			logEvent ("AdEvent", "Interstitial", adEvent.ToString ());
		}

		public static void RectangleAdEvent (RectangleAdEvents adEvent){
			logEvent ("AdEvent", "Rectangle", adEvent.ToString ());
		}

		public static void BannerAdEvent (BannerAdEvents adEvent){
			logEvent ("AdEvent", "Banner", adEvent.ToString());
		}

		public static void PopupAdEvent (PopupAdEvents adEvent){
			logEvent ("AdEvent", "Popup", adEvent.ToString ());
		}

		public static void SelectDimension (int idx, string value){
			// Uses the library's direct LogEvent overload with value 0L, so none of the custom
			// dimensions from Properties are attached to this hit.
			GoogleAnalyticsV4.instance.LogEvent ("SelectDimension", idx.ToString(), value, 0L);
		}

		private static void logScreen(string screen){
			// Screen hits carry the same custom dimensions as events.
			var screenBuilder = new AppViewHitBuilder()
				.SetScreenName (screen);

			//set custom Dimensions
			foreach (KeyValuePair<int,string> p in Properties.Dimensions) {
				// Dimensions are read fresh on every hit, so a change to Properties.Dimensions
				// applies to the next screen or event sent.
				screenBuilder.SetCustomDimension (p.Key, p.Value);
			}

			GoogleAnalyticsV4.instance.LogScreen (screenBuilder);
		}

		/// <summary>
		/// With only a category, the defaults send a null action, a null label and value 0, as
		/// FollowCampaign and AndroidQuit do.
		/// </summary>
		private static void logEvent (string category, string action = null, string label = null, int value = 0)
		{
			var eventBuilder = new EventHitBuilder ()
				.SetEventCategory (category)
				.SetEventAction (action)
				.SetEventLabel (label)
				.SetEventValue (value);

			//set custom Dimensions
			foreach (KeyValuePair<int,string> p in Properties.Dimensions) {
				// Each pair is the dimension index and its value; both logScreen and logEvent
				// attach the same set.
				eventBuilder.SetCustomDimension (p.Key, p.Value);
			}

			GoogleAnalyticsV4.instance.LogEvent (eventBuilder);


		}

		/// <summary>
		/// 広告イベント - インタースティシャル
		/// </summary>
		public enum InterstitialAdEvents{
			/// <summary>
			/// Member names become the label of AdEvent hits with action "Interstitial".
			/// </summary>
			Opening,
			Closed,
			Loaded,
			FailedToLoad,
			LeavingApplication
		}

		/// <summary>
		/// 広告イベント - バナー
		/// </summary>
		public enum BannerAdEvents{
			/// <summary>
			/// Banner events have no Opening or Closed members, unlike the interstitial and
			/// rectangle sets.
			/// </summary>
			Loaded,
			FailedToLoad,
			LeavingApplication,
		}

		/// <summary>
		/// 広告イベント - 長方型（クイットダイアログ、リワード画面）
		/// </summary>
		public enum RectangleAdEvents{
			Opening,
			Closed,
			Loaded,
			FailedToLoad,
			LeavingApplication
		}

		/// <summary>
		/// 広告イベント - ポップアップ（リワードポイント画面が宣伝画面を開いたとき）
		/// </summary>
		public enum PopupAdEvents{
			/// <summary>
			/// Popup events have no Loaded or FailedToLoad members.
			/// </summary>
			Opening,
			Closed,
			LeavingApplication
		}

		/// <summary>
		/// クリックイベント
		/// </summary>
		public enum ClickTypes{
			/// <summary>
			/// Names are sent as the action of Share, RewardMovie, Present, Review, OwnApps, TShirt
			/// and NativeAd events.
			/// </summary>
			Campaign,
			InfoLine,
			IdleAnimation,
		}

		/// <summary>
		/// クリックイベント - インフォライン
		/// </summary>
		public enum InfoLineTypes{
			/// <summary>
			/// Sent as the action of ShowInfoLine events.
			/// </summary>
			CampaignShare,
			Present,
			Skip,
			Review,
			RewardMovie,
			RewardShare,
			OwnApps,
			TShirt,
			NativeAd,
			Tips,
		}

		/// <summary>
		/// クリックイベント - アイドルアニメーション
		/// </summary>
		public enum IdleAnimationTypes{
			/// <summary>
			/// Sent as the action of ShowIdleAnimation events.
			/// </summary>
			Dance,
			Lie,
			RewardMovie,
			RewardShare,
			Present,
		}
	}
}
