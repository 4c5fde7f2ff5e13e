using UnityEngine;
using System;
using System.Collections.Generic;

namespace LanveBex
{
	public static class Utils
	{
		/// <summary> バックキー（Escape）が押されたフレームに action を実行 </summary>
		public static void CheckBackKey (Action action)
		{
			if (Input.GetKeyDown (KeyCode.Escape)) {
				action ();
			}
		}

		/// <summary> キャンペーンが有効か（設定 "enable_campaign"） </summary>
		public static bool IsEnableCampaign ()
		{
			return Properties.GetData<bool> ("enable_campaign");
		}

		/// <summary> リストをその場でシャッフル（Fisher–Yates） </summary>
		public static void Shuffle<T> (this List<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--) {
				// Range's max is exclusive, so j is in 0..i.
				int j = UnityEngine.Random.Range (0, i + 1);
				T tmp = list [i];
				list [i] = list [j];
				list [j] = tmp;
			}
		}
	}
}
