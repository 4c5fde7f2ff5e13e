/*
 * Declares the internal contract for a native tracking backend: setup with an SDK key and tracking
 * mode, app-open, session start and end, opt-out, and events whose payloads are passed as JSON
 * strings. The opt-out URL is returned through an Action<string> callback, which is why System is
 * imported.
 */
using System;

namespace Nex8Tracking.Internal.Native {
	internal interface ITracking
	{
		// 初期化
		void InitializeTracker(string sdkKey);
		// トラッキングモード
		void SetTrackingMode(int trackingMode);
		// アプリ起動
		void OpenedApp();
		// ユーザー情報削除
		void OptOutTracking();
		// オプトアウトURL取得
		void GetOptOutUrl(Action<string> callback);
		// セッション開始
		void StartSession();
		// セッション終了
		void EndSession();
		// 閲覧した商品
		void DisplayedItems(string jsonString);
		// カートに追加（お気に入り追加）
		void AddedToShippingCart(string jsonString);
		// 購入した商品
		void BoughtItems(string jsonString);
		// 会員新規登録
		void RegisteredMember(string jsonString);
		// ログイン
		void LoggedIn(string jsonString);
		// 汎用ビュー
		void PageView(string urlScheme);
		// 検索
		void SearchedItems(string keyWord);
		// カスタムイベント
		void CustomEvent(string eventKey, string jsonString);

	}
}
