/*
 * Idle animation that records its display in analytics, calls Neko.Lie and always reports success.
 */
using UnityEngine;


namespace LanveBex {
	public class LieAnimation : IdleAnimation {
		public override bool StartAnimation(){
			AnalyticsManager.ShowIdleAnimation( AnalyticsManager.IdleAnimationTypes.Lie );
			GameController.Instance.Neko.Lie ();
			return true;
		}
	}
}
