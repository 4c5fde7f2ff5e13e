/*
 * Debug logging wrappers whose calls are removed at compile time unless the DEBUG_ON symbol is
 * defined.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace LanveBex
{
	public class D {

		public D ()
		{
		}

		/// <summary>
		/// When the symbol is undefined, the argument expressions at call sites are not evaluated
		/// either.
		/// </summary>
		[Conditional("DEBUG_ON")]
		public static void Log(object log){
			Debug.Log (log);
		}

		[Conditional("DEBUG_ON")]
		public static void LogError(object log){
			Debug.LogError (log);
		}
	}
}
