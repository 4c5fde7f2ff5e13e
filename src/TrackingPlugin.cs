/*
 * Spawns a copy of the assigned prefab in Awake, then removes its own GameObject, so it acts only
 * once.
 */
using UnityEngine;

public class TrackingPlugin : MonoBehaviour {

	public TrackingPlugin ()
	{
	}

	[SerializeField]protected GameObject tapjoyUnityGO;

	private void Awake(){
		Instantiate (tapjoyUnityGO);
		Destroy (gameObject);
	}

}
