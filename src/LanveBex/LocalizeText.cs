/*
 * Loads a JSON table of localized strings and replaces the text of UI Text components with the
 * entry for the device language. LoadData fills the static dataDict, either from the locally saved
 * copy or by downloading the file and saving it. GetText reads from that table, so LoadData must
 * have completed first. On Awake, each LocalizeText component uses its Text's current content as
 * the key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using MiniJSON;

namespace LanveBex
{
	public class LocalizeText : MonoBehaviour
	{
		// 英語をデフォルト言語に設定
		const SystemLanguage defaultLanguage = SystemLanguage.English;

		static Dictionary<string, object> dataDict;

		/// <summary> データ読み込み </summary>
		public static void LoadData (System.Action onComplete, bool fromLocalData = false)
		{
			// サーバーから言語ファイルダウンロード
			var localizeData = DataSerializer.GetData<Dictionary<string, object>> (DataKeys.LocalizeText.ToString ());
			// The saved copy is used only when requested and present; otherwise the file is
			// downloaded even if a copy exists.
			if (fromLocalData && localizeData != null) {
				dataDict = localizeData;
				onComplete ();
				return;
			}
			
			var link = "https://assets.example/localization.dat";
			// The loader returns false when the text is missing, does not parse to an object, or
			// throws. onComplete runs only after a successful parse and save.
			DataDownload.Create (link).SetOnLoaded (text => {
				if (text == null) {
					return false;
				}

				// JSON化して保持
				try {
					dataDict = (Dictionary<string,object>)Json.Deserialize (text);
					if (dataDict == null) {
						return false;
					}
					DataSerializer.SetData (DataKeys.LocalizeText.ToString (), dataDict, false);
					onComplete ();
					return true;
				} catch (Exception) {
					return false;
				}

			});
		}

		public class Text
		{
			public string text;
			/// <summary>
			/// Left at 0 by the one-argument constructor, which Awake treats as keeping the current
			/// font size.
			/// </summary>
			public int size;

			public Text (string text, int size)
			{
				this.text = text;
				this.size = size;
			}

			public Text (string text)
			{
				this.text = text;
			}
		}

		/// <summary> テキスト取得 </summary>
		/// <param name="key">言語移管設計書で設定したキー</param>
		public static Text GetText (string key)
		{
			
			// 該当キーが無い場合は落とす
			if (!dataDict.ContainsKey (key)) {
				return null;
			}
			
			// 言語別辞書取得
			var textDict = (Dictionary<string,object>)dataDict [key];
			
			// 該当言語が無い場合は落とす
			string language = Application.systemLanguage.ToString ();
			// Entries are keyed by SystemLanguage names. When the device language has no entry,
			// English is tried, and null is returned if that is missing too.
			if (!textDict.ContainsKey (language)) {
				
				// デフォルト言語
				language = defaultLanguage.ToString ();
				if (!textDict.ContainsKey (language)) {
					
					return null;
				}
				
			}
			
			// 該当言語のテキストを取得し返却
			var data = textDict [language];
			
			if (data is string) {
				return new Text ((string)data);
			}
			
			// An object entry carries text and size; Convert.ToInt32 accepts whichever numeric
			// type the JSON parser produced for size.
			if (data is Dictionary<string, object>) {
				
				var entry = (Dictionary<string, object>)data;
				
				var text = (string)entry ["text"];
				var size = Convert.ToInt32 (entry ["size"]);
				
				return new Text (text, size);
				
			}
			
			
			return null;
		}


		void Awake ()
		{

			UnityEngine.UI.Text text = gameObject.GetComponent<UnityEngine.UI.Text> ();
			string key = text.text;
			Text newText = GetText (key);
			// An unknown key leaves the component's original text unchanged.
			if (newText == null) {
				return;
			}
			
			// 文字
			text.text = newText.text;
			// 文字サイズ
			if (newText.size > 0) {
				text.fontSize = newText.size;
			}

		}


	}

}
