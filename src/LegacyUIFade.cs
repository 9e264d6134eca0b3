/*
 * Fades a full-screen graphic by lerping the color of the Graphic on this object over time, driven
 * by a LegacyUIAnimationGroup that is advanced in Update. FadeIn and FadeOut both activate the
 * object and run the same animation id from the start color to the end color. Only FadeIn
 * deactivates the object when the animation reports it has finished. Awake caches the Graphic, so
 * the fade methods need it to have run first.
 */
using UnityEngine;

namespace Briletro
{
    public class LegacyUIFade : LegacyUIView
    {
        private enum AnimationId
        {
            Fade,
        }

        private LegacyUIAnimationGroup _uiAnimationGroup = new LegacyUIAnimationGroup();
        private UnityEngine.UI.Graphic  _targetImage;
        
        /// <summary>
        /// When the completion callback reports it has not finished, the object stays active with
        /// whatever color was last applied.
        /// </summary>
        public void FadeIn(float duration, Color startColor, Color endColor)
        {
            gameObject.SetActive(true);
            _uiAnimationGroup.Play(
                duration,
                (int)AnimationId.Fade,
                null,
                (float t, object param) =>
                {
                    _targetImage.color = Color.Lerp(startColor, endColor, t);
                },
                (bool finished) =>
                {
                    if(finished)
                    {
                        gameObject.SetActive(false);
                    }
                }
            );
        }

        /// <summary>
        /// The empty completion callback leaves the object active, holding endColor.
        /// </summary>
        public void FadeOut(float duration, Color startColor, Color endColor)
        {
            gameObject.SetActive(true);
            _uiAnimationGroup.Play(
                duration,
                (int)AnimationId.Fade,
                null,
                (float t, object param) =>
                {
                    _targetImage.color = Color.Lerp(startColor, endColor, t);
                },
                (bool finished) =>
                {
                }
            );
        }

        public bool IsPlayAnimation()
        {
            return _uiAnimationGroup.IsPlay();
        }

        public void SetCurrentColor(Color color)
        {
            _targetImage.color = color;
        }

        public Color GetCurrentColor()
        {
            return _targetImage.color;
        }

        /// <summary>
        /// Sizes both the graphic and the collider to the canvas size, so drawing and hit area
        /// match.
        /// </summary>
        public void Resize(LegacyUICanvasAutorotation sender)
        {
            var canvasSize = sender.GetCanvasSize();
            _targetImage.rectTransform.sizeDelta = canvasSize;
            SetBoxColliderSize(canvasSize);
        }

        /// <summary>
        /// Update runs only while the object is active, so FadeIn's deactivation also stops the
        /// animation from advancing.
        /// </summary>
        protected void Update()
        {
            _uiAnimationGroup.Update();
        }
        protected void Awake()
        {
            _targetImage = GetComponent<UnityEngine.UI.Graphic>();
        }
    }
}
