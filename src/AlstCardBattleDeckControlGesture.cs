/*
 * Builds an invisible tap area covering the whole default canvas and passes each tap to the
 * handler in tapCallBack. LegacyUIAlstCardBattleDeck creates one for the player's own hand and
 * does the card hit-testing itself.
 */
using UnityEngine;

namespace Briletro
{
    public class AlstCardBattleDeckControlGesture
    {
        /// <summary>
        /// When this is null, OnTap still receives taps but does nothing with them.
        /// </summary>
        public LegacyUIGestureRecognizer.TapCallback tapCallBack;

        private LegacyUIView _gestureArea;

        private UICanvas _uiCanvas;

        private LegacyUIGestureRecognizer gesture = new LegacyUIGestureRecognizer();

        public AlstCardBattleDeckControlGesture( LegacyUICreator uiCreator )
        {
            _uiCanvas = UICanvasManager.getInstance().getCanvas( (int)LegacyUICenter.uiCanvasIndex.defaut );

            _gestureArea = uiCreator.CreateGestureView( _uiCanvas.canvasTransform , gesture );
            gesture.tap = OnTap;
            gesture.SetHoldEnabled( false );

            Resize();
        }

        public void Destroy()
        {
            if( _gestureArea != null )
            {
                Object.DestroyImmediate( _gestureArea.gameObject );
                _gestureArea = null;
            }
        }

        /// <summary>
        /// Sizes the collider to the canvas width and height so that a tap anywhere on the canvas
        /// reaches the recognizer. Call it again after the canvas size changes, and only before
        /// Destroy, because it needs _gestureArea.
        /// </summary>
        public void Resize()
        {
            _gestureArea.SetBoxColliderSize( new Vector2( _uiCanvas.getWidth() , _uiCanvas.getHeight() ) );
        }

        public void SetEnableGesture(bool b)
        {
            gesture.GetView().SetUserInteractionEnabled( b );
            gesture.SetEnabled(b);
        }

        private void OnTap( LegacyUIGestureRecognizer sender , LegacyUITapEvent e )
        {
            if( tapCallBack != null )
            {
                tapCallBack( sender , e );
            }
        }
    }
}
