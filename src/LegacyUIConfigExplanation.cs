/*
 * Slides a titled window holding a word-wrapped explanation of one config item in from the side
 * and back out again. Open sets the title and body text from a UIConfigData, and
 * StartOpenAnimation or StartCloseAnimation arm a timed slide. UpdateAnimation, called each frame,
 * then moves the panel between _rootPosition and a point one panel width to the right. It
 * re-enables window input when opening finishes and hides the panel when closing finishes.
 * _rootPosition comes only from SetPosition, so the panel should be positioned before animating.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUIConfigExplanation : LegacyUIObjectBase
    {
        public const int Width  = 552;
        public const int Height = 544;


        private enum AnimationType
        {
            None = 0,
            Open = 1,
            Close = 2,
        }


        private LegacyUIMenuWindow _window;
        private CustomText _explanation;

        // アニメ用
        private AnimationType _animType;
        private Vector2 _animOffset;
        /// <summary>
        /// Resting position recorded by SetPosition; if SetPosition is never called it stays (0,
        /// 0), and both slides run around that point.
        /// </summary>
        private Vector2 _rootPosition;
        private float _currentAnimTime;
        private float _animDuration;

        private FieldMessageResource _message;

        public LegacyUIConfigExplanation( UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator )
            : base( uiCanvas.canvasTransform, "ConfigExplanation" )
        {
            _message = message;

            _window = new LegacyUIMenuWindow( _rectTransform, uiCreator );

            _explanation = uiCreator.CreateText();
            _explanation.GetComponent<Text>().rectTransform.SetAnchor( RectTransformAnchor.Center );
            _explanation.alignment = TextAnchor.UpperLeft;
            _explanation.transform.SetParent(_rectTransform, false);
            _explanation.GetComponent<Text>().color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _explanation.SetFontSize( 22 );
            // Wrapping keeps long text inside the 500-unit-wide box set below.
            _explanation.horizontalOverflow = HorizontalWrapMode.Wrap;

            // 内容に応じてテキストサイズを可変しないと、スクロールホイール処理前のサイズが固定になる
            _explanation.GetComponent<Text>().rectTransform.sizeDelta = new Vector2( 500, 416 );

            // The SetSize override gives the window the same 552 × 544 size as the panel.
            SetSize( Width, Height );
            LocateObjects();
        }

        public void Update()
        {
            return;
        }

        public override void SetSize( float width, float height )
        {
            base.SetSize( width, height );
            _window.SetSize( width, height );
        }

        public override void SetPosition( float x, float y )
        {
            base.SetPosition( x, y );
            // Stored so that both animations start from, and return to, this point.
            _rootPosition = new Vector2( x, y );
            LocateObjects();
        }

        private void LocateObjects()
        {
        }

        public void SetEnabled( bool b )
        {
            _window.SetEnableControl( b );
        }

        public void Open( UIConfigData configData )
        {
            // The title is the same for every item; only the body text depends on configData.
            _window.SetTitle( _message.configMessage.GetMessage( ConfigMsgNo.CONFIG_MENU_MSG_EXPLANATION_TITLE ) );

            SetExplanation( configData );

            LocateObjects();
        }

        public void SetExplanation( UIConfigData configData )
        {
            if( configData.explanationType == UIConfigData.ExplanationType.Fixed )
            {
                // Fixed items show detailExplanation; Change items show the entry for the current
                // value, so currentValue 1 selects detailExplanationArray[1], and an index outside
                // the array throws.
                _explanation.text = configData.detailExplanation;
            }
            else if( configData.explanationType == UIConfigData.ExplanationType.Change )
            {
                _explanation.text = configData.detailExplanationArray[ configData.currentValue ];
            }
        }

        public void StartOpenAnimation()
        {
            _animType = AnimationType.Open;
            _currentAnimTime = 0;
            _animDuration = 0.20f;
            // Starts one panel width to the right (552 units after the constructor's SetSize) and
            // eases back to the root over 0.2 seconds, with input disabled and the panel activated
            // for the slide.
            _animOffset = new Vector2( GetSize().x, 0 );
            _rectTransform.anchoredPosition = _rootPosition + _animOffset;
            SetEnabled( false );
            SetActive( true );
        }

        public void StartCloseAnimation()
        {
            _animType = AnimationType.Close;
            _currentAnimTime = 0;
            _animDuration = 0.15f;
            // Closing starts at the root and moves one panel width to the right over 0.15 seconds;
            // input stays off until the panel is hidden.
            _animOffset = new Vector2( GetSize().x, 0 );
            _rectTransform.anchoredPosition = _rootPosition;
            SetEnabled( false );
        }

        public bool IsAnimation()
        {
            // True from either Start call until UpdateAnimation completes the slide.
            return _animType != AnimationType.None;
        }

        public void UpdateAnimation()
        {
            if( _animType == AnimationType.None ) return;

            _currentAnimTime += Time.deltaTime;
            // t passes 1 on the final frame when elapsed time overshoots the duration, and the
            // snap below discards that overshoot; at 60 frames per second the open slide lasts
            // about 12 frames.
            float t = _currentAnimTime / _animDuration;

            switch( _animType )
            {
                case AnimationType.Open:
                    {
                        _rectTransform.anchoredPosition = MathHelper.Lerp( _rootPosition + _animOffset, _rootPosition, EaseHelper.QuadEaseOut( t ) );
                        break;
                    }
                case AnimationType.Close:
                    {
                        _rectTransform.anchoredPosition = MathHelper.Lerp( _rootPosition, _rootPosition + _animOffset, EaseHelper.QuadEaseOut( t ) );
                        break;
                    }
            }

            // On completion, opening re-enables the window and closing deactivates the panel; in
            // both cases the position is reset to the root and the state returns to None.
            if( _currentAnimTime >= _animDuration )
            {
                if( _animType == AnimationType.Open )
                {
                    SetEnabled( true );
                }
                else
                {
                    SetActive( false );
                }

                _rectTransform.anchoredPosition = _rootPosition;
                _animType = AnimationType.None;
            }
        }
    }
}
