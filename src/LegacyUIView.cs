/*
 * Gives a UI GameObject shortcuts over its RectTransform for position, depth, size and anchor. It
 * also manages an optional BoxCollider2D that serves as its interaction area, and routes focus
 * requests to LegacyUIFocusManager. The view tag and root position are only stored; neither one
 * moves the transform.
 */
namespace Briletro
{
	public class LegacyUIView : UnityEngine.MonoBehaviour
	{
		private int _viewTag;
		private UnityEngine.BoxCollider2D _collider;
		private bool _userInteractionEnabled = true;
		private UnityEngine.Vector2 _rootPosition = UnityEngine.Vector2.zero;
		
		public void SetPosition(UnityEngine.Vector2 position)
		{
			this.GetRectTransform().anchoredPosition = position;
		}
		public UnityEngine.Vector2 GetPosition()
		{
			return this.GetRectTransform().anchoredPosition;
		}
		public void SetDepth(float depth)
		{
			UnityEngine.RectTransform rectTransform = this.GetRectTransform();
			// Only z changes; the x and y of the anchored position are kept.
			UnityEngine.Vector3 position = rectTransform.anchoredPosition3D;
			position.z = depth;
			rectTransform.anchoredPosition3D = position;
		}

		public float GetDepth()
		{
			return this.GetRectTransform().anchoredPosition3D.z;
		}

		public void SetSize(UnityEngine.Vector2 size)
		{
			this.GetRectTransform().sizeDelta = size;
		}

		public UnityEngine.Vector2 GetSize()
		{
			return this.GetRectTransform().sizeDelta;
		}

		public UnityEngine.RectTransform GetRectTransform()
		{
			// Depends on the object carrying a RectTransform; otherwise the cast yields null and
			// each accessor that uses it throws.
			return this.transform as UnityEngine.RectTransform;
		}


		/// <summary>
		/// ルートノード座標設定
		/// </summary>
		public void SetRootPosition(UnityEngine.Vector2 pos)
		{
			_rootPosition = pos;
		}

		/// <summary>
		/// ルートノード座標取得
		/// </summary>
		public UnityEngine.Vector2 GetRootPosition()
		{
			return _rootPosition;
		}
		
		public void SetAnchor(RectTransformAnchor anchor)
		{
			GetRectTransform().SetAnchor(anchor);
		}
		
		public void SetViewTag(int viewTag)
		{
			_viewTag = viewTag;
		}

		public int GetViewTag()
		{
			return _viewTag;
		}

		public void SetUserInteractionEnabled(bool b)
		{
			// The flag is recorded even when there is no collider to toggle, so
			// IsUserInteractionEnabled reports the last value set either way.
			if(GetBoxCollider() != null) {
				GetBoxCollider().enabled = b;
			}
			_userInteractionEnabled = b;
		}

		public bool IsUserInteractionEnabled()
		{
			return _userInteractionEnabled;
		}

		public bool IsActive()
		{
			return this.gameObject.activeSelf;
		}

		public void SetColliderOffset(UnityEngine.Vector2 offset)
		{
			if(GetBoxCollider() != null) {
				GetBoxCollider().offset = offset;
			}
		}

		public UnityEngine.Vector2 GetColliderOffset()
		{
			return (GetBoxCollider() != null) ? GetBoxCollider().offset : UnityEngine.Vector2.zero;
		}

		public void SetBoxColliderSize(UnityEngine.Vector2 size)
		{
			if(GetBoxCollider() != null) {
				GetBoxCollider().size = size;
			}
		}

		public UnityEngine.Vector2 GetBoxColliderSize()
		{
			return (GetBoxCollider() != null) ? GetBoxCollider().size : UnityEngine.Vector2.zero;
		}

		public UnityEngine.BoxCollider2D GetBoxCollider()
		{
			// The collider is looked up once and cached, and AddBoxCollider replaces the cache
			// directly. Without a collider, the collider setters do nothing and the getters return
			// zero.
			if(_collider == null) {
				_collider = GetComponent<UnityEngine.BoxCollider2D>();
			}
			return _collider;
		}

		public void AddBoxCollider()
		{
			_collider = this.gameObject.AddComponent<UnityEngine.BoxCollider2D>();
		}

		public void RequestFocus()
		{
			LegacyUIFocusManager.MoveFocus(this);
		}

		public void LostFocus()
		{
			LegacyUIFocusManager.LostFocus(this);
		}

		public bool HasFocus()
		{
			// Compares by reference with the manager's current focus.
			return LegacyUIFocusManager.GetFocus() == this;
		}
	}
}
