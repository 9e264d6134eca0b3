/*
 * Displays one recipe material as a 432x72 row: a background, a divider line, an icon, the item
 * name, and needed and held counts. A row is either built by CreateObjects or bound to a cloned
 * GameObject by Duplicate. SetRecipeData then fills it from a UIRecipeMaterialData, using
 * different message texts and icon sources for zell and for items, and colours the needed count
 * red when the stock falls short. UIComposeEachSlot holds the state of one compose slot, copied
 * from a ComposeSlotPacket.
 */
namespace Briletro
{
    using UnityEngine;
    using UnityEngine.UI;
    public class LegacyUIRecipeMaterial : LegacyUITableViewItemBase
    {
        public const int Width = 432;
		public const int Height = 72;
        private FieldMessageResource _message;
        private LegacyUIRawImage _baseImage;
        private LegacyUIRawImage _lineImage;
        private LegacyUIRawImage _iconImage;
        private CustomText _nameText;
        private CustomText _needNumText;
        private CustomText _haveNumText;

        /// <summary>
        /// Takes no parent, for use with Duplicate, which supplies gameObject and rectTransform
        /// later.
        /// </summary>
        public LegacyUIRecipeMaterial(FieldMessageResource message)
        {
            _message = message;
        }

        public LegacyUIRecipeMaterial(RectTransform parent, FieldMessageResource message) : base(parent)
        {
            _message = message;
            rectTransform.SetAnchor(RectTransformAnchor.BottomLeft);
        }

        /// <summary>
        /// The creation order sets the child order (base, line, icon, name, needed, held), and
        /// Duplicate reads children by index in that order, so any child added or moved here must
        /// be matched there.
        /// </summary>
        public void CreateObjects(LegacyUICreator uiCreator)
        {
            Object textureCommon = UIResource.getResource(UIPreset.GetCommonTexture());
            _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _baseImage.SetParent(rectTransform);
            _baseImage.SetImage(textureCommon);
            _baseImage.SetUVPixel(600, 512, Height, Height);
            _baseImage.SetNinePatchBorder(40, 0, 40, 0);
            _baseImage.SetSize(Width, Height);

            _lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _lineImage.SetParent(rectTransform);
            _lineImage.SetImage(textureCommon);
            _lineImage.SetUVPixel(512, 496, 24, 8);
            _lineImage.SetNinePatchBorder(8, 0, 8, 0);
            // The divider is 336 wide and starts 32 in from the left.
            _lineImage.SetSize(336, 8);
            _lineImage.SetPosition(32, 0);
            
            _iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            _iconImage.SetParent(rectTransform);
            _iconImage.SetAnchor(RectTransformAnchor.Center);
            _iconImage.SetSize(56, 56);
            _iconImage.SetPosition(-172, 0);
            
            _nameText = uiCreator.CreateClipRectText();
            _nameText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _nameText.alignment = TextAnchor.MiddleLeft;
			_nameText.transform.SetParent(this.rectTransform, false);
            _nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _nameText.SetFontSize(22);
            Vector2 _nameObjectSize = new Vector2(330, 22);
            _nameText.rectTransform.sizeDelta = _nameObjectSize;
            // Adding half the size to the offset places the box's left edge at x -136 and bottom
            // at y 5, assuming a centred pivot. The centre is (-136 + 165, 5 + 11) = (29, 16).
            _nameText.rectTransform.anchoredPosition =
                new Vector2(-136.0f + _nameObjectSize.x * 0.5f, 5.0f + _nameObjectSize.y * 0.5f);
                
            _needNumText = uiCreator.CreateClipRectText();
            _needNumText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _needNumText.alignment = TextAnchor.MiddleRight;
			_needNumText.transform.SetParent (this.rectTransform, false);
            _needNumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _needNumText.SetFontSize(22);
            Vector2 _needNumObjectSize = new Vector2(330, 22);
            _needNumText.rectTransform.sizeDelta = _needNumObjectSize;
            _needNumText.rectTransform.anchoredPosition =
                new Vector2(-136.0f + _needNumObjectSize.x * 0.5f, 5.0f + _needNumObjectSize.y * 0.5f);
                
            _haveNumText = uiCreator.CreateClipRectText();
            _haveNumText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _haveNumText.alignment = TextAnchor.MiddleRight;
			_haveNumText.transform.SetParent (this.rectTransform, false);
            _haveNumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _haveNumText.SetFontSize(22);
            Vector2 _haveNumObjectSize = new Vector2(330, 22);
            _haveNumText.rectTransform.sizeDelta = _haveNumObjectSize;
			// The y is mirrored to -16, so the held count sits on a second line below the needed
			// count.
			_haveNumText.rectTransform.anchoredPosition = new Vector2 (-136.0f + _haveNumObjectSize.x * 0.5f, -(5.0f + _haveNumObjectSize.y * 0.5f));

            SetSize(Width, Height);
        }
        /// <summary>
        /// res is expected to be a clone of an object built by CreateObjects, whose first six
        /// children are read in order below. The message resource must already be set through a
        /// constructor.
        /// </summary>
        public void Duplicate(RectTransform parent, GameObject res)
        {
            _parent = parent;
            gameObject = res;
            rectTransform = res.GetComponent<RectTransform>();
            rectTransform.SetParent(parent, false);
            int num = 0;
            Transform tr = res.transform;
            _baseImage = new LegacyUIRawImage(tr.GetChild(num++).GetComponent<RawImage>());
            _lineImage = new LegacyUIRawImage(tr.GetChild(num++).GetComponent<RawImage>());
            _iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect,tr.GetChild(num++).GetComponent<RawImage>());
            _nameText = tr.GetChild(num++).GetComponent<CustomText>();
            _needNumText = tr.GetChild(num++).GetComponent<CustomText>();
            _haveNumText = tr.GetChild(num++).GetComponent<CustomText>();
        }

        public RectTransform GetTransform()
        {
            return rectTransform;
        }

        public override void SetSize(float _width, float _height)
        {
            base.SetSize(_width, _height);
        }

        /// <summary>
        /// Zell uses message 3002 and a fixed icon region from the common texture, so it always
        /// shows. Items use message 3003. Items with a nonzero materialCategory take a category
        /// icon from the common texture, and the others take their itemIconType icon from the
        /// localized texture. The icon is hidden when the item icon setter returns false.
        /// </summary>
        public void SetRecipeData(UIRecipeMaterialData data)
        {
            bool iconChangeFlag = false;
            if (data.isZell)
            {
                _nameText.text = _message.itemSynthesisMenuMessage.GetMessage(3001);
                _needNumText.text =
                    TextUtil.Replace(_message.itemSynthesisMenuMessage.GetMessage(3002), data.needNum.ToString());
                _haveNumText.text =
                    TextUtil.Replace(_message.itemSynthesisMenuMessage.GetMessage(3002), data.haveNum.ToString());
                
                Object textureCommon = UIResource.getResource(UIPreset.GetCommonTexture());
                _iconImage.SetImage(textureCommon);
                _iconImage.SetUVPixel(968, 592, 56, 56);
                iconChangeFlag = true;
            }
            else
            {
                _nameText.text = data.itemData.name;
                _needNumText.text =
                    TextUtil.Replace(_message.itemSynthesisMenuMessage.GetMessage(3003), data.needNum.ToString());
                _haveNumText.text =
                    TextUtil.Replace(_message.itemSynthesisMenuMessage.GetMessage(3003), data.haveNum.ToString());
                if (data.itemData.materialCategory != 0)
                {
                    Object textureCommon = UIResource.getResource(UIPreset.GetCommonTexture());
				    _iconImage.SetImage(textureCommon);
                    iconChangeFlag = LegacyUIUtil.SetItemIconByMaterialCategory(
                        data.itemData.materialCategory,
                        _iconImage);
                }
                else
                {
                    Object textureCommon = UIResource.getResource(UIPreset.GetLocalizeTexture());
				    _iconImage.SetImage(textureCommon);
                    iconChangeFlag = LegacyUIUtil.SetItemIcon(
                        data.itemIconType,
                        _iconImage);
                }
            }

            _iconImage.SetActive(iconChangeFlag);
            // Red only when checkNum is set and the stock falls short: need 3 with 2 held turns
            // red, while need 3 with 3 held stays white. The held count's colour is never changed.
            if (data.checkNum && data.needNum > data.haveNum)
            {
                _needNumText.color = new Color32(0xff, 0x3a, 0x3a, 0xff);
            }
            else
            {
                _needNumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            }
        }
    }

    /// <summary>
    /// recipeId 0 marks an empty slot.
    /// </summary>
    public class UIComposeEachSlot
    {
        public bool creatingAnyFlag;
        public int remainingTime;
        public int recipeId;
        public int creatingItemId;
        public int allIndex;
        public bool selected;

        private UIComposeEachSlot()
        {
        }

        public UIComposeEachSlot(
            ComposeSlotPacket _composeSlotPacket)
        {
            creatingItemId = _composeSlotPacket.finishedItemId;
            recipeId = _composeSlotPacket.recipeId;
            remainingTime = _composeSlotPacket.remainingTimeMinute;
            // creatingAnyFlag is set once here from recipeId, so it matches IsBusy only while
            // recipeId is not changed later.
            if (_composeSlotPacket.recipeId != 0)
            {
                creatingAnyFlag = true;
            }
            else
            {
                creatingAnyFlag = false;
            }
        }

        public bool IsBusy()
        {
            return recipeId != 0;
        }

        /// <summary>
        /// Only a remaining time of exactly 0 counts as finished.
        /// </summary>
        public bool isCreatingFinished()
        {
            if (remainingTime == 0)
            {
                return true;
            }
            return false;
        }
    }
}
