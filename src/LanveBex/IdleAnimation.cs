/*
 * Plays an idle animation chosen by weighted random draw. selectIdleAnimation reads the
 * idle_animation settings, drops excluded names and draws a name by each entry's ratio.
 * PresentIdleAnimation then instantiates the mapped class and calls StartAnimation. A false result
 * excludes that name and triggers a fresh draw, so the loop ends once an animation starts or no
 * candidate remains.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;


namespace LanveBex {
	public class DanceAnimation : IdleAnimation {

		public override bool StartAnimation(){
			AnalyticsManager.ShowIdleAnimation( AnalyticsManager.IdleAnimationTypes.Dance );
			GameController.Instance.Neko.Dance ();
			return true;
		}
	}
	public class IdleAnimation {
		/// <summary>
		/// Maps setting keys to the classes to instantiate; a drawn key missing here ends the
		/// selection with null.
		/// </summary>
		static private Dictionary<string, Type> typeDict = new Dictionary<string, Type> {
			{ "none",               typeof( IdleAnimation ) },
			{ "dance",               typeof( DanceAnimation ) },
			{ "lie",                typeof( LieAnimation ) },
			{ "reward_movie",	typeof( RewardVideoButtonAnimation ) },
			{ "tweet",              typeof( ShareButtonAnimation ) },
			{ "present",            typeof( PresentButtonAnimation ) }
		};


		public virtual bool StartAnimation() {
			return true;
		}

		// 待機アニメーションを再生する
		public static void PresentIdleAnimation(){
            var excludeNames = new List<string>();
			while ( true ) {
				string animationName = selectIdleAnimation ( excludeNames );
				if ( animationName == null ) {
					return;
				}
				Type type = typeDict[animationName];
				var instance = Activator.CreateInstance (type);
				if ( instance is IdleAnimation ) {
					var animation = (IdleAnimation)instance;
					if ( animation.StartAnimation () == true ) {
						return;
					} 
					excludeNames.Add(animationName);
				}
			}
		}
		// 待機アニメーションを選択する
		static private string selectIdleAnimation(List<string> excludeNames = null) {
			var root = Properties.GetData<Dictionary<string, object>> ( new string[] { "idle_animation" } );
			// 除外する名前リストが指定されている場合は除外する
			if ( excludeNames != null ) {
				// Keys are copied first, because removing entries while enumerating root.Keys
				// would throw.
				var keys = new List<string>( root.Keys );
				foreach ( string key in keys ) {
					if ( excludeNames.Contains ( key ) ) {
						root.Remove ( key );
					}
				}
			}

			if ( root.Count == 0 ) {
				return null;
			}
			int sum = root.Sum ( (pair) => {
				var obj = (Dictionary<string, object>)pair.Value;
				if ( obj.ContainsKey ( "ratio" ) == true ) {
					return (int)(long)obj["ratio"];
				} 
				return 0;
			} );
			// Example: ratios 3 and 1, in enumeration order, give a sum of 4; a draw of 1 to 3
			// picks the first and 4 the second. Entries without ratio, or with 0, are skipped, so
			// if every ratio is 0 the draw of 1 matches nothing and null is returned.
			int value = UnityEngine.Random.Range( 1, sum + 1 );
			int ratio = 0;
			foreach ( KeyValuePair<string, object> pair in root ) {
				int target = 0;
				var obj = (Dictionary<string, object>)pair.Value;
				if ( obj.ContainsKey ( "ratio" ) == true ) {
					target = (int)(long)obj["ratio"];
				} 
                
				if ( target == 0 ) {
					continue;
				}
				ratio += target;
				if ( value <= ratio ) {
					if ( typeDict.ContainsKey ( pair.Key ) ) {
						return pair.Key;
					} else {
						return null;
					}
				}
			}
			return null;
		}
	}
}
