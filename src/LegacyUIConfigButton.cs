/*
 * Builds and drives one row of a config list. CreateObjects lays out a background, an underline, a
 * hidden selection highlight and three text fields (item title, current value, short explanation)
 * inside the row. Duplicate instead binds the same fields, by child order, to a copy of an already
 * built row. One of the two must run before SetSize, SetData or SetSelected, because those use the
 * child objects. SetData copies a UIConfigData's title, explanation and selected flag onto the row
 * and formats the value through SetConfigValue, and GetPushedFlag hit-tests a pointer press
 * against the row.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
    // コンフィグのボタンクラス
    public class LegacyUIConfigButton : LegacyUITableViewItemBase
    {
        /// <summary>
        /// Row size in canvas units; CreateObjects ends by applying Width × Height, and the texts
        /// are placed as offsets inside this size.
        /// </summary>
        public const int Width  = 512;
        public const int Height = 136;

        /// <summary>
        /// Last data passed to SetData, kept so the item shown by this row can be read back; null
        /// until SetData runs.
        /// </summary>
        public UIConfigData itemData = null;

        // 子オブジェクト
        private LegacyUIRawImage _baseImage     = null;
        private LegacyUIRawImage _lineImage     = null;
        private CustomText       _name          = null;
        private CustomText       _configValue   = null;
        private CustomText       _explanation   = null;
        private LegacyUIRawImage _selectedImage = null;


        /// <summary>
        /// Sets nothing itself; Duplicate can later assign the parent, GameObject and
        /// RectTransform.
        /// </summary>
        public LegacyUIConfigButton()
        {
            return;
        }

        public LegacyUIConfigButton(RectTransform parent)
            : base(parent)
        {
            // Anchors the row at its parent's top-left corner; no child objects exist yet, so
            // CreateObjects or Duplicate must follow.
            rectTransform.SetAnchor(RectTransformAnchor.TopLeft);

            return;
        }

        public void CreateObjects( LegacyUICreator uiCreator )
        {
            // Every image in the row slices this one shared texture; each SetUVPixel call below
            // picks a different pixel rectangle of it.
            Object     commonTexture    = UIResource.getResource(UIPreset.GetCommonTexture());
            Color      textColor        = UIPreset.GetNormalTextColor();

            // 基本画像
            _baseImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
            _baseImage.SetParent( rectTransform );
            _baseImage.SetAnchor( RectTransformAnchor.Center );
            _baseImage.SetImage( commonTexture );
            _baseImage.SetUVPixel( 512, 88, 56, 56 );
            _baseImage.SetNinePatchBorder( 24, 24, 24, 24 );
            _baseImage.SetSize( Width, Height + 4 ); // 上下に影画像があるので調整

            // 下線画像
            _lineImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
            _lineImage.SetParent( rectTransform );
            _lineImage.SetAnchor( RectTransformAnchor.Center );
            _lineImage.SetImage( commonTexture );
            _lineImage.SetUVPixel( 536, 496, 24, 8 );
            _lineImage.SetNinePatchBorder( 8, 0, 8, 0 );
            // The underline spans 488 of the 512 units, leaving 12 on each side when centred, and
            // is offset 17 units on y from the row centre.
            _lineImage.SetSize( 488, 8 );
            _lineImage.SetPosition( 0, 17 );

            // 選択済み画像
            _selectedImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator );
            _selectedImage.SetParent( rectTransform );
            _selectedImage.SetAnchor( RectTransformAnchor.Center );
            _selectedImage.SetImage( commonTexture );
            _selectedImage.SetUVPixel( 736, 88, 56, 56 );
            _selectedImage.SetNinePatchBorder( 24, 24, 24, 24 );
            _selectedImage.SetSize( Width, Height + 4 ); // 上下に影画像があるので調整
            // Starts hidden; SetData and SetSelected switch it on to mark the chosen row.
            _selectedImage.SetActive( false );

            // テキスト(説明名)
            _name = uiCreator.CreateClipRectText();
            _name.GetComponent<Text>().rectTransform.SetAnchor( RectTransformAnchor.Middle );
            _name.alignment = TextAnchor.MiddleLeft;
            _name.transform.SetParent( rectTransform, false );
            _name.GetComponent<Text>().color = textColor;
            _name.SetFontSize( 22 );

            var nameTextSize = new Vector2( 264, 22 );
            _name.GetComponent<Text>().rectTransform.sizeDelta = nameTextSize;
            // Adding half of the 264 × 22 size converts a left edge 54 units in and a top edge 25
            // units down into a centre position, assuming a centred pivot: (54 + 132, -(25 + 11))
            // = (186, -36).
            _name.GetComponent<Text>().rectTransform.anchoredPosition
                = new Vector2( 54 + ( nameTextSize.x * 0.5f ),
                               -( 25 + ( nameTextSize.y * 0.5f ) ) );

            // テキスト(設定)
            _configValue = uiCreator.CreateClipRectText();
            _configValue.GetComponent<Text>().rectTransform.SetAnchor( RectTransformAnchor.TopRight );
            _configValue.alignment = TextAnchor.MiddleRight;
            _configValue.transform.SetParent( rectTransform, false );
            _configValue.GetComponent<Text>().color = textColor;
            _configValue.SetFontSize( 22 );

            var valueTextSize = new Vector2( 264, 22 );
            _configValue.GetComponent<Text>().rectTransform.sizeDelta = valueTextSize;
            // Mirror of the title placement against the top-right anchor, with right alignment, so
            // the value's right edge sits 54 units in: (-(54 + 132), -36) = (-186, -36).
            _configValue.GetComponent<Text>().rectTransform.anchoredPosition
                = new Vector2( -( 54 + ( valueTextSize.x * 0.5f ) ),
                               -( 25 + ( valueTextSize.y * 0.5f ) ) );

            // テキスト(説明文)
            _explanation = uiCreator.CreateClipRectText();
            _explanation.GetComponent<Text>().rectTransform.SetAnchor( RectTransformAnchor.Middle );
            _explanation.alignment = TextAnchor.UpperLeft;
            _explanation.transform.SetParent( rectTransform, false );
            _explanation.GetComponent<Text>().color = textColor;
            _explanation.SetFontSize( 22 );
            // Wrapping lets a long explanation break across lines inside the fixed 490 × 66 box
            // instead of running off to the right.
            _explanation.horizontalOverflow = HorizontalWrapMode.Wrap;
            var explanationSize = new Vector2 ( 490, 66 ); // 内容に応じてテキストサイズも可変しないと、スクロールホイール処理前のサイズが固定になる
            _explanation.GetComponent<Text>().rectTransform.sizeDelta = explanationSize;
            // Left edge 19 units in and top edge 55 units down, converted to a centre position:
            // (19 + 245, -(55 + 33)) = (264, -88).
            _explanation.GetComponent<Text>().rectTransform.anchoredPosition
                = new Vector2( 19 + ( explanationSize.x * 0.5f ),
                               -( 55 + ( explanationSize.y * 0.5f ) ) );

            // Runs last because the SetSize override also resizes _baseImage, which must already
            // exist here.
            SetSize( Width, Height );

            return;
        }

        /// <summary>
        /// Wraps a copy of an existing row's GameObject instead of creating new children, then
        /// attaches it to parent while keeping its local layout.
        /// </summary>
        public void Duplicate( RectTransform parent, GameObject res )
        {
            _parent = parent;
            gameObject = res;
            rectTransform = res.GetComponent<RectTransform>();
            rectTransform.SetParent( parent, false );

            // 子コンポーネント
            int i = 0;
            var child = res.transform;
            _baseImage = new LegacyUIRawImage( child.GetChild( i++ ).GetComponent<RawImage>() );
            _lineImage = new LegacyUIRawImage( child.GetChild( i++ ).GetComponent<RawImage>() );
            _selectedImage = new LegacyUIRawImage( child.GetChild( i++ ).GetComponent<RawImage>() );
            _name = child.GetChild( i++ ).GetComponent<CustomText>();
            _configValue = child.GetChild( i++ ).GetComponent<CustomText>();
            _explanation = child.GetChild( i++ ).GetComponent<CustomText>();

            return;
        }

        public RectTransform GetTransform()
        {
            return rectTransform;
        }

        public override void SetSize( float _width, float _height )
        {
            // Keeps the background image at the row's size; _baseImage is null until CreateObjects
            // or Duplicate runs, so calling this earlier fails.
            base.SetSize( _width, _height );
            _baseImage.SetSize( _width, _height );

            return;
        }

        public void SetData( UIConfigData data )
        {
            itemData = data;
            _name.text = data.title;
            _explanation.text = data.explanation;
            // The highlight follows the data's selected flag, so a row refilled from data shows
            // the selection state stored in UIConfigData.
            _selectedImage.SetActive( data.selected );

            SetConfigValue( data );

            return;
        }

        public void SetConfigValue( UIConfigData data )
        {
            // Button items show the label at index currentValue, so a value of 2 shows
            // valueTextArray[2], and an index outside the array throws; slider items show the raw
            // number.
            if( data.configType == UIConfigData.ConfigType.Button )
            {
                _configValue.text = data.valueTextArray[ data.currentValue ];
            }
            else
            {
                _configValue.text = data.currentValue.ToString();
            }

            return;
        }

        // 自身を選択されているか判定する
        public bool GetPushedFlag( PointerEventData e )
        {
            // True when the press position lies inside this row's rectangle, as seen through the
            // camera that received the press.
            if( rectTransform.RectangleContainsScreenPoint( e.position, e.pressEventCamera ) )
            {
                return true;
            }

            return false;
        }

        public void SetSelected( bool b )
        {
            // Toggles only the highlight; itemData.selected is left unchanged, so a later SetData
            // restores whatever that flag holds.
            _selectedImage.SetActive( b );
        }
    }
}
