/*
 * Defers an action until the next Update on a dedicated GameObject, then destroys that object.
 */
using UnityEngine;

namespace LanveBex
{
	public class CallbackInvoker : MonoBehaviour {

		public CallbackInvoker ()
		{
		}

		System.Action callback;

		public static CallbackInvoker RegisterInvoker(){
			// DontDestroyOnLoad keeps the object alive through a scene load until the callback has
			// run.
			UnityEngine.GameObject obj = new UnityEngine.GameObject("~CallbackInvoker");
			UnityEngine.Object.DontDestroyOnLoad (obj);
			return obj.AddComponent<CallbackInvoker> ();
		}

		public void DelayCall(System.Action callback){
			this.callback = callback;
		}

		// Update is called once per frame
		void Update () {
			// The callback runs at most once because the object is destroyed right after. If no
			// callback is ever set, the object stays and checks every frame.
			if (null != callback) {
				callback ();
				Destroy (gameObject);
			}
		}
	}
}
