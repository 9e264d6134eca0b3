/*
 * Holds the data for a filter button and the table item that displays it. The item either builds
 * its own image and text in code or, through Duplicate, binds to an existing hierarchy. SetData
 * shows or hides the item by the sign of the filter type, switches the image between the normal
 * and selected texture regions, and sets and sizes the label. GetPushedFlag hit-tests a pointer
 * event against the item's rect.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro
{
    /// <summary>
    /// In SetData, a negative type hides the button.
    /// </summary>
    public class SortFilterTypeData
    {
        public int    type;
        public int    group;
        public string text;
    }
}

namespace Briletro
{
	/// <summary>
	/// SetData reads sortFilterType.type, so sortFilterType must not be null.
	/// </summary>
	public class UIFilterButtonData
	{
		public enum SelectType
		{
			Normal = 0,
			SelectAll,
			DeselectAll,
		}
		
		public int allIndex;
		public SelectType selectType;
		public float posX;
		public float posY;
		public SortFilterTypeData sortFilterType;
		public bool selected;
		public string text;
	}
}

namespace Briletro
{
    public class LegacyUIFilterButton : LegacyUITableViewItemBase
    {
		/// <summary>
		/// Overall item size; the 176 by 58 image built in CreateObjects sits inside it.
		/// </summary>
		public const int Width = 192;
		public const int Height = 72;

        private LegacyUIRawImage _image;
        private CustomText _text;
		
        public UIFilterButtonData itemData;
        
        /// <summary>
        /// Builds nothing, so _image and _text stay null until Duplicate binds them to an existing
        /// hierarchy.
        /// </summary>
        public LegacyUIFilterButton(FieldMessageResource message)
        {
        }

        public LegacyUIFilterButton(RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator) : base(parent)
        {
            rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
            CreateObjects(uiCreator);
        }

        /// <summary>
        /// The image is parented before the text, the same order in which Duplicate reads the
        /// children back.
        /// </summary>
        private void CreateObjects(LegacyUICreator uiCreator)
        {
			var res = UIResource.getResource (UIPreset.GetCommonTexture ());

			_image = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_image.SetParent (this.gameObject.transform);
			_image.SetImage (res);
			// The starting region is the one SetButtonType uses for Normal.
			_image.SetUVPixel (696, 144, 56, 56);
			_image.SetNinePatchBorder (24, 0, 24, 0);
			_image.SetSize (176, 58);

			_text = uiCreator.CreateClipRectText ();
			_text.rectTransform.SetAnchor (RectTransformAnchor.Center);
			_text.alignment = TextAnchor.MiddleCenter;
			_text.transform.SetParent (this.gameObject.transform, false);
			_text.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_text.SetFontSize (22);

            SetSize(Width, Height);
        }

        /// <summary>
        /// Rebinds this item to an existing GameObject instead of building one. Child 0 of res must
        /// hold a RawImage and child 1 a CustomText.
        /// </summary>
        public void Duplicate(RectTransform parent, GameObject res)
        {
			// 親をセット
			_parent = parent;
			gameObject = res;
			rectTransform = res.GetComponent<RectTransform> ();
			rectTransform.SetParent (parent, false);

			int childIndex = 0;
			var child = res.transform;
			_image = new LegacyUIRawImage (child.GetChild (childIndex++).GetComponent<RawImage> ());
			_text  = child.GetChild (childIndex++).GetComponent<CustomText> ();
		}

        public RectTransform GetTransform()
        {
            return rectTransform;
        }
        
        /// <summary>
        /// Any other enum value leaves the current region unchanged.
        /// </summary>
        public void SetButtonType(LegacyUIFilterButtonType type)
        {
            switch(type)
            {
                case LegacyUIFilterButtonType.Normal:
					_image.SetUVPixel(696, 144, 56, 56);
                    break;
                case LegacyUIFilterButtonType.Selected:
					_image.SetUVPixel(752, 144, 56, 56);
                    break;
            }
        }

        public void SetButtonText(string text)
        {
            _text.text = text;
            // Sizing the text rect to its preferred size keeps the centred label fitted to its
            // content.
            _text.rectTransform.sizeDelta = new Vector2(_text.preferredWidth, _text.preferredHeight);
        }

        public void SetData(UIFilterButtonData itemData)
        {
			if (0 > itemData.sortFilterType.type) {
				this.gameObject.SetActive (false);
			}
			else
			{
				this.gameObject.SetActive (true);
				// ボタンの状態
				if(itemData.selected) {
					SetButtonType(LegacyUIFilterButtonType.Selected);
				}
				else {
					SetButtonType (LegacyUIFilterButtonType.Normal);
				}
				// テキストの内容
				SetButtonText(itemData.text);
			}
			// The data is stored even when the item is hidden.
			this.itemData = itemData;
        }
		public void SetSelected(bool b) {

			if(b) {
				SetButtonType(LegacyUIFilterButtonType.Selected);
			}
			else {
				SetButtonType (LegacyUIFilterButtonType.Normal);
			}
		}

		public bool GetPushedFlag(PointerEventData e) 
		{
			bool retb = false;
			// True only when the press lands inside this item's rect, tested with the camera that
			// handled the press.
			if (rectTransform.RectangleContainsScreenPoint (e.position, e.pressEventCamera)) {
				retb = true;
			}
			return retb;
		}

    }
}
