/*
 * Shows one housing block as a square list cell: a nine-patch base frame, an icon and a
 * stack-count label, with the icon loaded asynchronously through a shared UIResourceManager.
 * SetData resets the cell and arms a small state machine, and each later Update call advances it:
 * it first requests the icon by the block's model name, then polls until the resource is ready. A
 * cell is either built from scratch under its parent or cloned from another cell's GameObject and
 * rebound with Duplicate, which relies on the child order that CreateObjects produces.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
		public class LegacyUIHousingBlockListItem : LegacyUITableViewItemBase
		{
		/// <summary>
		/// Icon loading stage: LoadStart requests the resource on the next Update, Loading polls
		/// it, and None means idle.
		/// </summary>
		private enum StateId
		{
				None,
				LoadStart,
				Loading,
		}
		public const int Width = 96;
		public const int Height = 96;

		private StateId state = StateId.None;
		public UIHousingBlockData itemData;

		private LegacyUIRawImage _baseImage;
		private LegacyUIRawImage _iconImage;
		private CustomText _stackText;
		private UIResourceManager _iconResourceManager;
		private IResource _loadingResource;

		/// <summary>
		/// Used for cloned cells; no UI objects are bound until Duplicate is called.
		/// </summary>
		public LegacyUIHousingBlockListItem (UIResourceManager iconResourceManager)
		{
				_iconResourceManager = iconResourceManager;
		}

		public LegacyUIHousingBlockListItem (RectTransform parent, LegacyUICreator uiCreator, UIResourceManager iconResourceManager) : base (parent)
		{
				_iconResourceManager = iconResourceManager;
				rectTransform.SetAnchor (RectTransformAnchor.Center);
				CreateObjects (uiCreator);
		}

		private void CreateObjects (LegacyUICreator uiCreator)
		{
				Object textureBase = UIResource.getResource (UIPreset.GetCommonTexture ());

				_baseImage = new LegacyUIRawImage (LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
				_baseImage.SetParent (this.rectTransform);
				_baseImage.SetAnchor (RectTransformAnchor.Center);
				_baseImage.SetImage (textureBase);
				_baseImage.SetUVPixel (512, 90, 56, 56);
				_baseImage.SetNinePatchBorder (24, 24, 24, 24);
				_baseImage.SetSize (Width, Height);

				_iconImage = new LegacyUIRawImage (LegacyUIRawImage.ImageType.ClipRect, uiCreator);
				_iconImage.SetParent (this.rectTransform);
				_iconImage.SetAnchor (RectTransformAnchor.Center);

				_iconImage.SetSize (80, 80);

				_stackText = uiCreator.CreateClipRectText ();
				_stackText.rectTransform.SetAnchor (RectTransformAnchor.RightDown); 
				_stackText.alignment = TextAnchor.MiddleRight;
				_stackText.transform.SetParent (this.rectTransform, false);

				_stackText.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
				_stackText.SetOutlineColor (UIGlobal.NORMAL_TEXT_COLOR_WHITE);
				_stackText.SetOutlineEnabled (true);
				_stackText.SetFontSize (22);
				_stackText.rectTransform.sizeDelta = new Vector2 (0, 22);

				SetSize (Width, Height);

				LocateObjects ();

		}

		/// <summary>
		/// Rebinds this wrapper to a cloned GameObject by child index: 0 is the base image, 1 the
		/// icon and 2 the stack text, the order in which CreateObjects parents them, so changing
		/// that order breaks every cloned cell.
		/// </summary>
		public void Duplicate (RectTransform parent, GameObject res)
		{ 
				_parent = parent;
				gameObject = res;
				rectTransform = res.GetComponent<RectTransform> ();
				rectTransform.SetParent (parent, false);

				int objIndex = 0;
				Transform trans = res.transform;
				_baseImage = new LegacyUIRawImage (trans.GetChild (objIndex++).GetComponent<RawImage> ());
				_iconImage = new LegacyUIRawImage (trans.GetChild (objIndex++).GetComponent<RawImage> ());
				_stackText = trans.GetChild (objIndex++).GetComponent<CustomText> ();
		}

		private void LocateObjects ()
		{
				_stackText.rectTransform.anchoredPosition = new Vector2 (-20, 20);
		}

		public RectTransform GetTransform ()
		{
				return rectTransform;
		}

		public override void SetSize (float _width, float _height)
		{
				base.SetSize (_width, _height);
		}

		public void Update ()
		{
				switch (state) {
				case StateId.LoadStart:
						UpdateLoadStart ();
						break;
				case StateId.Loading:
						UpdateLoading ();
						break;
				}
		}

		/// <summary>
		/// The request is made here rather than in SetData, so loading begins on the first Update
		/// after the data changes.
		/// </summary>
		void UpdateLoadStart ()
		{
				_loadingResource = _iconResourceManager.startLoading (itemData.blockItemData.objData.modelName);
				state = StateId.Loading;
		}

		void UpdateLoading ()
		{
				// A null handle from startLoading ends loading with the icon still hidden, as
				// SetData left it.
				if (_loadingResource == null) {
						state = StateId.None;
						return;
				}
				if (_loadingResource.IsReady ()) {
						//UIにiconの設定
						_iconImage.SetImage (_loadingResource.GetResource ());
						_iconImage.SetActive (true);
						_loadingResource = null;
						state = StateId.None;
				}
		}

		/// <summary>
		/// Hides the previous icon at once so a reused cell does not show the old block's icon
		/// while the new one loads; calling this again mid-load restarts from LoadStart and drops
		/// the old handle.
		/// </summary>
		public void SetData (UIHousingBlockData data)
		{
				LocateObjects ();
				_iconImage.SetImage (null);
				_iconImage.SetActive (false);
				itemData = data;
				state = StateId.LoadStart;
		}

		public void SetItemStack (string text)
		{
				_stackText.text = text;
		}

		/// <summary>
		/// Swaps the base frame's texture region; the selection itself is kept in
		/// UIHousingBlockData.selected, and the menu re-applies it whenever the cell is rebound.
		/// </summary>
		public void SetSelected (bool b)
		{
				if (b) {
						_baseImage.SetUVPixel (568, 88, 56, 56);
				} else {
						_baseImage.SetUVPixel (512, 88, 56, 56);
				}
		}

		/// <summary>
		/// Hit test against the base frame's rectangle only, using the camera that registered the
		/// press.
		/// </summary>
		public bool GetPushedButton (PointerEventData e)
		{
				bool pushed = false;
				if (_baseImage.GetRectTransform ().RectangleContainsScreenPoint (e.position, e.pressEventCamera)) {
						pushed = true;
				}

				return pushed;
		}
	}
}     
