// Stand-in for UnityEngine.Transform: a position/rotation/scale hierarchy. Unity is not
// available here; written for this project from what its scripts rely on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		[System.NonSerialized] internal Transform parentValue;
		[System.NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentValue; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				bool was = gameObject.activeInHierarchy;
				if (parentValue != null) parentValue.children.Remove(this);
				parentValue = value;
				if (value != null) value.children.Add(this);
				position = pos;
				rotation = rot;
				if (was && !gameObject.activeInHierarchy) Engine.Deactivated(gameObject);
				if (!was && gameObject.activeInHierarchy) Engine.Activated(gameObject);
			}
		}
		public Transform root { get { return parentValue == null ? this : parentValue.root; } }
		public int childCount { get { return children.Count; } }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public Transform FindChild(string name)
		{
			foreach (Transform c in children) if (c.name == name && !c.destroyed) return c;
			return null;
		}
		/// <summary>
		/// Only a direct child with exactly this name is found here; Unity's Find also follows a
		/// path such as "a/b" through descendants.
		/// </summary>
		public Transform Find(string name) { return FindChild(name); }

		public Vector3 lossyScale
		{
			get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
		}
		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }
		public void LookAt(Vector3 target, Vector3 up)
		{
			Vector3 d = target - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, up);
		}
		public void LookAt(Transform target) { LookAt(target.position); }

		public void Rotate(float x, float y, float z, Space space = Space.Self)
		{
			Quaternion q = Quaternion.Euler(x, y, z);
			if (space == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(Vector3 euler, Space space = Space.Self) { Rotate(euler.x, euler.y, euler.z, space); }
	}
}
