using System.Linq;
using System.Reflection;
using LanveBex;
using NendUnityPlugin.AD;
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
	/// <summary>
	/// The prefabs that Resources.Load asks for, built in code with blank art, and blank
	/// placeholders for every sound and texture that ResourceNames lists.
	/// </summary>
	static class Assets
	{
		public static void Register ()
		{
			var paths = typeof(ResourceNames).GetNestedTypes ().SelectMany (allConstants);
			foreach (string path in paths) {
				if (path.StartsWith ("Sounds/")) {
					Resources.Register (path, () => new AudioClip ());
				} else if (path.StartsWith ("Textures/")) {
					Resources.Register (path, () => new Sprite ());
				}
			}

			foreach (var colour in new[] { "Blue", "Orange", "Purple", "Wine", "Rainbow" }) {
				Resources.Register ("Prefabs/Game/Stage/" + colour + "/Floor", floor);
			}
			foreach (var name in Neko.NekoPrefabDict.Keys) {
				Resources.Register (Neko.NekoPrefabDict [name], () => neko (name));
			}
			Resources.Register ("Prefabs/Neko/ZoomCamera", () => Scenes.Go ("ZoomCamera").AddComponent<Camera> ().gameObject);
			Resources.Register ("Prefabs/Game/Stage/Coin", coin);
			Resources.Register ("Prefabs/Game/Stage/Log", log);
			foreach (var blank in new[] { "Game/Stage/CoinEffect", "Game/Stage/GoalPlane", "Game/Stage/LeftPlane", "Game/Stage/RightPlane",
				"NekoSelect/CraftBox", "NekoSelect/StarsGreenEffect", "NekoSelect/StarsYellowEffect", "Tapjoy/TapjoyUnity" }) {
				Resources.Register ("Prefabs/" + blank, () => Scenes.Go (blank.Split ('/').Last ()));
			}
			Resources.Register ("Prefabs/Nend/NendAdBanner", () => Scenes.Go ("NendAdBanner").AddComponent<NendAdBanner> ().gameObject);
			Resources.Register ("Prefabs/StageSelect/Button_Stage", stageButton);
		}

		static System.Collections.Generic.IEnumerable<object> allConstants (System.Type type)
		{
			return type.GetFields (BindingFlags.Public | BindingFlags.Static).Where (f => f.IsLiteral).Select (f => f.GetValue (null))
				.Concat (type.GetNestedTypes ().SelectMany (allConstants));
		}

		static GameObject floor ()
		{
			var go = Scenes.Go ("Floor");
			go.layer = LayerMask.NameToLayer ("Floor");
			var collider = go.AddComponent<BoxCollider> ();
			collider.center = new Vector3 (0, -1.25f, 0);
			collider.size = new Vector3 (1, 3, 1);
			go.AddComponent<Floor> ().ModelGO = Scenes.Go ("Model", go.transform);
			return go;
		}

		static GameObject neko (string name)
		{
			var go = Scenes.Go ("Neko" + name);
			go.layer = LayerMask.NameToLayer ("Neko");
			var collider = go.AddComponent<BoxCollider> ();
			collider.center = new Vector3 (0, 0.2f, 0);
			collider.size = new Vector3 (0.3f, 0.4f, 0.3f);
			go.AddComponent<Animator> ();
			go.AddComponent<Neko> ().NekoName = name;
			Scenes.Go ("Model", go.transform);
			Scenes.Go ("BlobShadowProjector", go.transform);
			return go;
		}

		static GameObject coin ()
		{
			var go = Scenes.Go ("Coin");
			go.tag = "Coin";
			go.AddComponent<BoxCollider> ().size = new Vector3 (0.3f, 0.3f, 0.3f);
			go.AddComponent<Coin> ();
			return go;
		}

		/// <summary>A bar across both lanes: the collider's centre is 3 along the log, at x 0 once placed.</summary>
		static GameObject log ()
		{
			var go = Scenes.Go ("Log");
			var collider = go.AddComponent<BoxCollider> ();
			collider.center = new Vector3 (0, -3, 0);
			collider.size = new Vector3 (0.2f, 2.2f, 0.2f);
			return go;
		}

		static GameObject stageButton ()
		{
			var go = Scenes.Button ("Button_Stage", null, null, 100, 100);
			go.AddComponent<StageButton> ();
			Scenes.Label ("Text", go.transform, "");
			Scenes.Go ("Lock", go.transform).SetActive (false);
			Scenes.Go ("Clear", go.transform).SetActive (false);
			return go;
		}
	}
}
