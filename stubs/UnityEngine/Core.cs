// Stand-in for the game engine: objects, components, behaviours, their life cycle and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		[NonSerialized] internal bool _destroyed;
		[NonSerialized] internal string _name = "";
		public HideFlags hideFlags { get; set; }

		public string name
		{
			get { var c = this as Component; return c != null ? (c._gameObject != null ? c._gameObject._name : "") : _name; }
			set { var c = this as Component; if (c != null) { if (c._gameObject != null) c._gameObject._name = value; } else _name = value; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && !this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o._destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) EngineLoop.QueueDestroy(obj, Time.time + t); }
		public static void DestroyImmediate(Object obj) { if (obj) EngineLoop.DestroyNow(obj); }
		/// <summary>
		/// allowDestroyingAssets is ignored here, so assets are destroyed as well; Unity refuses to
		/// destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?._gameObject;
			// Any object is accepted here and its root is kept; Unity applies this only to root
			// objects or their components and warns otherwise.
			if (go != null) go.transform.root.gameObject._dontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Instantiate(original, null, false); }
		public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			if (original is GameObject go) return EngineClone.CloneHierarchy(go, parent, instantiateInWorldSpace);
			if (original is Component c)
			{
				var clone = EngineClone.CloneHierarchy(c._gameObject, parent, instantiateInWorldSpace);
				return clone._components[c._gameObject._components.IndexOf(c)];
			}
			// Other objects get a shallow member-by-member copy here, so fields holding lists or
			// arrays stay shared with the original; Unity copies the serialized data into the
			// clone.
			var copy = (Object)original.MemberwiseClone();
			copy._name = original._name + "(Clone)";
			return copy;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original, null, false); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in EngineLoop.AllSceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (var c in go._components) if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) return c;
			}
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var go in EngineLoop.AllSceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (go is T g) list.Add(g);
				foreach (var c in go._components) if (c is T t) list.Add(t);
			}
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject != null ? _gameObject.transform : null; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
		public bool CompareTag(string tag) { return _gameObject.CompareTag(tag); }
		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>() { return _gameObject.GetComponentsInParent<T>(false); }
		public void SendMessage(string methodName) { _gameObject.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				var mb = this as MonoBehaviour;
				if (mb == null || _gameObject == null || !_gameObject.activeInHierarchy || _gameObject.IsAsset || !mb._awoken) return;
				EngineLoop.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool _awoken, _started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			var c = new Coroutine(this, routine);
			EngineLoop.StartCoroutine(c);
			return c;
		}
		public Coroutine StartCoroutine(string methodName)
		{
			var m = EngineLoop.FindMethod(GetType(), methodName, 0);
			return m == null ? null : StartCoroutine(m.Invoke(this, null) as IEnumerator);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine._done = true; }
		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, routine); }
		public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, null); }
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> _components = new List<Component>();
		[NonSerialized] internal bool _activeSelf = true, _dontDestroyOnLoad, _asset, _placeholder;
		string _tag = "Untagged";
		public int layer { get; set; }
		public string tag { get { return _tag; } set { _tag = value; } }
		public bool CompareTag(string tag) { return _tag == tag; }
		public Transform transform { get { return (Transform)_components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool isStatic { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			_name = name;
			_asset = asset;
			var t = new Transform();
			t._gameObject = this;
			_components.Add(t);
			if (!asset) EngineLoop.Roots.Add(this);
		}

		internal bool IsAsset { get { return transform.root.gameObject._asset; } }
		internal bool IsPlaceholder { get { return _placeholder; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy { get { var p = transform._parent; return _activeSelf && (p == null || p._gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (was != activeInHierarchy && !IsAsset) EngineLoop.Activate(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && req != type && GetComponent(req) == null) AddComponent(req);
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.BecomeRect();
				return transform;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = this;
			_components.Add(c);
			if (_placeholder) EngineClone.FillPlaceholderFields(c);
			if (c is MonoBehaviour mb && activeInHierarchy && !IsAsset) EngineLoop.Wake(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in _components) if (c is T t) return t;
			// On a placeholder object, a missing non-abstract component is added and returned;
			// Unity's GetComponent never adds one.
			if (_placeholder && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract) return (T)(object)AddComponent(typeof(T));
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (var c in _components) if (type.IsInstanceOfType(c)) return c;
			if (_placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return AddComponent(type);
			return null;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in _components) if (c is T t) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			var all = GetComponentsInChildren<T>(includeInactive);
			if (all.Length > 0) return all[0];
			return _placeholder ? GetComponent<T>() : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(transform, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !t._gameObject.activeInHierarchy) return;
			foreach (var c in t._gameObject._components) if (c is T x) list.Add(x);
			foreach (var child in t._children) Collect(child, list, includeInactive);
		}
		/// <summary>
		/// Inactive objects are searched here too; Unity's GetComponentInParent without arguments
		/// skips inactive ones.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t._parent)
				foreach (var c in t._gameObject._components) if (c is T x) return x;
			return default(T);
		}
		/// <summary>
		/// includeInactive is ignored here and inactive parents are always searched; in Unity,
		/// false skips them.
		/// </summary>
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var list = new List<T>();
			for (var t = transform; t != null; t = t._parent)
				foreach (var c in t._gameObject._components) if (c is T x) list.Add(x);
			return list.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		/// <summary>
		/// Only MonoBehaviours are asked here, and a missing method is skipped silently; Unity's
		/// default requires a receiver and logs an error when none has the method.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (var c in _components.ToArray())
				if (c is MonoBehaviour) EngineLoop.Send(c, methodName, value == null ? null : new[] { value });
		}

		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split('/');
			foreach (var root in EngineLoop.Roots.ToArray())
			{
				if (!root.activeInHierarchy) continue;
				if (parts.Length > 1 || rooted)
				{
					if (root._name != parts[0]) continue;
					var t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
					if (t != null && t._gameObject.activeInHierarchy) return t._gameObject;
				}
				else
				{
					var hit = FindByName(root.transform, name);
					if (hit != null) return hit;
				}
			}
			return null;
		}
		static GameObject FindByName(Transform t, string name)
		{
			if (!t._gameObject.activeInHierarchy) return null;
			if (t._gameObject._name == name) return t._gameObject;
			foreach (var c in t._children) { var hit = FindByName(c, name); if (hit != null) return hit; }
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var go in EngineLoop.AllSceneObjects()) if (go.activeInHierarchy && go._tag == tag) return go;
			return null;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineLoop.Send(so, "Awake");
			EngineLoop.Send(so, "OnEnable");
			return so;
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _owner;
		internal readonly IEnumerator _routine;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal object _wait;
		internal float _resumeAt;
		internal int _stepFrame = -1;
		internal bool _done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { _owner = owner; _routine = routine; _stack.Push(routine); }
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		bool _isDone;
		public bool isDone { get { return _isDone; } }
		public float progress { get { return _isDone ? 1f : 0f; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
		Action<AsyncOperation> _completed;
		public event Action<AsyncOperation> completed { add { if (_isDone) value(this); else _completed += value; } remove { _completed -= value; } }
		internal void Complete() { _isDone = true; _completed?.Invoke(this); }
	}
	public class ResourceRequest : AsyncOperation
	{
		internal Object _asset;
		public Object asset { get { return _asset; } }
	}

	public class TextAsset : Object
	{
		readonly byte[] _bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { _bytes = System.Text.Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { _bytes = bytes; }
		public string text { get { var s = System.Text.Encoding.UTF8.GetString(_bytes); return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; } }
		public byte[] bytes { get { return _bytes; } }
		public long dataSize { get { return _bytes.Length; } }
		public override string ToString() { return text; }
	}
}
