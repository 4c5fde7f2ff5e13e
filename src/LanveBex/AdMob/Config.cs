/*
 * Reads ad unit IDs from Properties under adids: the interstitial ID is chosen by system language,
 * jp for Japanese and en for every other language, while both rectangle IDs do not depend on
 * language.
 */
using UnityEngine;

namespace LanveBex.AdMob
{
    public class Config
    {
		public static readonly string[] TestDeviceIds = new string[] {
			"SIMULATOR",
			"8d89ebf8ccc48049cea457f7776d8000",
			"9C4758913D1C2AAA122825A9678960EC"
		};

		public static string InterstitialUnitId {
			get {
				if (Application.systemLanguage == SystemLanguage.Japanese) {
					return Properties.GetData<string> ("adids", "interstitial", "jp");
				} else {
					return Properties.GetData<string> ("adids", "interstitial", "en");
				}
			}
		}
		public static string RectangleUnitId {
			get {
				return Properties.GetData<string> ("adids", "rectangle");
			}
		}
		public static string AndroidQuitRectangleUnitId {
			get {
				return Properties.GetData<string> ("adids", "android_quit_rectangle");
			}
		}
    }
}
