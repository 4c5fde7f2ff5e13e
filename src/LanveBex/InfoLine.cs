/*
 * Base info line whose Activate simply shows its object and returns true.
 */
using UnityEngine;

namespace LanveBex {
	public class InfoLine : MonoBehaviour {
		[SerializeField] public int Priority = 1;

		public virtual bool Activate() {
			gameObject.SetActive (true);
			return true;
		}
	}
}
