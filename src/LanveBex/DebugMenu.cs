using UnityEngine;
using System.Collections.Generic;

namespace LanveBex
{
	/// <summary>
	/// Put on each scene's debug panel; the panel shows only while debug menus are on.
	/// </summary>
	public class DebugMenu : MonoBehaviour
	{
		static bool isShow = Debug.isDebugBuild;
		static List<DebugMenu> menus = new List<DebugMenu> ();

		/// <summary> デバッグメニューの表示切替（表示中のパネルと以後のパネルに適用） </summary>
		public static void SetDebugMenu (bool show)
		{
			isShow = show;
			foreach (var menu in menus) {
				menu.gameObject.SetActive (show);
			}
		}

		void Awake ()
		{
			menus.Add (this);
			gameObject.SetActive (isShow);
		}

		void OnDestroy ()
		{
			menus.Remove (this);
		}
	}
}
