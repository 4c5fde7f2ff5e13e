/*
 * Fetches a text file from a URL and retries every two seconds until the callback accepts the
 * result. A caller creates the downloader with Create and chains the Set methods before Start runs
 * on a later frame. Successful responses are Base64-decoded, decrypted and gunzipped when
 * configured, then read as UTF-8. Failures reach the callback as null. The object destroys itself
 * once the callback returns true, or after the first attempt if no callback was set.
 */
using System;
using System.Text;
using System.Collections;
using UnityEngine;

namespace LanveBex
{
	public class DataDownload : MonoBehaviour
	{
		private String url;
		private Func<String,bool> onLoaded;
		/// <summary>
		/// Because the key and IV default to non-null values, decryption runs unless SetDecryption
		/// passes null.
		/// </summary>
		private String cryptKey = "YOUR_CRYPT_KEY";
		private String cryptIv = "YOUR_CRYPT_IV";
		private bool compression = true;

		public DataDownload() {}

		public static DataDownload Create(String url){
			var obj = new GameObject ("~DataDownload");
			DontDestroyOnLoad (obj);
			var instance = obj.AddComponent<DataDownload>();
			instance.url = url;
			return instance;
		}

		public DataDownload SetOnLoaded(Func<String,bool> onLoaded){
			this.onLoaded = onLoaded;
			return this;
		}

		public DataDownload SetDecryption(String cryptKey, String cryptIv){
			this.cryptKey = cryptKey;
			this.cryptIv = cryptIv;
			return this;
		}

		public DataDownload SetUnCompression(bool compression){
			this.compression = compression;
			return this;
		}

		void Start(){
			StartCoroutine (loadData ());
		}
			
		IEnumerator loadData(){
			while (true) {
				// A new GUID query parameter gives every attempt a distinct URL, so a cache cannot
				// return an earlier response.
				string fileUrl = url + "?v=" + Guid.NewGuid ().ToString ("N");
				WWW www = new WWW (fileUrl);
				yield return www;
				// Any exception from decoding, decryption or the callback is swallowed, and the
				// loop retries after the wait.
				try {
					if (www.error == null) {
						var pureText = this.normalizeLoadedText (www.text);
						if (invokeCallback (pureText)) {
							break;
						}
					}else{
						// A network error hands null to the callback, which decides whether to
						// stop retrying.
						if (invokeCallback (null)) {
							break;
						}
					}
				} catch (Exception) {
				}
				yield return new WaitForSeconds (2.0f);
			}
			Destroy (gameObject);
		}

		private String normalizeLoadedText(String loadedText){
			// Null or empty text skips every decoding step and reaches the callback unchanged.
			if (loadedText == null || loadedText.Length == 0) {
				return loadedText;
			}

			//base64でbyteに変換
			byte[] data = System.Convert.FromBase64String(loadedText);

			//decryption
			if (cryptKey != null && cryptIv != null) {
				// Decryption runs before decompression, so the payload must have been compressed
				// first and encrypted second.
				data = CryptoUtil.Decrypt(data, cryptKey, cryptIv);
			}

			// uncompress
			if (compression) {
				data = GZipUtilPlugin.Uncompress(data);
			}

			return System.Text.Encoding.UTF8.GetString (data);
		}

		/// <summary>
		/// With no callback, any outcome ends the loop after the first attempt.
		/// </summary>
		private bool invokeCallback(String loadedText){
			if (onLoaded == null) {
				return true;
			}
			return onLoaded (loadedText);
		}
	}
}
