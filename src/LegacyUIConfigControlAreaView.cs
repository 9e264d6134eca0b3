/*
 * Draws two translucent, labelled rectangles on the menu canvas that show how the screen is split
 * between player-movement control and camera control. The camera region takes _cameraArea percent
 * of the screen along the split axis, and the player region takes the rest. LocateObjects turns
 * those percentages and each region's LocateType into sizes and centre positions through SetArea.
 * SetCameraArea, SetLocateType and SetInvert only store state, so CalledChangedScreenSize must be
 * called afterwards for the rectangles to move. SetShowType hides either region, and Destroy
 * removes the whole hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUIConfigControlAreaView
    {
        public enum AreaIndex
        {
            ControlPlayer = 0,
            ControlCamera = 1,

            Max,
        }

        public enum LocateType
        {
            LEFT_HALF,
            RIGHT_HALF,
            TOP_HALF,
            BOTOTM_HALF,
            ALL,
            NONE,
        }

        public enum ShowType
        {
            All,
            Player,
            Camera,
        }

        private const int IndexPlayerControl = 0;
        private const int IndexCameraControl = 1;
        private const int IndexMax = 2;

        /// <summary>
        /// Percentage scale for region sizes: a camera area of 30 leaves 70 for the player region.
        /// </summary>
        private const int AreaSizeMax = 100;

        private UICanvas         _uiCanvas      = null;
        private GameObject       _gameObject    = null;
        private RectTransform    _rectTransform = null;
        /// <summary>
        /// In all three arrays, index 0 is the player region and index 1 is the camera region;
        /// LocateObjects and the private SetLocateType use the literal indices 0 and 1 for the same
        /// slots.
        /// </summary>
        private LegacyUIRawImage[]   _areaImages    = new LegacyUIRawImage[IndexMax];
        private CustomText[]         _texts         = new CustomText[IndexMax];
        private LocateType[]     _locateType    = new LocateType[IndexMax];
        /// <summary>
        /// Camera region share in percent; it starts at 0, so the player region covers the whole
        /// split axis until SetCameraArea is followed by a relayout.
        /// </summary>
        private int              _cameraArea    = 0;
        private bool             _isInvert      = false;

        private Message _message = null;

        public LegacyUIConfigControlAreaView( Message message, LegacyUICreator uiCreator )
        {
            _uiCanvas = UICanvasManager.getInstance().getCanvas( UIDefine.UICanvasType.Menu );
            _message = message;

            // A new GameObject on the menu canvas owns every image and label created below, so
            // destroying it removes all of them.
            _gameObject = new GameObject( "ControlArea" );
            _gameObject.transform.SetParent( _uiCanvas.canvasTransform, false );
            _rectTransform = _gameObject.AddComponent<RectTransform>();

            for( int i = 0; i < IndexMax; i++ )
            {
                _areaImages[i] = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatch, uiCreator );
                _areaImages[i].SetParent( _rectTransform );

                CustomText text = uiCreator.CreateText();
                _texts[i] = text;
                text.GetComponent<Text>().rectTransform.SetAnchor( RectTransformAnchor.Center );
                text.alignment = TextAnchor.MiddleCenter;
                text.transform.SetParent( _rectTransform, false );
                text.GetComponent<Text>().color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
                text.SetFontSize( 22 );
            }

            // The player region is tinted translucent red and placed on the left half by default;
            // the message number selects its label text.
            _areaImages[IndexPlayerControl].SetColor( new Color32( 255, 0, 0, 80 ) );
            _texts[IndexPlayerControl].text = _message.GetMessage( 193 );
            _locateType[IndexPlayerControl] = LocateType.LEFT_HALF;

            // The camera region is tinted translucent blue and placed on the right half, so the
            // default split is side by side.
            _areaImages[IndexCameraControl].SetColor( new Color32( 0, 0, 255, 80 ) );
            _texts[IndexCameraControl].text = _message.GetMessage( 194 );
            _locateType[IndexCameraControl] = LocateType.RIGHT_HALF;

            // With _cameraArea still 0, this first layout gives the player region the full width
            // and the camera region zero width.
            LocateObjects();

            return;
        }

        public void Destroy()
        {
            // Immediate destruction removes the root together with its child images and labels;
            // the view must not be used afterwards.
            GameObject.DestroyImmediate( _gameObject );

            return;
        }

        /// <summary>
        /// Recomputes both regions from the current screen and canvas size; this is also the only
        /// public way to apply changes stored by SetCameraArea, SetLocateType or SetInvert.
        /// </summary>
        public void CalledChangedScreenSize()
        {
            LocateObjects();
        }

        private void LocateObjects()
        {
            SetArea( 0, AreaSizeMax - _cameraArea );
            SetArea( 1, _cameraArea );
        }

        public void SetShowType( ShowType showType )
        {
            // All shows both regions, while Player or Camera shows only that one; each image and
            // its label are toggled together.
            bool active = ( showType == ShowType.All || showType == ShowType.Player );
            _areaImages[IndexPlayerControl].SetActive( active );
            _texts[IndexPlayerControl].gameObject.SetActive( active );

            active = ( showType == ShowType.All  || showType == ShowType.Camera );
            _areaImages[IndexCameraControl].SetActive( active );
            _texts[IndexCameraControl].gameObject.SetActive( active );

            return;
        }

        // 0~100までのエリアを縦横どちらか、座標が左上か右下かを指定し設定する
        private void SetArea( int index, int areaSize )
        {
            // The defaults describe a full-screen region centred at (0, 0) with its label at the
            // centre; the switch narrows the width for the left and right cases or the height for
            // the top and bottom cases.
            float x = 0.0f;
            float y = 0.0f;
            float textX = 0.0f;
            float textY = 0.0f;
            int width  = UIGlobal.uiScreen.getWidth();
            int height = UIGlobal.uiScreen.getHeight();
            // The canvas edge coordinates offset the label positions only; the right and top edges
            // are negated before use.
            float cameraSeceneX = _uiCanvas.getCoords().getLeftX();
            float cameraSeceneY = _uiCanvas.getCoords().getRightX() * -1;
            float cameraSeceneU = _uiCanvas.getCoords().getTopY() * -1;
            float cameraSeceneD = _uiCanvas.getCoords().getBottomY();

            switch( _locateType[ index ] )
            {
                case LocateType.LEFT_HALF:
                    // Integer arithmetic: on a 1280-wide screen with areaSize 70, width = 1280 *
                    // 70 / 100 = 896 and x = -640 + 448 = -192, so the region's left edge meets
                    // the screen's left edge.
                    width = UIGlobal.uiScreen.getWidth() * areaSize / AreaSizeMax;
                    x = - UIGlobal.uiScreen.getWidth() / 2 + width / 2;
                    textX = cameraSeceneX - UIGlobal.uiScreen.getWidth() / 2 + width / 2;
                    // The label sits 60 units below the screen's top, shifted by the canvas top
                    // edge; the region keeps the full screen height.
                    textY = cameraSeceneU + UIGlobal.uiScreen.getHeight() / 2 - 60.0f;
                    break;
                case LocateType.RIGHT_HALF:
                    width = UIGlobal.uiScreen.getWidth() * areaSize / AreaSizeMax;
                    // Mirror of the left case: with areaSize 30 on a 1280-wide screen, width = 384
                    // and x = 640 - 192 = 448, so the region touches the right edge.
                    x = UIGlobal.uiScreen.getWidth() / 2 - width / 2;
                    textX = cameraSeceneY + UIGlobal.uiScreen.getWidth() / 2 - width / 2;
                    textY = cameraSeceneU + UIGlobal.uiScreen.getHeight() / 2 - 60.0f;
                    break;
                case LocateType.TOP_HALF:
                    // The same percentage applies to the screen height here; width stays the full
                    // screen, x and the label's x stay 0, and the label sits 80 units below the
                    // top.
                    height = UIGlobal.uiScreen.getHeight() * areaSize / AreaSizeMax;
                    y = UIGlobal.uiScreen.getHeight() / 2 - height / 2;
                    textY = cameraSeceneU + UIGlobal.uiScreen.getHeight() / 2 - 80.0f;
                    break;
                case LocateType.BOTOTM_HALF:
                    height = UIGlobal.uiScreen.getHeight() * areaSize / AreaSizeMax;
                    y = - UIGlobal.uiScreen.getHeight() / 2 + height / 2;
                    // The label sits 80 units above the bottom, shifted by the canvas bottom edge.
                    textY = cameraSeceneD - UIGlobal.uiScreen.getHeight() / 2 + 80.0f;
                    break;
                case LocateType.ALL:
                    break;
                case LocateType.NONE:
                    // A NONE region collapses to zero size at the centre.
                    width = 0;
                    height = 0;
                    break;
            }

            // 反転設定
            if( _isInvert )
            {
                // Inversion mirrors each region's centre through the screen centre, which swaps
                // the sides the two regions occupy; only the label coordinate along the split axis
                // is flipped.
                x *= -1;
                y *= -1;
                if( _locateType[ index ] == LocateType.TOP_HALF || _locateType[ index ] == LocateType.BOTOTM_HALF )
                {
                    textY *= -1;
                }
                else
                {
                    textX *= -1;
                }
            }

            // Region images are centred at (x, y); the label gets its own anchored position,
            // computed above.
            _areaImages[index].SetSize( width, height );
            _areaImages[index].SetPosition( x, y );
            _texts[index].GetComponent<Text>().rectTransform.anchoredPosition = new Vector2( textX, textY );

            return;
        }

        /// <summary>
        /// True splits the screen vertically, with the player region at the bottom and the camera
        /// region on top; false restores the left/right split. Either takes effect on the next
        /// relayout.
        /// </summary>
        public void SetLocateType( bool isTopAndBottom )
        {
            if( isTopAndBottom )
            {
                SetLocateType( LocateType.BOTOTM_HALF, LocateType.TOP_HALF );
            }
            else
            {
                SetLocateType( LocateType.LEFT_HALF, LocateType.RIGHT_HALF );
            }

            return;
        }

        public void SetCameraArea( int size )
        {
            // Stored without a range check or relayout; LocateObjects later gives the player
            // region 100 minus this value.
            _cameraArea = size;
            return;
        }

        private void SetLocateType( LocateType locateTypeCharacterArea, LocateType locateTypeCamereArea )
        {
            _locateType[0] = locateTypeCharacterArea;
            _locateType[1] = locateTypeCamereArea;
        }

        public void SetInvert( bool b )
        {
            // Stored only; the mirrored placement appears after the next relayout.
            _isInvert = b;
        }

        public void SetActive( bool b )
        {
            _gameObject.SetActive( b );
        }

        public bool IsActive()
        {
            return _gameObject.activeSelf;
        }

        /// <summary>
        /// Returns the player region image's RectTransform, whose size and position follow the last
        /// layout.
        /// </summary>
        public RectTransform GetPlayerControlTransform()
        {
            return _areaImages[IndexPlayerControl].GetRectTransform();
        }

        public RectTransform GetCameraControlTransform()
        {
            return _areaImages[IndexCameraControl].GetRectTransform();
        }
    }
}
