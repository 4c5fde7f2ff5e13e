// Stand-in for the Unity engine's Transform and RectTransform: a parent/children tree with local
// position, rotation and scale, and the world values worked out from the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component, IEnumerable
	{
		[SerializeField] public Vector3 localPosition;
		[SerializeField] public Quaternion localRotation = Quaternion.identity;
		[SerializeField] public Vector3 localScale = Vector3.one;
		Transform parentField;
		internal List<Transform> children = new List<Transform> ();

		internal virtual void CopyFrom (Transform other)
		{
			localPosition = other.localPosition;
			localRotation = other.localRotation;
			localScale = other.localScale;
		}

		/// <summary>Takes another transform's place in the tree (a RectTransform replacing a Transform).</summary>
		internal void TakePlaceOf (Transform other)
		{
			CopyFrom (other);
			parentField = other.parentField;
			if (parentField != null) {
				parentField.children [parentField.children.IndexOf (other)] = this;
			}
			children.AddRange (other.children);
			foreach (var c in children) {
				c.parentField = this;
			}
		}

		public Transform parent {
			get { return parentField; }
			set { SetParent (value, true); }
		}

		public Transform root {
			get { return parentField == null ? this : parentField.root; }
		}

		public Vector3 position {
			get { return parentField == null ? localPosition : parentField.TransformPoint (localPosition); }
			set { localPosition = parentField == null ? value : parentField.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
			set { localRotation = parentField == null ? value : Quaternion.Inverse (parentField.rotation) * value; }
		}

		public Vector3 lossyScale {
			get { return parentField == null ? localScale : Vector3.Scale (parentField.lossyScale, localScale); }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}


		public Vector3 TransformPoint (Vector3 p)
		{
			return position + rotation * Vector3.Scale (lossyScale, p);
		}

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			var s = lossyScale;
			var local = Quaternion.Inverse (rotation) * (p - position);
			return new Vector3 (local.x / s.x, local.y / s.y, local.z / s.z);
		}

		public void SetParent (Transform p)
		{
			SetParent (p, true);
		}

		public void SetParent (Transform p, bool worldPositionStays)
		{
			var worldPosition = position;
			var worldRotation = rotation;
			var worldScale = lossyScale;
			if (parentField != null) {
				parentField.children.Remove (this);
			}
			parentField = p;
			if (p != null) {
				p.children.Add (this);
				gameObject.SetScene (p.gameObject.scene);
			}
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
				var parentScale = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3 (worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
			}
		}

		internal void Detach ()
		{
			if (parentField != null) {
				parentField.children.Remove (this);
				parentField = null;
			}
		}

		public void Translate (Vector3 translation)
		{
			position += rotation * translation;
		}

		public void Translate (float x, float y, float z)
		{
			Translate (new Vector3 (x, y, z));
		}

		public void Rotate (Vector3 eulerAngles, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) {
				localRotation = localRotation * Quaternion.Euler (eulerAngles);
			} else {
				rotation = Quaternion.Euler (eulerAngles) * rotation;
			}
		}

		public void Rotate (float x, float y, float z)
		{
			Rotate (new Vector3 (x, y, z));
		}

		public void LookAt (Transform target)
		{
			LookAt (target.position);
		}

		public void LookAt (Vector3 worldPosition)
		{
			var direction = worldPosition - position;
			if (direction.magnitude > 1e-5f) {
				rotation = Quaternion.LookRotation (direction, Vector3.up);
			}
		}

		/// <summary>A direct child by name, or a path of names separated by '/'.</summary>
		public Transform Find (string path)
		{
			Transform t = this;
			foreach (var part in path.Split ('/')) {
				t = t.children.Find (c => c.name == part && !c.destroyed);
				if (t == null) {
					return null;
				}
			}
			return t;
		}

		public Transform FindChild (string name)
		{
			return Find (name);
		}

		public IEnumerator GetEnumerator ()
		{
			// Enumerates a copy of the child list, so children added, removed or reparented during
			// a foreach don't change which ones are visited, where Unity's enumerator reads the
			// live children by index.
			return children.ToArray ().GetEnumerator ();
		}
	}

	/// <summary>Anchors and pivot sit at the parent's centre, so anchoredPosition is the local x and y.</summary>
	public class RectTransform : Transform
	{
		[SerializeField] public Vector2 sizeDelta = new Vector2 (100, 100);
		[SerializeField] public Vector2 pivot = new Vector2 (0.5f, 0.5f);

		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3 (value.x, value.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D {
			get { return localPosition; }
			set { localPosition = value; }
		}

		public Rect rect {
			get { return new Rect (-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}

		public Vector2 offsetMax {
			get { return anchoredPosition + new Vector2 (sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y)); }
			set {
				var shift = value - offsetMax;
				sizeDelta = sizeDelta + shift;
				anchoredPosition = anchoredPosition + new Vector2 (shift.x * pivot.x, shift.y * pivot.y);
			}
		}

		internal override void CopyFrom (Transform other)
		{
			base.CopyFrom (other);
			var rt = other as RectTransform;
			if (rt != null) {
				sizeDelta = rt.sizeDelta;
				pivot = rt.pivot;
			}
		}
	}
}
