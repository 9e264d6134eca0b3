/*
 * Shows a full-screen menu background that is scaled to cover the screen and fades by alpha. The
 * caller must call UpdateAnimation every frame for the open and close fades to progress. Opening
 * fades from 0 to 1 over 0.2 seconds and closing fades from 1 to 0 over 0.15 seconds, after which
 * the image is hidden. The two constructors differ only in which texture they load; both take the
 * texture region 0,0 to 512,512 and then lay it out.
 */
using UnityEngine;

namespace Briletro
{
    public class LegacyUIFullScreenMenuBG
    {
        private enum AnimStateId
        {
            None = 0,
            Open,
            Close,
        }


        public UICanvas uiCanvas;

        private const float OpenAnimDuration = 0.2f;
        private const float CloseAnimDuration = 0.15f;

        /// <summary>
        /// In None, UpdateAnimation does nothing.
        /// </summary>
        private AnimStateId _animState = AnimStateId.None;
        private float _currentTime;

        private LegacyUIRawImage _backGroundImage;

        public LegacyUIFullScreenMenuBG(UICanvas uiCanvas, LegacyUICreator uiCreator)
        {
            this.uiCanvas = uiCanvas;
            
            _backGroundImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
            _backGroundImage.SetParent(uiCanvas.canvasTransform);
            _backGroundImage.SetImage(UIResource.getResource(UIResource.NUM.MENU_005_BG));
            _backGroundImage.SetUVPixel(0, 0, 512, 512);

            LocateObjects();
        }
        
        /// <summary>
        /// Same setup as the other constructor, but with a texture chosen by the caller.
        /// </summary>
        public LegacyUIFullScreenMenuBG(UICanvas uiCanvas, LegacyUICreator uiCreator, UIResource.NUM texture)
        {
            this.uiCanvas = uiCanvas;
            
            _backGroundImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
            _backGroundImage.SetParent(uiCanvas.canvasTransform);
            _backGroundImage.SetImage(UIResource.getResource(texture));
            _backGroundImage.SetUVPixel(0, 0, 512, 512);

            LocateObjects();
        }

		public void Destroy() {
			_backGroundImage.Destroy ();
		}
        
        /// <summary>
        /// Update this instance.
        /// </summary>
        public void UpdateAnimation()
        {
            switch(_animState)
            {
                case AnimStateId.Open:
                _currentTime += Time.deltaTime;
                // t is clamped so that a frame overshooting the duration still lands exactly on
                // the end alpha. For example, 0.25 seconds into a 0.2-second open gives t = 1.
                var openT = Mathf.Clamp(_currentTime / OpenAnimDuration, 0f, 1f);
                UpdateOpenAnimation(openT);
                if(_currentTime >= OpenAnimDuration)
                {
                    _animState = AnimStateId.None;
                }
                break;

                case AnimStateId.Close:
                _currentTime += Time.deltaTime;
                var closeT = Mathf.Clamp(_currentTime / CloseAnimDuration, 0f, 1f);
                UpdateCloseAnimation(closeT);
                if(_currentTime >= CloseAnimDuration)
                {
                    // The image is hidden only after the close fade; the open fade leaves it
                    // shown.
                    SetActive(false);
                    _animState = AnimStateId.None;
                }
                break;
            }
        }

        /// <summary>
        /// Picks the larger scale factor so the image fills both screen dimensions and overflows
        /// one. For example, if GetSize reports 512 by 512 on a 1280 by 720 screen, the factors are
        /// 2.5 and 1.40625, so the image becomes 1280 by 1280. It is then shifted by -(1280 - 720)
        /// / 2 = -280 on y.
        /// </summary>
        public void LocateObjects()
        {
            var xScale = UIGlobal.uiScreen.getWidth() / _backGroundImage.GetSize().x;
            var yScale = UIGlobal.uiScreen.getHeight() / _backGroundImage.GetSize().y;
            
            float scale;
            
            if(xScale > yScale)
            {
                scale = xScale;
            }
            else
            {
                scale = yScale;
            }
            
            // The cast truncates, so the scaled size can fall up to a pixel short of the screen.
            var width = (int)(_backGroundImage.GetSize().x * scale);
            var height = (int)(_backGroundImage.GetSize().y * scale);
            
            _backGroundImage.SetSize(width, height);
            _backGroundImage.SetPosition(0, -(_backGroundImage.GetSize().y - UIGlobal.uiScreen.getHeight()) / 2);
        }

        
        /// <summary>
        /// Sets the active.
        /// </summary>
        /// <param name="b">If set to <c>true</c> b.</param>
        public void SetActive(bool b)
        {
            _backGroundImage.SetActive(b);
        }
        
        /// <summary>
        /// Starts the open animation.
        /// </summary>
        public void StartOpenAnimation()
        {
            // Alpha is set to 0 before activation so no frame is drawn at the previous alpha.
            _animState = AnimStateId.Open;
            _currentTime = 0;
            UpdateOpenAnimation(0f);
            SetActive(true);
        }
        
        /// <summary>
        /// Starts the close animation.
        /// </summary>
        public void StartCloseAnimation()
        {
            // Unlike opening, this does not change active state; alpha jumps to 1 before fading.
            _animState = AnimStateId.Close;
            _currentTime = 0;
            UpdateCloseAnimation(0f);
        }
        
        /// <summary>
        /// Updates the open animation.
        /// </summary>
        /// <param name="t">T.</param>
        private void UpdateOpenAnimation(float t)
        {
            var alphaColor = MathHelper.Lerp(0f, 1f, t);
            _backGroundImage.SetAlphaColor(alphaColor);
        }
        
        /// <summary>
        /// Updates the close animation.
        /// </summary>
        /// <param name="t">T.</param>
        private void UpdateCloseAnimation(float t)
        {
            var alphaColor = MathHelper.Lerp(1f, 0f, t);
            _backGroundImage.SetAlphaColor(alphaColor);
        }
    }
}
