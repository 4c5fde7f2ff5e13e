// Stand-in for the Unity engine's built-in components and assets: box colliders with ray, sphere
// and overlap queries, layers, the perspective camera, Animator, AudioSource/AudioClip and Sprite.
// Art and sound are blank placeholders; the audio source reports what it plays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] public bool enabled = true;

		/// <summary>
		/// A plain collider has zero-size bounds at its position, unlike Unity, where the bounds
		/// cover the collider's shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds (transform.position, transform.position); } }
	}

	/// <summary>Queries use the box's world-aligned bounds.</summary>
	public class BoxCollider : Collider
	{
		[SerializeField] public Vector3 center;
		[SerializeField] public Vector3 size = Vector3.one;

		public override Bounds bounds {
			get {
				var min = Vector3.one * float.MaxValue;
				var max = Vector3.one * float.MinValue;
				for (int i = 0; i < 8; i++) {
					var corner = center + Vector3.Scale (size * 0.5f, new Vector3 ((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					var p = transform.TransformPoint (corner);
					for (int a = 0; a < 3; a++) {
						min [a] = Math.Min (min [a], p [a]);
						max [a] = Math.Max (max [a], p [a]);
					}
				}
				return new Bounds (min, max);
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Neko", "Floor" };

		public static int NameToLayer (string name)
		{
			return Array.IndexOf (names, name);
		}

	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		static IEnumerable<Collider> colliders (int layerMask)
		{
			return Engine.objects.Where (go => go.activeInHierarchy && (layerMask & 1 << go.layer) != 0)
				.SelectMany (go => go.components.OfType<Collider> ()).Where (c => c.enabled && !c.destroyed).ToArray ();
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return SphereCast (origin, 0, direction, out hit, maxDistance, layerMask);
		}

		/// <summary>Colliders that already hold the origin are passed over, as in the engine.</summary>
		public static bool SphereCast (Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hit = new RaycastHit ();
			direction = direction.normalized;
			float best = maxDistance;
			foreach (var c in colliders (layerMask)) {
				var b = c.bounds;
				b = new Bounds (b.min - Vector3.one * radius, b.max + Vector3.one * radius);
				if (b.Contains (origin)) {
					continue;
				}
				float tMin = 0, tMax = float.PositiveInfinity;
				for (int a = 0; a < 3 && tMin <= tMax; a++) {
					if (Math.Abs (direction [a]) < 1e-6f) {
						if (origin [a] < b.min [a] || origin [a] > b.max [a]) {
							tMin = float.PositiveInfinity;
						}
						continue;
					}
					float t1 = (b.min [a] - origin [a]) / direction [a];
					float t2 = (b.max [a] - origin [a]) / direction [a];
					tMin = Math.Max (tMin, Math.Min (t1, t2));
					tMax = Math.Min (tMax, Math.Max (t1, t2));
				}
				if (tMin <= tMax && tMin <= best) {
					best = tMin;
					hit = new RaycastHit { collider = c, point = origin + direction * tMin, distance = tMin };
				}
			}
			return hit.collider != null;
		}

		/// <summary>
		/// Measures the distance to the axis-aligned bounds, not to the collider's true shape, so a
		/// rotated box reaches further here than in Unity.
		/// </summary>
		public static Collider[] OverlapSphere (Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			return colliders (layerMask).Where (c => Vector3.Distance (c.bounds.ClosestPoint (position), position) <= radius).ToArray ();
		}
	}

	/// <summary>A perspective camera; the main one is the enabled camera tagged MainCamera.</summary>
	public class Camera : Behaviour
	{
		[SerializeField] public float fieldOfView = 60f;

		public static Camera main {
			get {
				return Engine.objects.Where (go => go.tag == "MainCamera" && go.activeInHierarchy)
					.Select (go => go.GetComponent<Camera> ()).FirstOrDefault (c => c != null && c.enabled);
			}
		}

		float tanHalf { get { return (float)Math.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint (Vector3 p)
		{
			var local = Quaternion.Inverse (transform.rotation) * (p - transform.position);
			return new Vector3 (0.5f + local.x / (local.z * tanHalf * aspect) * 0.5f, 0.5f + local.y / (local.z * tanHalf) * 0.5f, local.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			float x = (p.x / Screen.width * 2 - 1) * tanHalf * aspect * p.z;
			float y = (p.y / Screen.height * 2 - 1) * tanHalf * p.z;
			return transform.position + transform.rotation * new Vector3 (x, y, p.z);
		}
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime;
	}

	/// <summary>Every state plays a blank clip of one second on scaled time; normalizedTime keeps
	/// counting past 1 as a looping state does.</summary>
	public class Animator : Behaviour
	{
		float startTime;

		public void Play (string stateName)
		{
			startTime = Time.time;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
		{
			return new AnimatorStateInfo { normalizedTime = Time.time - startTime };
		}
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Always reports success without loading anything.
		/// </summary>
		public bool LoadAudioData () { return true; }
	}

	public class Sprite : Object
	{
	}

	/// <summary>Reports what it plays under its object's name.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;

		/// <summary>
		/// Only logs, and no sound is played; Pause and Stop below likewise only log.
		/// </summary>
		public void Play ()
		{
			Debug.Log ("[Audio] " + name + " play " + (clip == null ? "(none)" : clip.name) + (volume < 1 ? " volume " + volume : ""));
		}

		public void Pause ()
		{
			Debug.Log ("[Audio] " + name + " pause");
		}

		public void Stop ()
		{
			Debug.Log ("[Audio] " + name + " stop");
		}
	}
}
