// Stand-in for UnityEngine.Object, GameObject and Component: objects with names, components,
// tags and activity, destroyed-equals-null, Instantiate copying a hierarchy. Unity is not
// available here; this is written for this project from what its scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal bool destroyQueued;
		static int nextId;
		[NonSerialized] readonly int id = ++nextId;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public int GetInstanceID() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Takes effect at the end of the frame; a GameObject takes its children and components along.</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj.destroyQueued) return;
			obj.destroyQueued = true;
			Engine.destroyQueue.Add(obj);
		}
		/// <summary>
		/// The delay t is ignored, so the object is queued like Destroy(obj) and goes at the end of
		/// the frame; Unity destroys it t seconds later.
		/// </summary>
		public static void Destroy(Object obj, float t) { Destroy(obj); }
		/// <summary>
		/// Empty here; Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, position, rotation);
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool isAsset;
		[NonSerialized] internal bool activeSelfValue = true;
		/// <summary>
		/// Any string can be assigned here; Unity throws when the tag is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.MakingAssets;
			components.Add(new Transform { gameObjectValue = this });
			if (!isAsset) Engine.scene.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { return activeSelfValue && !destroyed && (transform.parentValue == null || transform.parentValue.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (was && !activeInHierarchy) Engine.Deactivated(this);
			if (!was && activeInHierarchy) Engine.Activated(this);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectValue = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal IEnumerable<Component> Live { get { return components.Where(c => !c.destroyed); } }

		public Component GetComponent(Type type) { return Live.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return Live.FirstOrDefault(c => c.GetType().Name == type); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		internal IEnumerable<GameObject> Hierarchy(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy && !isAsset) yield break;
			if (!includeInactive && !activeSelfValue) yield break;
			yield return this;
			foreach (Transform child in transform.children.ToList())
				foreach (GameObject g in child.gameObject.Hierarchy(includeInactive)) yield return g;
		}
		public Component GetComponentInChildren(Type type)
		{
			return Hierarchy(false).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Hierarchy(includeInactive).SelectMany(g => g.Live).Where(type.IsInstanceOfType).ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value); }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Split('/');
				Transform t = Engine.scene.FirstOrDefault(g => g.activeInHierarchy && g.transform.parentValue == null && g.name == parts[0])?.transform;
				for (int i = 1; i < parts.Length && t != null; i++) t = t.FindChild(parts[i]);
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			return Engine.scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.Objects.Where(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectValue;

		public GameObject gameObject { get { return gameObjectValue; } }
		public Transform transform { get { return gameObjectValue.transform; } }
		public override string name { get { return gameObjectValue.name; } set { gameObjectValue.name = value; } }
		public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }

		public Component GetComponent(Type type) { return gameObjectValue.GetComponent(type); }
		public Component GetComponent(string type) { return gameObjectValue.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObjectValue.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return gameObjectValue.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObjectValue.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return gameObjectValue.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return gameObjectValue.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { gameObjectValue.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectValue.SendMessage(methodName, value); }

		public Animation animation { get { return gameObjectValue.animation; } }
		public Renderer renderer { get { return gameObjectValue.renderer; } }

		/// <summary>Called on a copy made by Instantiate, after its fields were copied from the original.</summary>
		internal virtual void Copied(Component original) { }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			// The setter only stores the flag; Unity also calls OnEnable or OnDisable on the
			// script when the flag changes while its object is active.
			set { enabledValue = value; }
		}
	}
}
