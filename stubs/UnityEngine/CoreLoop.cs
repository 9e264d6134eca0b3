// Stand-in for the game engine: the frame loop (life-cycle messages, coroutines, deferred destroy) the host steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<GameObject> Roots = new List<GameObject>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		static string _dataFolder, _resourcesFolder;

		// Folder of PlayerPrefs, persistentDataPath and temporaryCachePath; the host sets it.
		public static string DataFolder
		{
			get { return _dataFolder ?? (DataFolder = Path.Combine(Directory.GetCurrentDirectory(), "playerdata")); }
			set { _dataFolder = Path.GetFullPath(value); Directory.CreateDirectory(_dataFolder); PlayerPrefs.Reload(); }
		}
		// Folder Resources.Load reads from (src/Resources); by default found upward from the current folder.
		public static string ResourcesFolder
		{
			get
			{
				if (_resourcesFolder != null) return _resourcesFolder;
				for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) return _resourcesFolder = Path.Combine(d.FullName, "src", "Resources");
				return _resourcesFolder = Path.Combine(Directory.GetCurrentDirectory(), "src", "Resources");
			}
			set { _resourcesFolder = Path.GetFullPath(value); }
		}
		public static GameObject[] RootObjects { get { return Roots.ToArray(); } }
		public static bool QuitRequested { get; set; }

		/// <summary>
		/// One call is one frame: Start, Update, coroutines, LateUpdate, end-of-frame coroutines
		/// and due destroys. Unlike Unity, FixedUpdate and physics are never run.
		/// </summary>
		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			var list = new List<MonoBehaviour>();
			foreach (var root in Roots.ToArray()) CollectBehaviours(root.transform, list);
			foreach (var mb in list)
				if (!mb._started && Alive(mb))
				{
					mb._started = true;
					if (Send(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
				}
			foreach (var mb in list) if (mb._started && Alive(mb)) Send(mb, "Update");
			StepCoroutines(false);
			foreach (var mb in list) if (mb._started && Alive(mb)) Send(mb, "LateUpdate");
			UI.CanvasUpdateRegistry.PerformUpdate();
			CullingGroup.UpdateAll();
			StepCoroutines(true);
			ProcessDestroyQueue();
			Input.EndFrame();
		}

		// Sends a message (e.g. OnApplicationPause, OnApplicationQuit) to every awake behaviour of the scene.
		public static void SendToAll(string message, params object[] args)
		{
			var list = new List<MonoBehaviour>();
			foreach (var root in Roots.ToArray()) CollectBehaviours(root.transform, list);
			foreach (var mb in list) if (!mb._destroyed) Send(mb, message, args.Length == 0 ? null : args);
		}

		static void CollectBehaviours(Transform t, List<MonoBehaviour> list)
		{
			if (!t._gameObject._activeSelf) return;
			foreach (var c in t._gameObject._components) if (c is MonoBehaviour mb && mb._enabled && mb._awoken) list.Add(mb);
			foreach (var child in t._children) CollectBehaviours(child, list);
		}
		static bool Alive(MonoBehaviour mb) { return !mb._destroyed && mb._enabled && mb._gameObject.activeInHierarchy; }

		internal static IEnumerable<GameObject> AllSceneObjects()
		{
			var stack = new Stack<Transform>();
			for (int i = Roots.Count - 1; i >= 0; i--) stack.Push(Roots[i].transform);
			while (stack.Count > 0)
			{
				var t = stack.Pop();
				yield return t._gameObject;
				for (int i = t._children.Count - 1; i >= 0; i--) stack.Push(t._children[i]);
			}
		}

		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			string key = type.FullName + ":" + name + ":" + argc;
			if (_methods.TryGetValue(key, out var found)) return found;
			for (var t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition) { found = m; break; }
			return _methods[key] = found;
		}
		internal static object Send(Object target, string name, object[] args = null)
		{
			var m = FindMethod(target.GetType(), name, args == null ? 0 : args.Length);
			if (m == null) return null;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}

		internal static void Wake(MonoBehaviour mb)
		{
			mb._awoken = true;
			Send(mb, "Awake");
			if (mb._enabled && !mb._destroyed && mb._gameObject.activeInHierarchy) Send(mb, "OnEnable");
		}
		// Runs Awake/OnEnable (or OnDisable) down the part of the hierarchy whose activeInHierarchy changed.
		internal static void Activate(GameObject go, bool active)
		{
			if (go._destroyed || go.activeInHierarchy != active) return;
			foreach (var c in go._components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb._destroyed) continue;
				if (active)
				{
					if (!go.activeInHierarchy) return;
					if (!mb._awoken) Wake(mb);
					else if (mb._enabled) Send(mb, "OnEnable");
				}
				else if (mb._awoken)
				{
					StopCoroutines(mb, null);
					if (mb._enabled) Send(mb, "OnDisable");
				}
			}
			foreach (var child in go.transform._children.ToArray()) if (child._gameObject._activeSelf) Activate(child._gameObject, active);
		}

		internal static void StartCoroutine(Coroutine c)
		{
			_coroutines.Add(c);
			Advance(c);
		}
		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (var c in _coroutines) if (c._owner == (object)owner && (routine == null || c._routine == routine)) c._done = true;
		}
		static void StepCoroutines(bool endOfFrame)
		{
			foreach (var c in _coroutines.ToArray())
			{
				if (c._done) continue;
				if (c._owner._destroyed || !c._owner._gameObject.activeInHierarchy) { c._done = true; continue; }
				if (Ready(c, endOfFrame)) Advance(c);
			}
			_coroutines.RemoveAll(c => c._done);
		}
		static bool Ready(Coroutine c, bool endOfFrame)
		{
			var w = c._wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || Time.frameCount <= c._stepFrame) return false;
			if (w is WaitForSeconds) return Time.time >= c._resumeAt;
			if (w is Coroutine other) return other._done;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}
		static void Advance(Coroutine c)
		{
			c._stepFrame = Time.frameCount;
			while (!c._done)
			{
				var top = c._stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c._done = true; return; }
				if (!more)
				{
					c._stack.Pop();
					if (c._stack.Count == 0) c._done = true;
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested) { c._stack.Push(nested); continue; }
				c._wait = y;
				if (y is WaitForSeconds ws) c._resumeAt = Time.time + ws._seconds;
				return;
			}
		}

		internal static void QueueDestroy(Object obj, float at) { _destroyQueue.Add(new KeyValuePair<Object, float>(obj, at)); }
		static void ProcessDestroyQueue()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				var due = _destroyQueue.FindAll(p => p.Value <= Time.time);
				if (due.Count == 0) return;
				_destroyQueue.RemoveAll(p => p.Value <= Time.time);
				foreach (var p in due) DestroyNow(p.Key);
			}
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj._destroyed) return;
			if (obj is GameObject go)
			{
				bool live = go.activeInHierarchy && !go.IsAsset;
				foreach (var c in go._components.ToArray()) DestroyComponent(c, live);
				foreach (var child in go.transform._children.ToArray()) DestroyNow(child._gameObject);
				var t = go.transform;
				if (t._parent != null) t._parent._children.Remove(t); else Roots.Remove(go);
				go._destroyed = true;
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (obj is Component comp)
			{
				DestroyComponent(comp, comp._gameObject.activeInHierarchy && !comp._gameObject.IsAsset);
				comp._gameObject._components.Remove(comp);
			}
			else obj._destroyed = true;
		}
		static void DestroyComponent(Component c, bool live)
		{
			if (c is MonoBehaviour mb && mb._awoken)
			{
				if (live && mb._enabled) Send(mb, "OnDisable");
				Send(mb, "OnDestroy");
				StopCoroutines(mb, null);
			}
			c._destroyed = true;
		}

		// A single-mode scene load leaves only the objects kept by DontDestroyOnLoad.
		internal static void UnloadScene()
		{
			foreach (var root in Roots.ToArray()) if (!root._dontDestroyOnLoad) DestroyNow(root);
		}
	}
}
