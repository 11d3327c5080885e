// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;
		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>A destroyed object compares equal to null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		/// <summary>
		/// Equals compares references only, so a destroyed object never Equals null here, although
		/// == calls it null. Unity's Equals applies the same destroyed-is-null rule as ==.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { if (!(obj is null)) Engine.destroyQueue.Add(obj); }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return Engine.FindAll(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindAll(typeof(T)).Cast<T>().ToArray(); }
		/// <summary>The array's element type is the type asked for, so callers may cast it with as.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = Engine.FindAll(type).ToList();
			Object[] arr = (Object[])Array.CreateInstance(type, found.Count);
			for (int i = 0; i < arr.Length; i++) arr[i] = found[i];
			return arr;
		}
		/// <summary>
		/// Gives the bare name. Unity's ToString adds the type in parentheses after the name, as in
		/// Cube (UnityEngine.GameObject).
		/// </summary>
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true;
		internal bool isPrefab;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject_ = this;
			components.Add(transform);
			Engine.roots.Add(this);
		}

		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy
		{
			get { return activeSelf_ && !destroyed && (transform.parent_ is null || transform.parent_.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			if (value == activeSelf_) return;
			bool was = activeInHierarchy;
			activeSelf_ = value;
			bool now = activeInHierarchy;
			if (!was && now) Engine.Activate(this);
			else if (was && !now) Engine.Deactivate(this);
		}
		public bool CompareTag(string t) { return tag == t; }

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() where T : class { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : class
		{
			if (!activeInHierarchy) return null;
			T c = GetComponent<T>();
			if (c != null) return c;
			foreach (Transform child in transform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return null;
		}
		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject_ = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.Created(mb);
			return c;
		}

		/// <summary>Active objects only; a path such as "UI Root/Base_panel/Gold" walks from a root.</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject root in Engine.roots.ToList())
			{
				if (root.destroyed || root.isPrefab || !root.activeSelf_ || root.name != parts[0]) continue;
				Transform t = root.transform;
				for (int i = 1; i < parts.Length && t != null; i++)
					t = t.children.FirstOrDefault(c => c.gameObject.activeSelf_ && !c.destroyed && c.name == parts[i]);
				if (t != null) return t.gameObject;
			}
			if (parts.Length == 1)
				return Engine.AllObjects().FirstOrDefault(g => g.name == path && g.activeInHierarchy);
			return null;
		}
		/// <summary>
		/// A tag that was never defined yields an empty array in this stub, whereas Unity throws a
		/// UnityException for it. In both, only active objects are returned.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.AllObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject gameObject_;
		public GameObject gameObject { get { return gameObject_; } }
		public Transform transform { get { return gameObject_.transform; } }
		public override string name { get { return gameObject_.name; } set { gameObject_.name = value; } }
		public string tag { get { return gameObject_.tag; } set { gameObject_.tag = value; } }
		public bool CompareTag(string t) { return gameObject_.tag == t; }
		public T GetComponent<T>() where T : class { return gameObject_.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject_.GetComponentInChildren<T>(); }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		internal Component CloneRaw() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		bool enabled_ = true;
		public bool enabled
		{
			get { return enabled_; }
			set
			{
				if (value == enabled_) return;
				enabled_ = value;
				if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
				{
					Engine.Send(mb, value ? "OnEnable" : "OnDisable");
					if (value && !mb.started) Engine.pendingStart.Add(mb);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>Runs the body at once up to its first yield.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopCoroutine(IEnumerator routine) { Engine.coroutines.RemoveAll(c => c.owner == this && c.routine == routine); }
		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time }); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parent_;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parent_; }
			set
			{
				Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
				bool was = gameObject.activeInHierarchy;
				if (parent_ is null) Engine.roots.Remove(gameObject); else parent_.children.Remove(this);
				parent_ = value;
				if (value is null) Engine.roots.Add(gameObject); else value.children.Add(this);
				Engine.SetPrefab(gameObject, !(value is null) && value.gameObject.isPrefab);
				position = pos; rotation = rot;
				Vector3 ps = value is null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				bool now = gameObject.activeInHierarchy;
				if (!was && now) Engine.Activate(gameObject);
				else if (was && !now) Engine.Deactivate(gameObject);
			}
		}
		static float Div(float a, float b) { return Math.Abs(b) < 1e-6f ? a : a / b; }

		public Vector3 lossyScale { get { return parent_ is null ? localScale : Vector3.Scale(parent_.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return parent_ is null ? localPosition : parent_.position + parent_.rotation * Vector3.Scale(parent_.lossyScale, localPosition); }
			set
			{
				if (parent_ is null) { localPosition = value; return; }
				Vector3 d = Quaternion.Inverse(parent_.rotation) * (value - parent_.position), s = parent_.lossyScale;
				localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}
		public Quaternion rotation
		{
			get { return parent_ is null ? localRotation : parent_.rotation * localRotation; }
			set { localRotation = parent_ is null ? value : Quaternion.Inverse(parent_.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		/// <summary>Turns in the object's own space.</summary>
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
		public void Rotate(Vector3 e) { Rotate(e.x, e.y, e.z); }
		public void Translate(Vector3 v) { Translate(v, this); }
		/// <summary>Moves along the axes of relativeTo, or of the world when it is null.</summary>
		public void Translate(Vector3 v, Transform relativeTo) { position += relativeTo is null ? v : relativeTo.rotation * v; }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}
}
