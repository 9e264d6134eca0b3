/*
 * Describes one row of the system menu: UISystemMenuItemData holds the row's data, and
 * UISystemMenuItem draws it as a nine-patch background with a centred label. A row gets its child
 * objects either from CreateObjects or from Duplicate, which binds to an existing GameObject and
 * finds the children by index. SetData applies the title and the enabled state. GetPushedFlag
 * hit-tests a pointer event against the row and reports a push only for enabled items.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
	public class UISystemMenuItemData
	{
		public int allIndex = 0;
		public int itemType = 0;
		public string title = null;

		/// <summary>
		/// When false, SetData greys the background and GetPushedFlag returns false even on a hit.
		/// </summary>
		public bool enable = true;
	}

	public class UISystemMenuItem : LegacyUITableViewItemBase
	{
		public const int Width = 512; //暫定値
		public const int Height = 72;

		public const int ItemWidth = 512;
		public const int ItemHeight = 68;

		public UISystemMenuItemData itemData = null;

		private LegacyUIRawImage _baseImage = null;
		private CustomText _name = null;

		public UISystemMenuItem()
		{
			return;
		}

		public UISystemMenuItem(RectTransform parent) : base(parent)
		{
			rectTransform.SetAnchor(RectTransformAnchor.Middle_Left);
			return;
		}

		//作成
		public void CreateObjects(LegacyUICreator uiCreator)
		{
			Object tex = UIResource.getResource(UIPreset.GetCommonTexture());

			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_baseImage.SetParent(rectTransform);
			_baseImage.SetAnchor(RectTransformAnchor.Center);
			_baseImage.SetImage(tex);
			_baseImage.SetUVPixel(512, 88, 56, 56);
			_baseImage.SetNinePatchBorder(24.0f, 24.0f, 24.0f, 24.0f);
			_baseImage.SetSize(512.0f, 72.0f);

			//項目名
			_name = uiCreator.CreateClipRectText();
			_name.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_name.alignment = TextAnchor.MiddleCenter;
			_name.transform.SetParent(rectTransform, false);
			_name.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
			_name.SetFontSize(22);
			// The label's height is fixed at 44 and its width delta is 0.
			_name.rectTransform.sizeDelta = new Vector2(0.0f, 44.0f);

			//サイズ初期値指定
			SetSize(512.0f, 72.0f);
			return;
		}

		public void Duplicate(RectTransform parent, GameObject res)
		{
			_parent = parent;
			gameObject = res;
			rectTransform = res.GetComponent<RectTransform>();
			rectTransform.SetParent(parent, false);

			{
				int idx = 0;

				Transform t = res.transform;

				// The child order must match CreateObjects: the background is parented first
				// (index 0) and the label second (index 1).
				_baseImage = new LegacyUIRawImage(t.GetChild(idx++).GetComponent<RawImage>());
				_name = t.GetChild(idx++).GetComponent<CustomText>();
			}

			return;
		}

		public RectTransform GetTransform()
		{
			return rectTransform;
		}

		//サイズ設定
		public override void SetSize(float _width, float _height)
		{
			// Keeps the base row size and the background image the same size.
			base.SetSize(_width, _height);

			_baseImage.SetSize(_width, _height);
			return;
		}

		//データ設定
		public void SetData(UISystemMenuItemData data)
		{
			// GetIsEnable and GetPushedFlag read this field, so SetData must run before either of
			// them.
			itemData = data;

			_name.text = data.title;

			if (itemData.enable == true)
			{
				_baseImage.SetColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			}
			else
			{
				//制御不可時は色を反映する
				_baseImage.SetColor(UIGlobal.GRAYOUT_COLOR);
			}
			return;
		}

		//制御フラグ取得
		public bool GetIsEnable()
		{
			return itemData.enable;
		}

		//押下判定
		public bool GetPushedFlag(PointerEventData e)
		{
			if (rectTransform.RectangleContainsScreenPoint(e.position, e.pressEventCamera) == true)
			{
				// A hit on a disabled item returns false, so the caller sees it as not pushed.
				return itemData.enable;
			}

			return false;
		}
	}
}
