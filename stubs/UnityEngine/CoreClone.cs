// Stand-in for the game engine: Instantiate's copy of a hierarchy, and blank placeholders for assets not in src/Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class EngineClone
	{
		const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Assembly Engine = typeof(Object).Assembly;
		[ThreadStatic] static int _fillDepth;

		internal static GameObject CloneHierarchy(GameObject original, Transform parent, bool worldPositionStays)
		{
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			var clone = CloneTree(original, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map, 0);
			clone._name = original._name + "(Clone)";
			clone._asset = false;
			if (parent != null)
			{
				clone.transform._parent = parent;
				parent._children.Add(clone.transform);
				if (worldPositionStays) { clone.transform._parent = null; parent._children.Remove(clone.transform); clone.transform.SetParent(parent, true); }
			}
			else EngineLoop.Roots.Add(clone);
			if (clone.activeInHierarchy && !clone.IsAsset) EngineLoop.Activate(clone, true);
			return clone;
		}

		static GameObject CloneTree(GameObject o, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var g = new GameObject(o._name, true);
			g._activeSelf = o._activeSelf;
			g.layer = o.layer;
			g.tag = o.tag;
			g.isStatic = o.isStatic;
			g._placeholder = o._placeholder;
			if (o.transform is RectTransform) g.transform.BecomeRect();
			map[o] = g;
			for (int i = 0; i < o._components.Count; i++)
			{
				var oc = o._components[i];
				Component c;
				if (i == 0) c = g.transform;
				else
				{
					c = (Component)Activator.CreateInstance(oc.GetType(), true);
					c._gameObject = g;
					g._components.Add(c);
				}
				map[oc] = c;
				pairs.Add(new KeyValuePair<Component, Component>(oc, c));
			}
			foreach (var child in o.transform._children)
			{
				var cg = CloneTree(child._gameObject, map, pairs);
				cg._asset = false;
				cg.transform._parent = g.transform;
				g.transform._children.Add(cg.transform);
			}
			return g;
		}

		// What the engine would serialize: everything of its own types, public or [SerializeField] fields of the game's.
		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == Engine;
				foreach (var f in t.GetFields(Fields))
				{
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engine && (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || !Serializable(f.FieldType))) continue;
					yield return f;
				}
			}
		}
		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsAbstract && t.Assembly != typeof(object).Assembly && (t.Assembly == Engine || t.IsDefined(typeof(SerializableAttribute), false));
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
		}
		static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsValueType || v is string || depth > 7) return v;
			if (v is Delegate) return null;
			if (v is Array a)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) l.Add(CloneValue(x, map, depth + 1));
				return l;
			}
			// Listeners added at run time are not copied with an event.
			if (t.Namespace == "UnityEngine.Events") return NewInstance(t);
			var copy = NewInstance(t);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}
		static object NewInstance(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		// A blank asset: answers GetComponent, GetComponentInChildren and Find with new placeholders.
		internal static GameObject PlaceholderObject(string name)
		{
			var g = new GameObject(name, true);
			g._placeholder = true;
			g.transform.BecomeRect();
			return g;
		}
		internal static Transform PlaceholderChild(Transform parent, string name)
		{
			var g = new GameObject(name, true);
			g._placeholder = true;
			g._asset = false;
			if (parent is RectTransform) g.transform.BecomeRect();
			g.transform.SetParentCore(parent);
			return g.transform;
		}
		// The kind of an asset asked for without a type, as the engine knows it from the asset itself: by the
		// extension, else by the folder the project keeps that kind in (animations/ holds clips); else a GameObject.
		internal static Type AssetTypeOf(string path)
		{
			switch (System.IO.Path.GetExtension(path).ToLowerInvariant()) {
			case ".png": case ".jpg": case ".tga": case ".psd": return typeof(Texture2D);
			case ".anim": return typeof(AnimationClip);
			case ".wav": case ".ogg": case ".mp3": return typeof(AudioClip);
			case ".mat": return typeof(Material);
			case ".txt": case ".bytes": case ".json": case ".csv": return typeof(TextAsset);
			}
			return path.Replace('\\', '/').ToLowerInvariant().StartsWith("animations/") ? typeof(AnimationClip) : typeof(GameObject);
		}
		internal static Object PlaceholderAsset(Type type, string name)
		{
			// A sprite always has a texture: a blank one of the sprite's size.
			if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
			if (type == typeof(Object) || type == typeof(GameObject)) return PlaceholderObject(name);
			if (typeof(Component).IsAssignableFrom(type)) return PlaceholderObject(name).GetComponent(type);
			var concrete = Concrete(type);
			if (concrete == null) return null;
			var o = (Object)NewInstance(concrete);
			o._name = name;
			return o;
		}
		static Type Concrete(Type type)
		{
			if (!type.IsAbstract) return type;
			Type best = null;
			foreach (var t in type.Assembly.GetTypes())
				if (!t.IsAbstract && type.IsAssignableFrom(t) && (best == null || string.CompareOrdinal(t.Name, best.Name) < 0)) best = t;
			return best;
		}

		// A component added to a placeholder gets its empty fields as the engine's loader leaves them:
		// strings, lists and arrays empty, engine objects as new placeholders.
		internal static void FillPlaceholderFields(Component c)
		{
			if (_fillDepth >= 3) return;
			_fillDepth++;
			try
			{
				foreach (var f in SerializedFields(c.GetType()))
				{
					if (f.GetValue(c) != null) continue;
					var ft = f.FieldType;
					object v = null;
					if (ft == typeof(string)) v = "";
					else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
					else if (ft == typeof(GameObject)) v = PlaceholderChild(c.transform, f.Name).gameObject;
					else if (typeof(Transform).IsAssignableFrom(ft))
					{
						var t = PlaceholderChild(c.transform, f.Name);
						v = ft == typeof(RectTransform) && !(t is RectTransform) ? t.BecomeRect() : t;
					}
					else if (typeof(Component).IsAssignableFrom(ft)) { var k = Concrete(ft); if (k != null) v = PlaceholderChild(c.transform, f.Name)._gameObject.AddComponent(k); }
					else if (typeof(Object).IsAssignableFrom(ft)) v = PlaceholderAsset(ft, f.Name);
					else if (ft.IsClass && !ft.IsAbstract && Serializable(ft)) v = NewInstance(ft);
					if (v != null) f.SetValue(c, v);
				}
			}
			finally { _fillDepth--; }
		}

		// A prefab kept in src/Resources as text: a placeholder whose listed parts carry components, one a line:
		// "path<TAB>Type[<TAB>field=value;...]" ("." is the root; a Vector2 is "x,y"; a value "@path" is the object there, or its component
		// of the field's type). A component given its fields keeps only those; one without is filled as placeholders. A member may
		// be a property, or "a.b" a member of the asset in a (made blank when empty); an array is its values joined by ","; a
		// Matrix4x4 is "identity".
		internal static GameObject PrefabFromText(string name, string[] lines)
		{
			var root = PlaceholderObject(name);
			foreach (var line in lines)
			{
				if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
				var part = line.Split('\t');
				var go = At(root, part[0]);
				Type type = null;
				foreach (var a in AppDomain.CurrentDomain.GetAssemblies()) if ((type = a.GetType(part[1])) != null) break;
				go._placeholder = part.Length < 3;
				var c = go.AddComponent(type);
				go._placeholder = true;
				if (part.Length < 3) continue;
				foreach (var kv in part[2].Split(';'))
				{
					int eq = kv.IndexOf('=');
					SetMember(root, c, kv.Substring(0, eq), kv.Substring(eq + 1));
				}
			}
			return root;
		}
		static void SetMember(GameObject root, object target, string name, string v)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			int dot = name.IndexOf('.');
			string first = dot < 0 ? name : name.Substring(0, dot);
			var f = target.GetType().GetField(first, all);
			var p = f == null ? target.GetType().GetProperty(first, all) : null;
			var ft = f != null ? f.FieldType : p.PropertyType;
			object value = dot < 0 ? Value(root, ft, v) : (f != null ? f.GetValue(target) : p.GetValue(target)) ?? PlaceholderAsset(ft, first);
			if (dot >= 0) SetMember(root, value, name.Substring(dot + 1), v);
			if (f != null) f.SetValue(target, value); else p.SetValue(target, value);
		}
		static object Value(GameObject root, Type ft, string v)
		{
			if (ft.IsArray)
			{
				var parts = v.Split(',');
				var array = Array.CreateInstance(ft.GetElementType(), parts.Length);
				for (int i = 0; i < parts.Length; i++) array.SetValue(Value(root, ft.GetElementType(), parts[i]), i);
				return array;
			}
			if (v.StartsWith("@")) return ft == typeof(GameObject) ? At(root, v.Substring(1)) : At(root, v.Substring(1)).GetComponent(ft);
			if (ft.IsEnum) return Enum.Parse(ft, v);
			if (ft == typeof(Matrix4x4)) return Matrix4x4.identity;
			if (ft == typeof(Vector2)) { var xy = v.Split(','); return new Vector2(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture)); }
			return Convert.ChangeType(v, ft, System.Globalization.CultureInfo.InvariantCulture);
		}
		static GameObject At(GameObject root, string path) { return path == "." ? root : root.transform.Find(path).gameObject; }
	}
}
