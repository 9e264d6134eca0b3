/*
 * Defines the data and the table row for one required material: an icon, a name, a needed amount
 * and an owned amount. UIRideMaterialData says whether the row is the special isZell entry or an
 * item, with the counts. CreateObjects builds the row's children in a fixed order, Duplicate
 * rebinds a copied row to them by index, and SetData fills texts and the icon and marks the needed
 * amount when it exceeds what is held.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro {
    /// <summary>
    /// isZell makes SetData ignore itemData and itemIconType and use fixed messages and a fixed
    /// icon instead.
    /// </summary>
    public class UIRideMaterialData {
        public bool                 isZell;
        public ItemData             itemData;
        public int                  needNum;
        public int                  haveNum;
        /// <summary>
        /// Used only for items without a material category, to pick an icon from the localized
        /// texture.
        /// </summary>
        public ItemIconType         itemIconType = ItemIconType.None;
    }

    /// <summary>
    /// Material row, 432 by 72. As with the ride row, fields are filled either by CreateObjects or
    /// by Duplicate before SetData can be called.
    /// </summary>
    public class UIRideMaterialItem: LegacyUITableViewItemBase {
        public const int Width  = 432;
        public const int Height = 72;

        public UIRideMaterialData itemData;

        private LegacyUIRawImage     uiBase = null;
        private LegacyUIRawImage     uiLine = null;
        private LegacyUIRawImage     uiIcon = null;
	        
        private CustomText textName       = null;
        private CustomText textNeedCount  = null;
        private CustomText textHaveCount  = null;
	        
        public UIRideMaterialItem(RectTransform parentTransform) : base(parentTransform) {
            rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
        }

        public UIRideMaterialItem() {}

        public void CreateObjects(LegacyUICreator uiCreator) {
            var commonTex = UIResource.getResource(UIPreset.GetCommonTexture()) as Texture;
	
            /*** ベース画像作成 ***/
            uiBase = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            uiBase.SetParent(rectTransform);
            uiBase.SetImage(commonTex);
            // Height is used for both source width and height, so the 72x72 patch stretches
            // horizontally between its 40-pixel side caps.
            uiBase.SetUVPixel(600, 512, Height, Height);
            uiBase.SetNinePatchBorder(40, 0, 40, 0);
            uiBase.SetSize(432, 72);

            uiLine = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            uiLine.SetParent(rectTransform);
            uiLine.SetImage(commonTex);
            uiLine.SetUVPixel(512, 496, 24, 8);
            uiLine.SetNinePatchBorder(8, 0, 8, 0);
            uiLine.SetSize(336, 8);
            uiLine.SetPosition(32, 0);
	        
            /*** アイコン ***/
            uiIcon = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            uiIcon.SetParent(rectTransform);
            uiIcon.SetAnchor(RectTransformAnchor.Center);
            uiIcon.SetSize(56, 56);
            // Centre anchor: 216-172 puts the 56-wide icon's centre 44 pixels in from the left
            // edge of the 432-wide row.
            uiIcon.SetPosition(-172, 0);

            /*** テキスト ***/
            textName  = uiCreator.CreateClipRectText();
            textName.transform.SetParent(this.rectTransform, false);
            textName.rectTransform.SetAnchor(RectTransformAnchor.Center);
            textName.alignment = TextAnchor.MiddleLeft;
            textName.color     = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            textName.SetFontSize(22);

            Vector2 rtextName = new Vector2(330, 22);
            textName.rectTransform.sizeDelta = rtextName;
            // -136+165=29 and 5+11=16. The name shares this box with the needed amount; left
            // versus right alignment keeps them apart on the upper line.
            textName.rectTransform.anchoredPosition = new Vector2(-136+rtextName.x*0.5f, 5+rtextName.y*0.5f);

            textNeedCount = uiCreator.CreateClipRectText();
            textNeedCount.transform.SetParent(this.rectTransform, false);
            textNeedCount.rectTransform.SetAnchor(RectTransformAnchor.Center);
            textNeedCount.alignment = TextAnchor.MiddleRight;
            textNeedCount.color     = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            textNeedCount.SetFontSize(22);

            Vector2 rtextNeedCount = new Vector2(330, 22);
            textNeedCount.rectTransform.sizeDelta = rtextNeedCount;
            textNeedCount.rectTransform.anchoredPosition = new Vector2(-136+rtextNeedCount.x*0.5f, 5+rtextNeedCount.y*0.5f);

            textHaveCount = uiCreator.CreateClipRectText();
            textHaveCount.transform.SetParent(this.rectTransform, false);
            textHaveCount.rectTransform.SetAnchor(RectTransformAnchor.Center);
            textHaveCount.alignment = TextAnchor.MiddleRight;
            textHaveCount.color     = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            textHaveCount.SetFontSize(22);

            Vector2 rtextHaveCount = new Vector2(330, 22);
            textHaveCount.rectTransform.sizeDelta = rtextHaveCount;
            // The same box mirrored to y=-16, so the held amount sits right-aligned on the lower
            // line.
            textHaveCount.rectTransform.anchoredPosition = new Vector2(-136+rtextHaveCount.x*0.5f, -(5+rtextHaveCount.y*0.5f));

            SetSize(Width, Height);
        }

        /// <summary>
        /// Children are read back in creation order: base, line, icon, then the three texts. The
        /// icon wrapper is given ClipRect explicitly, matching how CreateObjects built it.
        /// </summary>
        public void Duplicate(RectTransform parent, GameObject baseObject) {
            _parent       = parent;
            gameObject    = baseObject;
            rectTransform = baseObject.GetComponent<RectTransform>();
            rectTransform.SetParent(parent, false);

            int cnt        = 0;
            var t          = baseObject.transform;
            uiBase         = new LegacyUIRawImage(t.GetChild(cnt++).GetComponent<RawImage>());
            uiLine         = new LegacyUIRawImage(t.GetChild(cnt++).GetComponent<RawImage>());
            uiIcon         = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, t.GetChild(cnt++).GetComponent<RawImage>());

            textName       = t.GetChild(cnt++).GetComponent<CustomText>();
            textNeedCount  = t.GetChild(cnt++).GetComponent<CustomText>();
            textHaveCount  = t.GetChild(cnt++).GetComponent<CustomText>();
        }

        /** 配置後に呼ばないとビューを更新できないので注意 */
        public void SetData(UIRideMaterialData inItemData, FieldMessageResource messageResource) {
            itemData = inItemData;

            // The icon stays hidden unless a branch sets it up successfully. The isZell branch
            // always succeeds, while the item branches use the return value of the icon setter.
            bool active = false;
            if (itemData.isZell) {
                string strMessage     = messageResource.rideMessage.GetMessage(303);

                textName.text         = messageResource.rideMessage.GetMessage(302);
                // Both counts go through the same message template, so only the number differs
                // between the two lines.
                textNeedCount.text    = TextUtil.Replace(strMessage, itemData.needNum.ToString());
                textHaveCount.text    = TextUtil.Replace(strMessage, itemData.haveNum.ToString());

                var commonTex         = UIResource.getResource(UIPreset.GetCommonTexture()) as Texture;
                uiIcon.SetImage(commonTex);
                uiIcon.SetUVPixel(968, 592, 56, 56);

                active                = true;

            }
	        else {
                string strMessage     = messageResource.rideMessage.GetMessage(304);

                textName.text         = itemData.itemData.name;
                textNeedCount.text    = TextUtil.Replace(strMessage, itemData.needNum.ToString());
                textHaveCount.text    = TextUtil.Replace(strMessage, itemData.haveNum.ToString());

		        // Items with a material category take their icon from the common texture. Other
		        // items take it from the localized texture by icon type. The texture is assigned
		        // before the setter so it can choose a region within it.
		        if (itemData.itemData.materialCategory != MaterialCategory.None) {
                    var commonTex = UIResource.getResource(UIPreset.GetCommonTexture()) as Texture;
                    uiIcon.SetImage(commonTex);

                    active = LegacyUIUtil.SetItemIconByMaterialCategory(itemData.itemData.materialCategory, uiIcon);

		        } else {
                    var localTex = UIResource.getResource(UIPreset.GetLocalizeTexture()) as Texture;
                    uiIcon.SetImage(localTex);

                    active = LegacyUIUtil.SetItemIcon(itemData.itemIconType, uiIcon);
		        }
            }

            uiIcon.SetActive(active);

            // Only strictly more needed than held turns the needed amount red. For example, need
            // 5, have 5 stays white and need 6, have 5 turns red. The colour is reset in the other
            // case because rows may be rebound.
            if (itemData.needNum > itemData.haveNum) {
                textNeedCount.color = new Color32(0xFF, 0x3A, 0x3A, 0xFF);
            } else {
                textNeedCount.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            }
        }
    }
}
