using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GamePlayer
{
	/// <summary>Prints what is shown: the loaded scenes, their texts and buttons, and the cat.</summary>
	static class Screenshot
	{
		public static string PathOf (Transform t)
		{
			return t.parent == null ? t.name : PathOf (t.parent) + "/" + t.name;
		}

		/// <summary>A button with its label and the marks (bare child objects) it shows.</summary>
		static string describe (Button b)
		{
			var label = b.GetComponentInChildren<Text> ();
			var marks = b.transform.Cast<Transform> ().Where (t => t.gameObject.activeSelf && t.gameObject.GetComponents<Component> ().Length == 1);
			return PathOf (b.transform) + (label != null && label.text.Length > 0 ? " \"" + label.text + "\"" : "")
				+ string.Concat (marks.Select (t => " [" + t.name + "]")) + (b.enabled && b.interactable ? "" : " (disabled)");
		}

		public static void Print ()
		{
			Console.WriteLine ("[Screen] scenes: " + string.Join (", ", SceneManager.LoadedScenes));
			var shown = Engine.Objects.Where (go => go.activeInHierarchy).ToList ();
			var texts = shown.Select (go => go.GetComponent<Text> ()).Where (t => t != null && t.text.Length > 0);
			Console.WriteLine ("[Screen] texts: " + string.Join (" | ", texts.Select (t => t.name + " \"" + t.text + "\"")));
			var buttons = shown.Select (go => go.GetComponent<Button> ()).Where (b => b != null);
			Console.WriteLine ("[Screen] buttons: " + string.Join (", ", buttons.Select (describe)));
			foreach (var neko in shown.Select (go => go.GetComponent<LanveBex.Neko> ()).Where (n => n != null && n.name == "Neko")) {
				Console.WriteLine ("[Screen] cat " + neko.NekoName + " at " + neko.transform.position);
			}
		}
	}
}
