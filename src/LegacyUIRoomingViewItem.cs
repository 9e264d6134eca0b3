/*
 * A selectable entry in a room-creation table view. It takes its images and texts from a
 * RoomingUIResource, parents them under its own RectTransform, and answers hit tests for pointer
 * events. CreateObjects or Duplicate must run before the image and text accessors are used, since
 * both read the stored resource.
 */
namespace Briletro {
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	/// <summary>
	/// ルーム作成用アイテムテーブルアイテム
	/// </summary>
	public class LegacyUIRoomingViewItem : LegacyUITableViewItemBase {

		// 選択対象ユニーク値
		public int itemId;

		// フィルタによる表示#非表示の設定
		protected bool _enabledControl;
		protected RoomingUIResource _resources;

		public LegacyUIRoomingViewItem.OnPointerUpSelectedCallBack pointerUpSelectedCallBack;

		public delegate void OnPointerUpSelectedCallBack(object sender, LegacyUIRoomingViewItem item);



		#region constructor

		public LegacyUIRoomingViewItem() {
			// The callback defaults to the empty static handler, so it can be invoked before a
			// real handler is assigned.
			pointerUpSelectedCallBack = throwPointerUp;
			_enabledControl = true;
		}

		public LegacyUIRoomingViewItem(RectTransform parent) : base(parent) {
			// Only the constructor that takes a parent anchors the item to the upper-left corner.
			rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);

			pointerUpSelectedCallBack = throwPointerUp;

			_enabledControl = true;
		}
		#endregion

		protected LegacyUIRawImage[] _images {
			get { return _resources.Images; }
		}

		protected CustomText[] _texts {
			get { return _resources.Texts; }
		}

		public static void throwPointerUp(object sender, LegacyUIRoomingViewItem item) {
		}

		/// <summary>
		/// オブジェクトを生成する
		/// </summary>
		public void CreateObjects(RoomingUIResource resource) {

			this._resources = resource;

			// これで UI側でオフセットを調整できるようにする
			for (int i = 0; i < _images.Length; i++) {
				_images[i].SetParent(rectTransform);
			}
			for (int i = 0; i < _texts.Length; i++) {
				// Texts are reparented with worldPositionStays set to false, so they keep their
				// local layout relative to the item.
				_texts[i].transform.SetParent(rectTransform, false);
			}
		}

		public void Duplicate(RectTransform parent, GameObject target) {
			_parent = parent;
			this.gameObject = target;
			this.rectTransform = target.GetComponent<RectTransform>();
			// Adopts an existing GameObject instead of building new objects, keeps its local
			// layout under the new parent, and rebuilds the resource set from it.
			this.rectTransform.SetParent(parent, false);
			this._resources = RoomingUIResource.Duplicate(target);
		}

		/// <summary>
		/// すべてのオブジェクトを包括しているパレントの返却
		/// <returns></returns>
		/// </summary>
		public RectTransform GetTransform() {
			return rectTransform;
		}

		/// <summary>
		/// ボタンが押されているかどうかの返却
		/// <returns></returns>
		/// </summary>
		public bool GetPushedFlag(PointerEventData e) {
			// A disabled item never reports a press. Otherwise a press counts when the event's
			// screen position falls inside the item's rectangle as seen by pressEventCamera.
			if (!_enabledControl)
				return false;

			if (rectTransform.RectangleContainsScreenPoint(e.position, e.pressEventCamera))
				return true;

			return false;
		}

		/// <summary>
		/// 操作の有効・無効を設定する
		/// </summary>
		public void SetEnableControl(bool b) {
			_enabledControl = b;
		}
	}
}
