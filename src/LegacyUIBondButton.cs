/*
 * Builds and drives one row of the bond list. The constructor assembles these pieces under the
 * item's RectTransform, laid out for a 448 by 136 cell: a background panel, a divider line, a
 * level number, a selection frame, an active-bond marker, three text labels and a use button. The
 * owning list fills the row through SetBondData, which picks which widgets show for the list type
 * and chooses the use button's look through SetButtonType. SetEnabled controls both the use
 * button's visibility and the hit tests, so GetPushedButtonFlag and GetPushedButtonType report
 * false or None while the row is disabled. The tag set from the bond id is what the list matches
 * when it highlights a selected row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
    /// <summary>
    /// 絆情報ボタン.
    /// </summary>
    public class LegacyUIBondButton : LegacyUITableViewItemBase
    {
        /// <summary>
        /// Chooses the use button's texture region, outline colour and label in SetButtonType; None
        /// falls to that method's default branch, which disables the row's use button.
        /// </summary>
        public enum ButtonType : int
        {
            /// <summary>
            /// 絆変更
            /// </summary>
            ActiveBond,
            /// <summary>
            /// 絆解除
            /// </summary>
            DeactiveBond,
            /// <summary>
            /// 主事任命
            /// </summary>
            Change,
            /// <summary>
            /// 議員立候補
            /// </summary>
            Apply,
            None
        }

        /// <summary>
        /// Result of GetPushedButtonType: Use for the use button, Base for the rest of the row,
        /// None for a miss or for any tap on a disabled row.
        /// </summary>
        public enum PushedButtonType : int
        {
            None,
            Base,
            Use,
        }

        /* フィールド */

        public const int Width = 448;
        /// <summary>
        /// Cell size of one row; LegacyUIBondList gives its table view the same 136 row height and
        /// a 448 wide area.
        /// </summary>
        public const int Height = 136;

        /// <summary>
        /// Message tables for the level label and every use-button label; set once in the
        /// constructor and read again by SetButtonType.
        /// </summary>
        private FieldMessageResource _message = null;

        /// <summary>
        /// Last type passed to SetButtonType and returned by GetButtonType; stays ActiveBond until
        /// a type is set.
        /// </summary>
        private ButtonType _buttonType = ButtonType.ActiveBond;

        /// <summary>
        /// Data last shown by SetBondData; the list passes it to its callbacks when this row is
        /// tapped.
        /// </summary>
        public UIBondListData bondData;

        private LegacyUIRawImage _baseImage = null;
        private LegacyUIRawImage _lineImage = null;
        private CustomText _nameText = null;
        private CustomText _lvText = null;
        private CustomText _commentText = null;
        private NumberRawImage _bondLevelImage = null;
        private CustomText _useButtonText = null;
        private LegacyUIRawImage _useButton = null;
        private LegacyUIRawImage _activeBondImage = null;
        private LegacyUIRawImage _selectedImage = null;

        /// <summary>操作可能かどうか</summary>
        private bool _enabled;

		/// <summary>
		/// The message resource is stored before CreateObjects because CreateObjects reads it for
		/// the level label text.
		/// </summary>
		public LegacyUIBondButton( RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator ) : base( parent )
        {
            _message = message;

            rectTransform.SetAnchor( RectTransformAnchor.LeftUp );
            CreateObjects( uiCreator );
        }

        /// <summary>
        /// オブジェクト生成
        /// </summary>
        /// <param name="uiCreator"></param>
        private void CreateObjects(LegacyUICreator uiCreator)
        {
            // Each texture is fetched once and shared by several widgets below; the number texture
            // is cast to Texture2D for the level digits.
            UnityEngine.Object commonTexture = UIResource.getResource(UIPreset.GetCommonTexture());
            UnityEngine.Object localizeTexture = UIResource.getResource(UIPreset.GetLocalizeTexture());
            UnityEngine.Object numTitleIllustTexture = UIResource.getResource(UIResource.NUM.TITLE_ILLUST);
           
            Color normalTextColor = UIPreset.GetNormalTextColor();
            
            // Background panel, first built at 448 by 140; the SetSize call at the end of
            // CreateObjects resizes it to 448 by 136 through the override below.
            _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _baseImage.SetAnchor(RectTransformAnchor.Center);
            _baseImage.SetParent(rectTransform);
            _baseImage.SetImage(commonTexture);
            _baseImage.SetUVPixel(512, 88, 56, 56);
            _baseImage.SetNinePatchBorder(24, 24, 24, 24);
            _baseImage.SetSize(440 + 8, 136 + 4);
            
            // Divider line, centred 17 units above the middle of the row.
            _lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _lineImage.SetParent(rectTransform);
            _lineImage.SetAnchor(RectTransformAnchor.Center);
            _lineImage.SetImage(commonTexture);
            _lineImage.SetUVPixel(536, 496, 24, 8);
            _lineImage.SetNinePatchBorder(8, 0, 8, 0);
            _lineImage.SetSize(416 + 8, 8);
            _lineImage.SetPosition(0, 17);

            // Use button anchored to the bottom-right corner; its texture region and border are
            // left for SetButtonType to set.
            _useButton = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _useButton.SetParent(rectTransform);
            _useButton.SetAnchor(RectTransformAnchor.RightDown);
            _useButton.SetImage(commonTexture);
            _useButton.SetSize(104, 48);
            _useButton.SetPosition(-76, 56);

            // Three-digit level number drawn from 24 by 32 glyphs at texture row 432, in a 48 by
            // 32 box right of the row's middle; SetBondData writes the value and toggles it with
            // the list type.
            _bondLevelImage = uiCreator.CreateNumberClipRectRawImage();
            _bondLevelImage.rectTransform.SetParent(rectTransform, false);
            _bondLevelImage.rectTransform.SetAnchor(RectTransformAnchor.RightMiddle);
            _bondLevelImage.texture = numTitleIllustTexture as Texture2D;
            UIResource.setGraphicAlphaSplitMaterial(_bondLevelImage.texture, true, _bondLevelImage);
            _bondLevelImage.SetBaseUV(new Vector2(0, 432));
            _bondLevelImage.SetBaseSize(new Vector2(24, 32));
            _bondLevelImage.SetDigit(3);
            _bondLevelImage.SetAnchor(NumberRawImageAnchor.Center);
            _bondLevelImage.rectTransform.sizeDelta = new Vector2(48, 32);
            _bondLevelImage.rectTransform.anchoredPosition = new Vector2(-36, -34);

            // Selection frame with the same size and border as the background but another texture
            // region, hidden until SetActiveSelectedImage(true).
            _selectedImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _selectedImage.SetParent(rectTransform);
            _selectedImage.SetAnchor(RectTransformAnchor.Center);
            _selectedImage.SetImage(commonTexture);
            _selectedImage.SetUVPixel(736, 88, 56, 56);
            _selectedImage.SetNinePatchBorder(24, 24, 24, 24);
            _selectedImage.SetSize(440 + 8, 136 + 4);
            
            _selectedImage.SetActive(false);

            // Active-bond marker, 56 by 56, with its centre 28 units in from the top-left so its
            // corner meets the row's corner.
            _activeBondImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            _activeBondImage.SetParent(rectTransform);
            _activeBondImage.SetAnchor(RectTransformAnchor.LeftUp);
            _activeBondImage.SetImage(localizeTexture);
            _activeBondImage.SetUVPixel(808, 576, 56, 56);
            _activeBondImage.SetSize(56, 56);
            _activeBondImage.SetPosition(28, -28);

            _nameText = uiCreator.CreateClipRectText();
            _nameText.rectTransform.SetAnchor(RectTransformAnchor.LeftUp);
            _nameText.alignment = TextAnchor.MiddleCenter;
            _nameText.transform.SetParent(rectTransform, false);
            _nameText.color = normalTextColor;
            _nameText.SetFontSize(22);
            Vector2 nameTextSize = new Vector2(132, 22);
            _nameText.rectTransform.sizeDelta = nameTextSize;
            // Positions are centres, so adding half the size puts the box's left edge 42 and its
            // top edge 22 from the corner: 42 + 132 * 0.5 = 108 across and -(22 + 22 * 0.5) = -33
            // down.
            _nameText.rectTransform.anchoredPosition = new Vector2(42 + nameTextSize.x * 0.5f, -(22 + nameTextSize.y * 0.5f));
            
            _lvText = uiCreator.CreateClipRectText();
            _lvText.transform.SetParent(rectTransform, false);
            _lvText.rectTransform.SetAnchor(RectTransformAnchor.RightMiddle);
            _lvText.alignment = TextAnchor.MiddleLeft;
            _lvText.color = new Color32(49, 49, 49, 255);
            _lvText.SetFontSize(22);
            // The level label text is fixed at build time; only its visibility changes with the
            // list type.
            _lvText.text = _message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_MENU_MSG_BOND_LIST_BUTTON_LV);
            Vector2 lvTextSize = new Vector2(22, 22);
            _lvText.rectTransform.sizeDelta = lvTextSize;
            // Puts the label's right edge 64 units left of the right middle and its top 25 below
            // it: centre at -(64 + 11) = -75, -(25 + 11) = -36.
            _lvText.rectTransform.anchoredPosition = new Vector2(-(64 + lvTextSize.x * 0.5f), -(25 + lvTextSize.y * 0.5f));
            
            _commentText = uiCreator.CreateClipRectText();
            _commentText.rectTransform.SetAnchor(RectTransformAnchor.LeftDown);
            _commentText.alignment = TextAnchor.MiddleLeft;
            _commentText.transform.SetParent(rectTransform, false);
            _commentText.color = normalTextColor;
            _commentText.SetFontSize(22);
            Vector2 commentTextSize = new Vector2(264, 88);
            _commentText.rectTransform.sizeDelta = commentTextSize;
            // The 264 by 88 box starts 32 units from the left with its bottom on the row's bottom
            // edge: centre at 32 + 132 = 164, 88 * 0.5 = 44.
            _commentText.rectTransform.anchoredPosition = new Vector2(32 + commentTextSize.x * 0.5f, commentTextSize.y * 0.5f);
            // Wrapping with vertical truncation keeps long text inside the 88 unit height;
            // SetComment also shortens the string itself.
            _commentText.horizontalOverflow = HorizontalWrapMode.Wrap;
            _commentText.verticalOverflow = VerticalWrapMode.Truncate;

            _useButtonText = uiCreator.CreateClipRectText();
            _useButtonText.transform.SetParent(rectTransform, false);
            _useButtonText.rectTransform.SetAnchor(RectTransformAnchor.RightDown);
            _useButtonText.alignment = TextAnchor.MiddleCenter;
            _useButtonText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _useButtonText.SetOutlineEnabled(true);
            _useButtonText.SetFontSize(22);
            Vector2 useButtonTextSize = new Vector2(66, 22);
            _useButtonText.rectTransform.sizeDelta = useButtonTextSize;
            // Label centre at -(44 + 33) = -77, 47 + 11 = 58, lining up with the use button placed
            // at -76, 56.
            _useButtonText.rectTransform.anchoredPosition = new Vector2(-(44 + useButtonTextSize.x * 0.5f), (47 + useButtonTextSize.y * 0.5f));

            // Runs last so the SetSize override finds the background image already built.
            SetSize(440 + 8, 136);
		}

        public RectTransform GetTransform()
        {
            return rectTransform;
        }

        /// <summary>
        /// サイズの変更.
        /// </summary>
        /// <param name="_width"></param>
        /// <param name="_height"></param>
        public override void SetSize( float _width, float _height )
        {
            // Only the base item and the background follow the new size; the selection frame keeps
            // the size set in CreateObjects.
            base.SetSize( _width, _height );
            _baseImage.SetSize( _width, _height );
        }

        /// <summary>
        /// 画像の変更.
        /// </summary>
        /// <param name="prefabObj"></param>
        public void SetImage(Texture prefabObj)
        {
            _baseImage.SetImage( prefabObj );
        }

        /// <summary>
        /// Text for the comment area shown in the recruit list; a null comment throws when its
        /// Length is read.
        /// </summary>
        public void SetComment(string _comment)
        {
            if (_commentText != null)
            {
                // The character count before shortening is kept so the result can be compared with
                // it to decide whether to append an ellipsis.
                var originLength = _comment.Length;
                // Shortens the text with CharCode.GetLeftByteString using a limit of 70.
                _comment = CharCode.GetLeftByteString(_comment, 70);

                // 短縮したらマルチバイト文字「…」を入れる
                if (originLength > _comment.Length)
                {
                    _comment += "…";
                }

                _commentText.text = _comment;
            }
        }

        public void SetUVPixel( int _x, int _y, int _width, int _height )
        {
            _baseImage.SetUVPixel( _x, _y, _width, _height );
        }
	
        public void SetNinePatchBorder( float l, float t, float r, float b )
        {
            _baseImage.SetNinePatchBorder( l, t, r, b );
        }
	
        /// <summary>
        /// 操作可能かどうかのセット
        /// </summary>
        /// <param name="b"></param>
        public void SetEnabled(bool b)
        {
            // The hit tests read this stored flag, so disabling hides the use button and also
            // stops Base results for the row body.
            _enabled = b;
            
            if (_enabled)
            {
                _useButton.SetActive(true);
                _useButtonText.gameObject.SetActive(true);
            }
            else
            {
                _useButton.SetActive(false);
                _useButtonText.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// データのセット
        /// </summary>
        /// <param name="data"></param>
        public void SetBondData(UIBondListData data, LegacyUIBondList.ListType type)
        {
            bondData = data;

            // tag carries the bond id so LegacyUIBondList.SetActiveSelectImage can find the row
            // showing a given bond.
            tag = data.bondId;

            switch (type)
            {
                // Full list: shows the name and both level widgets, hides the comment, and sets
                // the use button to release an active bond or activate an inactive one.
                case LegacyUIBondList.ListType.All:

                    {
                        _nameText.text = data.name;

                        _commentText.gameObject.SetActive(false);
                        _lvText.gameObject.SetActive(true);
                        _bondLevelImage.gameObject.SetActive(true);
                        _bondLevelImage.SetValue(data.level);

                        SetActiveBond( data.activeBond );

                        if( data.activeBond )
                        {
                            SetButtonType( ButtonType.DeactiveBond );   
                        }
                        else
                        {
                            SetButtonType( ButtonType.ActiveBond );   
                        }   
                                                
                    }
                    break;

                // Recruit list: hides the level widgets and shows the comment area; neither the
                // use button type nor the comment text is changed here, so both keep earlier
                // values unless the caller sets them, for example through the list's update-item
                // delegate.
                case LegacyUIBondList.ListType.Recruit:

                    {
                        _nameText.text = data.name;

                        _commentText.gameObject.SetActive(true);
                        _lvText.gameObject.SetActive(false);
                        _bondLevelImage.gameObject.SetActive(false);                        

                        SetActiveBond( data.activeBond );
                    }
                    break;
                // Other values such as Max only store the data and the tag.
                default:
                    break;
            }

        }

        /// <summary>
        /// Shows or hides the marker at the top-left corner.
        /// </summary>
        public void SetActiveBond( bool _active )
        {
            _activeBondImage.SetActive( _active );
        }

        /// <summary>
        /// 色のセット.
        /// </summary>
        /// <param name="_color"></param>
        public void SetBaseImageColor( Color _color )
        {
            _baseImage.SetColor(_color);
        }

        public void SetActiveSelectedImage(bool _enable)
        {
            _selectedImage.SetActive(_enable);
        }


        /// <summary>
        /// 操作ボタンが押されたかどうか判定.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool GetPushedButtonFlag( PointerEventData e )
        {
            bool isReturn = false;

            // A disabled row never reports a use-button press.
            if( _enabled )
            {
                // Tests the event's screen position against the use button's rectangle, using the
                // camera that received the press.
                if( RectTransformExtension.RectangleContainsScreenPoint( _useButton.GetRectTransform(), e.position, e.pressEventCamera ) )
                {
                    isReturn = true;
                }
            }

            return isReturn;
        }

        /// <summary>
        /// ボタン押し判定
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public PushedButtonType GetPushedButtonType( PointerEventData e )
        {
            PushedButtonType isReturn = PushedButtonType.None;

            // When the row is disabled, even a tap on its body returns None; GetPushedFlag does
            // not check the flag.
            if( _enabled )
            {
                // The use button lies inside the row, so it is tested first; otherwise every
                // use-button tap would also match the row rectangle and come back as Base.
                if( RectTransformExtension.RectangleContainsScreenPoint( _useButton.GetRectTransform(), e.position, e.pressEventCamera ) )
                {
                    isReturn = LegacyUIBondButton.PushedButtonType.Use;
                }
                else if( RectTransformExtension.RectangleContainsScreenPoint( rectTransform, e.position, e.pressEventCamera ) )
                {
                    isReturn = LegacyUIBondButton.PushedButtonType.Base;
                }
            }

            return isReturn;
        }

        /// <summary>
        /// ボタンが押されたかどうかの判定.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool GetPushedFlag( PointerEventData e )
        {
            bool isReturn = false;

            // Tests only the whole row rectangle and ignores the enabled flag.
            if( RectTransformExtension.RectangleContainsScreenPoint( rectTransform, e.position, e.pressEventCamera ) )
            {
                isReturn = true;
            }

            return isReturn;
        }

        /// <summary>
        /// Sets the use button's look and label; the type is stored at the end, None included.
        /// </summary>
        public void SetButtonType( ButtonType type )
        {
            switch( type )
            {
                // ActiveBond, Change and Apply share this texture region and orange outline and
                // differ only in label; DeactiveBond uses the region 56 pixels to the right and a
                // dark blue outline.
                case ButtonType.ActiveBond:
                    {
                        _useButton.SetUVPixel( 584, 400, 56, 48 );
                        _useButton.SetNinePatchBorder( 24, 0, 24, 0);
                        _useButtonText.SetOutlineColor( new Color32( 180, 68, 1, 255 ) );
                        _useButtonText.text = _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_MENU_MSG_BOND_LIST_BUTTON_ACTIVE_BOND );
                    }
                    break;
                    
                case ButtonType.DeactiveBond:
                    {
                        _useButton.SetUVPixel(640, 400, 56, 48);
                        _useButton.SetNinePatchBorder(24, 0, 24, 0);
                        _useButtonText.SetOutlineColor(new Color32(17, 2, 109, 255));
                        _useButtonText.text = _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_MENU_MSG_BOND_LIST_BUTTON_DEACTIVE_BOND );
                    }
                    break;
                    
                case ButtonType.Change:
                    {
                        _useButton.SetUVPixel( 584, 400, 56, 48 );
                        _useButton.SetNinePatchBorder( 24, 0, 24, 0);
                        _useButtonText.SetOutlineColor( new Color32( 180, 68, 1, 255 ) );
                        _useButtonText.text = _message.noticeBoardRecruitBondMessage.GetMessage( NoticeBoardRecruitBondMsgNo.NOTICE_BOARD_RECRUIT_BOND_MSG_CHANGE_BUTTON_NAME );
                    }
                    break;
                    
                case ButtonType.Apply:
                    {
                        _useButton.SetUVPixel(584, 400, 56, 48);
                        _useButton.SetNinePatchBorder(24, 0, 24, 0);
                        _useButtonText.SetOutlineColor(new Color32(180, 68, 1, 255));
                        _useButtonText.text = _message.noticeBoardRecruitBondMessage.GetMessage( NoticeBoardRecruitBondMsgNo.NOTICE_BOARD_RECRUIT_BOND_MSG_APPLY_BUTTON_NAME );
                    }
                    break;
                    
                // None and any other value hide the use button and disable its hit tests through
                // SetEnabled(false); a later SetEnabled(true), as LegacyUIBondList.UpdateItem
                // does, shows it again with its previous look.
                default:
                    SetEnabled(false);
                    break;
            }

            _buttonType = type;
        }
        
        public ButtonType GetButtonType()
        {
            return _buttonType;
        }

    }
}
