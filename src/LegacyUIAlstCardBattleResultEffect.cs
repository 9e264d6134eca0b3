/*
 * Plays the win or lose banner after a card battle: a localized result image, an effect prefab,
 * and an invisible button over most of the screen. Update runs a fixed sequence: grow in over 0.5
 * s, pulse until the button is pressed or about five seconds pass, then shrink away over 1 s.
 * After that GetIsAnimation turns false and the caller can call Destroy. Constructing with Wait or
 * Out creates nothing and never animates.
 */
namespace Briletro
{
    /// <summary>
    /// アルストカードのバトル後リザルトエフェクト
    /// </summary>
    public class LegacyUIAlstCardBattleResultEffect
    {
        /// <summary>
        /// Win and Lose choose the effect prefab by their value (0 and 1) and choose the image row.
        /// Wait and Out are phases that Win and Lose move into.
        /// </summary>
        public enum Type
        {
            Win,
            Lose,
            Wait,
            Out,
        }

        private UICanvas _uiCanvas;

        private LegacyUIRawImage _resultImage;

        private LegacyUIRawImageButton _button;

        private UIWrapEffect _effect;

        private bool _isAnimation;

        private Type _animationType;
        private float _animationTimeCount;
        private float _animationAllTime;

        public LegacyUIAlstCardBattleResultEffect( UICanvas uiCanvas,
            LegacyUICreator uiCreator,
            AlstCardResourceManager resource,
            Type type
            )
        {
            // The early return leaves every field at its default: _isAnimation is false, Update
            // returns at once and Destroy skips every member. LocateObject needs _button, so call
            // it only for Win or Lose.
            if( type == Type.Wait || type == Type.Out)
            {
                return;
            }

            _uiCanvas = uiCanvas;

            _animationType = type;

            _isAnimation = true;

            _animationTimeCount = 0f;
            _animationAllTime = 0.5f;

            // With its image and text hidden, the button acts as a tap target over the middle 80%
            // of the canvas; WaitAnimation checks it to end the pulse.
            _button = new LegacyUIRawImageButton( uiCreator );
            _button.SetParent( _uiCanvas.canvasTransform );
            _button.SetAnchor( RectTransformAnchor.Center );
            _button.SetPosition( 0 , 0 );
            _button.baseImage.SetActive(false);
            _button.GetTextTransform().gameObject.SetActive(false);
            _button.SetSizeAndColliderSize( _uiCanvas.getWidth() * 0.8f , _uiCanvas.getHeight() * 0.8f);

            // The effect lives on the dialog canvas, offset 150 in y from the canvas centre, and
            // starts at scale 0.01.
            _effect = new UIWrapEffect( UICanvasManager.getInstance().getCanvas( (int)LegacyUICenter.uiCanvasIndex.dialog ) );
            _effect.setPrefab( resource.GetAlstCardEffectResourceByIndex((int)_animationType) );
            UIGlobal.uiManager.instantiateAndAdd( _effect );
            _effect.setPosition( _uiCanvas.getWidth()/2 , _uiCanvas.getHeight()/2 + 150 );
            _effect.setScale( 0.01f , 0.01f , true );

            _resultImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.Normal , uiCreator );
            _resultImage.SetParent( _uiCanvas.canvasTransform );
            _resultImage.SetAnchor( RectTransformAnchor.Center );
            _resultImage.SetImage( resource.GetAlstCardLocalizeResource() );
            // The two types read different 112-pixel-high rows of the localize texture; the image
            // is shown at 1024x112.
            switch(_animationType)
            {
                case Type.Win:
                _resultImage.SetUVPixel( 0 , 64 , 1024 , 112 );
                break;	
                case Type.Lose:
                _resultImage.SetUVPixel( 0 , 176 , 1024 , 112 );
                break;	
            }
            _resultImage.SetSize( 1024 , 112 );
            _resultImage.SetPosition( 0 , -150 );
        }

        /// <summary>
        /// Call after the canvas size changes to keep the tap area at 80% of the canvas.
        /// </summary>
        public void LocateObject()
        {
            _button.SetSizeAndColliderSize( _uiCanvas.getWidth() * 0.8f , _uiCanvas.getHeight() * 0.8f);
        }

        /// <summary>
        /// Each member is set to null after release, so a repeat call does nothing.
        /// </summary>
        public void Destroy()
        {
            if( _button != null )
            {
                _button.Destroy();
                _button = null;
            }

            if( _effect != null )
            {
                _effect.setDestroyImmediately();
                _effect = null;
            }

            if( _resultImage != null)
            {
                _resultImage.Destroy();
                _resultImage = null;
            }
        }

        public void Update()
        {
            if( !_isAnimation ) return;

            switch( _animationType )
            {
                case Type.Win:
                WinAnimation();
                break;	
                case Type.Lose:
                LoseAnimation();
                break;	
                case Type.Wait:
                WaitAnimation();
                break;	
                case Type.Out:
                OutAnimation();
                break;	
            }
        }

        /// <summary>
        /// アニメーション再生中かどうか
        /// </summary>
        public bool GetIsAnimation()
        {
            return _isAnimation;
        }

        /// <summary>
        /// Scale rises from 0.01 to 1 along QuadEaseIn over 0.5 s, with the effect at half the
        /// image's scale. Once time exceeds 0.5 s, Wait begins with the timer reset.
        /// </summary>
        private void WinAnimation()
        {
            _animationTimeCount += UnityEngine.Time.deltaTime;
            float blend = UnityEngine.Mathf.Clamp01( _animationTimeCount / _animationAllTime );
            float scale = MathHelper.Lerp( 0.01f , 1f , EaseHelper.QuadEaseIn( blend ) );
            _resultImage.SetScale( scale );
            _effect.setScale( scale * 0.5f , scale * 0.5f , true );

            if( _animationAllTime < _animationTimeCount )
            {
                _animationType = Type.Wait;
                _animationTimeCount = 0f;
            }
        }

        /// <summary>
        /// Same steps as WinAnimation; only the image row and the prefab differ.
        /// </summary>
        private void LoseAnimation()
        {
            _animationTimeCount += UnityEngine.Time.deltaTime;
            float blend = UnityEngine.Mathf.Clamp01( _animationTimeCount / _animationAllTime );
            float scale = MathHelper.Lerp( 0.01f , 1f , EaseHelper.QuadEaseIn( blend ) );
            _resultImage.SetScale( scale );
            _effect.setScale( scale * 0.5f , scale * 0.5f , true );

            if( _animationAllTime < _animationTimeCount )
            {
                _animationType = Type.Wait;
                _animationTimeCount = 0f;
            }
        }

        /// <summary>
        /// The timer runs at double speed and PingPong folds it into 0..1, so blend goes 0→1→0 once
        /// per real second. Horizontal and vertical scale move in opposite directions between 1.05
        /// and 0.95.
        /// </summary>
        private void WaitAnimation()
        {
            _animationTimeCount += UnityEngine.Time.deltaTime * 2;
            float blend = UnityEngine.Mathf.PingPong( _animationTimeCount , 1.0f );
            float scale = OutQuad( blend , 1f , 0.95f , 1.05f );
            float reverseScale = OutQuad( 1.0f - blend , 1f , 0.95f , 1.05f );
            _resultImage.SetScale( scale , reverseScale );
            _effect.setScale( scale * 0.5f , reverseScale * 0.5f , true );

            // Ends on a press, or when the doubled timer passes 10, which is about five real
            // seconds. The button is hidden so it can't be pressed again.
            if( _button.GetPushedFlag() || 10 < _animationTimeCount )
            {
                _button.SetActive(false);
                _animationType = Type.Out;
                _animationTimeCount = 0f;
                _animationAllTime = 1.0f;
            }
        }

        /// <summary>
        /// With the arguments used here, max becomes 0.95 - 1.05 = -0.1, giving 0.1*t*(t-2) + 1.05.
        /// So t=0 gives 1.05, t=0.5 gives 0.975 and t=1 gives 0.95, changing fastest near t=0.
        /// </summary>
        private float OutQuad( float t , float total , float max , float min )
        {
            max -= min;
            t /= total;

            return -max * t * (t-2) + min;
        }

        /// <summary>
        /// Shrinks from 1 to 0.01 along BackEaseIn over 1 s, then clears _isAnimation once time
        /// exceeds that.
        /// </summary>
        private void OutAnimation()
        {
            _animationTimeCount += UnityEngine.Time.deltaTime;

            float blend = UnityEngine.Mathf.Clamp01( _animationTimeCount / _animationAllTime );

            float scale = MathHelper.Lerp( 1.0f , 0.01f , EaseHelper.BackEaseIn( blend ) );
            _resultImage.SetScale( scale );
            _effect.setScale( scale * 0.5f , scale * 0.5f , true );

            if( _animationAllTime < _animationTimeCount )
            {
                _isAnimation = false;
            }
        }
    }
}
