// Stand-in for the game engine: the transform hierarchy (parent, children, siblings, find by path, local values).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public partial class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = new Quaternion { w = 1f };
		internal Vector3 _localScale = new Vector3(1f, 1f, 1f);

		public virtual Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public int childCount { get { return _children.Count; } }
		public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }

		internal void SetParentCore(Transform p)
		{
			if (p == _parent || p == this) return;
			var go = _gameObject;
			bool wasActive = go.activeInHierarchy, wasAsset = go.IsAsset;
			if (_parent != null) _parent._children.Remove(this); else EngineLoop.Roots.Remove(go);
			_parent = p;
			if (p != null) p._children.Add(this); else if (!go._asset) EngineLoop.Roots.Add(go);
			if (!go.IsAsset && (wasAsset || wasActive != go.activeInHierarchy)) EngineLoop.Activate(go, go.activeInHierarchy);
		}

		/// <summary>
		/// On a placeholder object an index past the last child creates children named Child0,
		/// Child1 and so on until it exists, where Unity throws for an out-of-range index.
		/// </summary>
		public Transform GetChild(int index)
		{
			while (_gameObject._placeholder && index >= _children.Count) EngineClone.PlaceholderChild(this, "Child" + _children.Count);
			return _children[index];
		}
		/// <summary>
		/// On a placeholder object a path part that matches no child creates that child instead of
		/// returning null as Unity does.
		/// </summary>
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				Transform hit = null;
				if (part == "..") hit = t._parent;
				else foreach (var c in t._children) if (c._gameObject._name == part) { hit = c; break; }
				if (hit == null && t._gameObject._placeholder) hit = EngineClone.PlaceholderChild(t, part);
				if (hit == null) return null;
				t = hit;
			}
			return t;
		}
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t._parent) if (t == p) return true; return false; }
		public void DetachChildren() { foreach (var c in _children.ToArray()) c.SetParent(null, true); }

		public int GetSiblingIndex() { return _parent != null ? _parent._children.IndexOf(this) : EngineLoop.Roots.IndexOf(_gameObject); }
		public void SetSiblingIndex(int index)
		{
			if (_parent == null)
			{
				if (!EngineLoop.Roots.Remove(_gameObject)) return;
				EngineLoop.Roots.Insert(Math.Max(0, Math.Min(index, EngineLoop.Roots.Count)), _gameObject);
				return;
			}
			var list = _parent._children;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }

		// A component needing a RectTransform turns the plain transform into one, keeping its place and values.
		internal RectTransform BecomeRect()
		{
			var r = new RectTransform();
			r._gameObject = _gameObject;
			r._parent = _parent;
			r._children = _children;
			r._localRotation = _localRotation;
			r._localScale = _localScale;
			r._z = _localPosition.z;
			_gameObject._components[0] = r;
			if (_parent != null) _parent._children[_parent._children.IndexOf(this)] = r;
			foreach (var c in _children) c._parent = r;
			_destroyed = true;
			return r;
		}
	}

	public partial class RectTransform : Transform
	{
		internal Vector2 _anchorMin = new Vector2(0.5f, 0.5f), _anchorMax = new Vector2(0.5f, 0.5f), _pivot = new Vector2(0.5f, 0.5f);
		internal Vector2 _anchoredPosition, _sizeDelta = new Vector2(100f, 100f);
		internal float _z;

		public Vector2 anchorMin { get { return _anchorMin; } set { _anchorMin = value; } }
		public Vector2 anchorMax { get { return _anchorMax; } set { _anchorMax = value; } }
		public Vector2 pivot { get { return _pivot; } set { _pivot = value; } }
		public Vector2 anchoredPosition { get { return _anchoredPosition; } set { _anchoredPosition = value; } }
		public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }
		public Vector3 anchoredPosition3D
		{
			get { return new Vector3(_anchoredPosition.x, _anchoredPosition.y, _z); }
			set { _anchoredPosition = new Vector2(value.x, value.y); _z = value.z; }
		}

		// The parent's rectangle in its own space: x, y = lower-left corner, width and height.
		internal void ParentRect(out float x, out float y, out float w, out float h)
		{
			var p = _parent as RectTransform;
			if (p == null) { x = y = w = h = 0f; return; }
			p.LocalRect(out x, out y, out w, out h);
		}
		internal void LocalRect(out float x, out float y, out float w, out float h)
		{
			ParentRect(out _, out _, out float pw, out float ph);
			w = pw * (_anchorMax.x - _anchorMin.x) + _sizeDelta.x;
			h = ph * (_anchorMax.y - _anchorMin.y) + _sizeDelta.y;
			x = -_pivot.x * w;
			y = -_pivot.y * h;
		}
		// Where anchoredPosition zero lies in the parent's space.
		void AnchorReference(out float ax, out float ay)
		{
			ParentRect(out float px, out float py, out float pw, out float ph);
			ax = px + pw * (_anchorMin.x + (_anchorMax.x - _anchorMin.x) * _pivot.x);
			ay = py + ph * (_anchorMin.y + (_anchorMax.y - _anchorMin.y) * _pivot.y);
		}
		public override Vector3 localPosition
		{
			get { AnchorReference(out float ax, out float ay); return new Vector3(ax + _anchoredPosition.x, ay + _anchoredPosition.y, _z); }
			set { AnchorReference(out float ax, out float ay); _anchoredPosition = new Vector2(value.x - ax, value.y - ay); _z = value.z; }
		}
		public Vector2 offsetMin
		{
			get { return new Vector2(_anchoredPosition.x - _sizeDelta.x * _pivot.x, _anchoredPosition.y - _sizeDelta.y * _pivot.y); }
			set
			{
				var o = offsetMin;
				float dx = value.x - o.x, dy = value.y - o.y;
				_sizeDelta = new Vector2(_sizeDelta.x - dx, _sizeDelta.y - dy);
				_anchoredPosition = new Vector2(_anchoredPosition.x + dx * (1f - _pivot.x), _anchoredPosition.y + dy * (1f - _pivot.y));
			}
		}
		public Vector2 offsetMax
		{
			get { return new Vector2(_anchoredPosition.x + _sizeDelta.x * (1f - _pivot.x), _anchoredPosition.y + _sizeDelta.y * (1f - _pivot.y)); }
			set
			{
				var o = offsetMax;
				float dx = value.x - o.x, dy = value.y - o.y;
				_sizeDelta = new Vector2(_sizeDelta.x + dx, _sizeDelta.y + dy);
				_anchoredPosition = new Vector2(_anchoredPosition.x + dx * _pivot.x, _anchoredPosition.y + dy * _pivot.y);
			}
		}
		public void SetSizeWithCurrentAnchors(RectTransform.Axis axis, float size)
		{
			ParentRect(out _, out _, out float pw, out float ph);
			if (axis == Axis.Horizontal) _sizeDelta = new Vector2(size - pw * (_anchorMax.x - _anchorMin.x), _sizeDelta.y);
			else _sizeDelta = new Vector2(_sizeDelta.x, size - ph * (_anchorMax.y - _anchorMin.y));
		}
		public void SetInsetAndSizeFromParentEdge(RectTransform.Edge edge, float inset, float size)
		{
			int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
			bool end = edge == Edge.Top || edge == Edge.Right;
			float a = end ? 1f : 0f;
			if (axis == 0) { _anchorMin = new Vector2(a, _anchorMin.y); _anchorMax = new Vector2(a, _anchorMax.y); _sizeDelta = new Vector2(size, _sizeDelta.y); _anchoredPosition = new Vector2(end ? -inset - size * (1f - _pivot.x) : inset + size * _pivot.x, _anchoredPosition.y); }
			else { _anchorMin = new Vector2(_anchorMin.x, a); _anchorMax = new Vector2(_anchorMax.x, a); _sizeDelta = new Vector2(_sizeDelta.x, size); _anchoredPosition = new Vector2(_anchoredPosition.x, end ? -inset - size * (1f - _pivot.y) : inset + size * _pivot.y); }
		}
		/// <summary>
		/// Does nothing here, since rect and localPosition are computed from the anchors each time
		/// they are read.
		/// </summary>
		public void ForceUpdateRectTransforms() { }
		public enum Edge { Left, Right, Top, Bottom }
		public enum Axis { Horizontal, Vertical }
	}
}
