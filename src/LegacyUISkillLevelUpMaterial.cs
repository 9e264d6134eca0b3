/*
 * Builds and fills one fixed-size 432x72 table row that shows a level-up material: a background, a
 * divider line, an icon, a name and two counts (needed and held). A row is made in one of two
 * ways: the three-argument constructor creates every child widget and positions it, while the
 * message-only constructor plus Duplicate binds the same fields to an existing row GameObject.
 * SetLevelUpData then writes text, icon and colour from one data record. It can be called again on
 * the same row because each branch sets every field it touches.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    /// <summary>
    /// Width and Height give the row size, which CreateObjects applies through SetSize.
    /// </summary>
    public class LegacyUISkillLevelUpMaterial : LegacyUITableViewItemBase
    {
        public const int Width = 432;
        public const int Height = 72;
        /// <summary>
        /// Supplies the skill-menu message templates used by SetLevelUpData, so it must be set
        /// before that call.
        /// </summary>
        FieldMessageResource _message = null;

        LegacyUIRawImage _baseImage = null;
        LegacyUIRawImage _lineImage = null;
        LegacyUIRawImage _iconImage = null;
        CustomText _nameText = null;
        CustomText _needNumText = null;
        CustomText _haveNumText = null;

        /// <summary>
        /// Leaves every widget field null; Duplicate must run before SetLevelUpData or any layout
        /// call.
        /// </summary>
        public LegacyUISkillLevelUpMaterial(FieldMessageResource message)
        {
            _message = message;
        }

        /// <summary>
        /// The anchor is set before CreateObjects, so the children are placed relative to the
        /// top-left-anchored row.
        /// </summary>
        public LegacyUISkillLevelUpMaterial(RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator) : base(parent)
        {
            _message = message;
            rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
            CreateObjects(uiCreator);
        }

        void CreateObjects(LegacyUICreator uiCreator)
        {
            // One shared texture backs the background, line and icon; each image shows a different
            // pixel region of it via SetUVPixel.
            Object res = UIResource.getResource(UIResource.NUM.LOGO_RES_START);

            _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _baseImage.SetParent(rectTransform);
            _baseImage.SetImage(res);
            _baseImage.SetUVPixel(600, 512, 72, 72);
            _baseImage.SetNinePatchBorder(40, 0, 40, 0);
            _baseImage.SetSize(Width, Height);

            _lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _lineImage.SetParent(rectTransform);
            _lineImage.SetImage(res);
            _lineImage.SetUVPixel(512, 496, 24, 8);
            _lineImage.SetNinePatchBorder(8, 0, 8, 0);
            _lineImage.SetSize(336, 8);

            // No UV region is set here; SetLevelUpData chooses the icon region per material.
            _iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _iconImage.SetParent(rectTransform);
            _iconImage.SetImage(res);
            _iconImage.SetAnchor(RectTransformAnchor.Center);
            _iconImage.SetSize(56, 56);

            // The three texts share font size, colour and a 330x22 box; only alignment and final
            // position differ.
            _nameText = uiCreator.CreateClipRectText();
            _nameText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _nameText.alignment = TextAnchor.MiddleLeft;
            _nameText.transform.SetParent(rectTransform, false);
            _nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _nameText.SetFontSize(22);
            _nameText.rectTransform.sizeDelta = new Vector2(330, 22);

            _needNumText = uiCreator.CreateClipRectText();
            _needNumText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _needNumText.alignment = TextAnchor.MiddleRight;
            _needNumText.transform.SetParent(rectTransform, false);
            _needNumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _needNumText.SetFontSize(22);
            _needNumText.rectTransform.sizeDelta = new Vector2(330, 22);

            _haveNumText = uiCreator.CreateClipRectText();
            _haveNumText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _haveNumText.alignment = TextAnchor.MiddleRight;
            _haveNumText.transform.SetParent(rectTransform, false);
            _haveNumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _haveNumText.SetFontSize(22);
            _haveNumText.rectTransform.sizeDelta = new Vector2(330, 22);

            // Layout comes last because LocateObjexts reads each text's sizeDelta, which is set
            // just above.
            SetSize(Width, Height);
            LocateObjexts();
        }

        /// <summary>
        /// Binds fields to children by sibling index, so the order base, line, icon, name, need,
        /// have must match the SetParent order in CreateObjects; any other child order gives wrong
        /// or null components.
        /// </summary>
        public void Duplicate(RectTransform parent, GameObject res)
        {
            _parent = parent;

            gameObject = res;
            rectTransform = res.GetComponent<RectTransform>();
            rectTransform.SetParent(parent, false);

            int index = 0;
            Transform trans = res.transform;
            _baseImage = new LegacyUIRawImage(trans.GetChild(index++).GetComponent<RawImage>());
            _lineImage = new LegacyUIRawImage(trans.GetChild(index++).GetComponent<RawImage>());
            _iconImage = new LegacyUIRawImage(trans.GetChild(index++).GetComponent<RawImage>());
            _nameText = trans.GetChild(index++).GetComponent<CustomText>();
            _needNumText = trans.GetChild(index++).GetComponent<CustomText>();
            _haveNumText = trans.GetChild(index++).GetComponent<CustomText>();
        }

        /// <summary>
        /// Positions are offsets from the centre anchor, so they assume the 432x72 size set just
        /// before.
        /// </summary>
        void LocateObjexts()
        {
            _lineImage.SetPosition(32, 0);

            _iconImage.SetPosition(-172, 0);

            // Adding half the box size turns a left/bottom edge into a centre; with 330x22 the
            // name centre is (-136+165, 5+11) = (29, 16).
            _nameText.rectTransform.anchoredPosition = new Vector2(-136f + (_nameText.rectTransform.sizeDelta.x * 0.5f), 5f + (_nameText.rectTransform.sizeDelta.y * 0.5f));
            // Uses the same spot as the name; right alignment keeps the count at the far end of
            // the shared line.
            _needNumText.rectTransform.anchoredPosition = new Vector2(-136f + (_needNumText.rectTransform.sizeDelta.x * 0.5f), 5f + (_needNumText.rectTransform.sizeDelta.y * 0.5f));
            // The held count mirrors vertically to (29, -16), one line below the name.
            _haveNumText.rectTransform.anchoredPosition = new Vector2(-136f + (_haveNumText.rectTransform.sizeDelta.x * 0.5f), -(5f + (_haveNumText.rectTransform.sizeDelta.y * 0.5f)));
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
        /// The Zell branch always shows the icon, while the item branch shows it only when a
        /// material category is set and the icon helper reports success.
        /// </summary>
        public void SetLevelUpData(UISkillLevelUpMaterialData data)
        {
            if (data.isZell == true)
            {
                _nameText.text = _message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_LV_UP_ZELL_NAME);
                // Need and have fill the same template, once with each count.
                _needNumText.text = TextUtil.Replace(_message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_LV_UP_ZELL), data.needNum.ToString());
                _haveNumText.text = TextUtil.Replace(_message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_LV_UP_ZELL), data.haveNum.ToString());
                _iconImage.SetUVPixel(968, 592, 56, 56);
                _iconImage.SetActive(true);
            }
            else
            {
                _nameText.text = data.itemData.name;
                _needNumText.text = TextUtil.Replace(_message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_LV_UP_ITEM), data.needNum.ToString());
                _haveNumText.text = TextUtil.Replace(_message.skillMenuMessage.GetMessage(SkillMenuMsgNo.SKILL_MENU_MSG_LV_UP_ITEM), data.haveNum.ToString());

                if (data.itemData.materialCategory != MaterialCategory.None)
                {
                    // アイコンをセットする必要があった時
                    bool ret = LegacyUIUtil.SetItemIconByMaterialCategory(data.itemData.materialCategory, _iconImage);
                    // The helper's result decides visibility, so a category it cannot map hides
                    // the icon.
                    _iconImage.SetActive(ret);
                }
                else
                {
                    // アイコンをセットする必要なし
                    _iconImage.SetActive(false);
                }
            }

            // 数字が足りないとき赤色にする
            if (data.needNum > data.haveNum)
            {
                // Only a shortfall turns red, e.g. need 3 and have 2; equal counts such as 3 and 3
                // stay white.
                _needNumText.color = new Color32(255, 58, 58, 255);
            }
            else
            {
                // Resetting the colour stops a reused row from staying red after earlier data.
                _needNumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            }
        }
    }
}
