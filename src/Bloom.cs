/*
 * Adds bloom to the camera image. The source is shrunk to a quarter-size temporary with pass 2,
 * blurred with pass 3, first vertically and then horizontally, _blurIteration times, and
 * composited over the source with pass 0 or 1 according to the blend mode. The material is built
 * lazily in CheckResources and destroyed in OnDisable.
 */
using UnityEngine;

namespace Briletro
{
    // カメラにアタッチすることで、対象のカメラにブルーム効果を追加します。
    [ExecuteInEditMode]
    public class Bloom : IPostEffect
    {
        /// <summary>
        /// Each value is cast straight to the final pass index, so Screen uses pass 0 and Add uses
        /// pass 1. Reordering or adding values changes the pass.
        /// </summary>
        public enum BlendMode
        {
            Screen,
            Add,
        }

        [SerializeField]
        private BlendMode _blendMode = BlendMode.Screen;

        [SerializeField]
        private float _intensity = 0.75f;
        [SerializeField]
        private float _threshold = 0.25f;
        [SerializeField]
        private float _blurSpread = 2.5f;
        /// <summary>
        /// Not serialized, unlike the fields above. A value of 0 skips the blur loop.
        /// </summary>
        private int _blurIteration = 1;

        private Shader _shader = null;
        private Material _material = null;

        public void SetBlendMode(BlendMode blendMode)
        {
            _blendMode = blendMode;
        }

        public BlendMode GetBlendMode()
        {
            return _blendMode;
        }

        public void SetIntensity(float intensity)
        {
            _intensity = intensity;
        }

        public float GetIntensity()
        {
            return _intensity;
        }

        public void SetThreshold(float threshold)
        {
            _threshold = threshold;
        }

        public float GetThreshold()
        {
            return _threshold;
        }

        public void SetBlurSpread(float blurSpread)
        {
            _blurSpread = blurSpread;
        }

        public float GetBlurSpread()
        {
            return _blurSpread;
        }

        public void SetBlurIteration(int blurIteration)
        {
            _blurIteration = blurIteration;
        }

        public int GetBlurIteration()
        {
            return _blurIteration;
        }

        private void Start()
        {
            // GPUで動作するかチェック
            CheckSupport(false);
        }

        private void OnDisable()
        {
            if (_material != null)
            {
                DestroyImmediate(_material);
                _material = null;
            }
        }

        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (!CheckResources())
            {
                Graphics.Blit(source, destination);
                return;
            }

            // Integer quarter size; for example, 1920x1080 gives 480x270.
            int rtW = source.width / 4;
            int rtH = source.height / 4;

            // scaleW is the aspect ratio, for example 1920/1080 ≈ 1.778.
            float scaleW = 1.0f * source.width / (1.0f * source.height);
            float scaleH = 0.001953125f;
            RenderTexture rt = RenderTexture.GetTemporary(rtW, rtH, 0);

            Graphics.Blit(source, rt, _material, 2);

            // Each step takes a new temporary, blits into it, releases the old one and swaps, so
            // only one buffer is held between passes. With spread 2.5, i=0 gives a vertical
            // _Offset.y of 2.5*0.001953125 ≈ 0.00488 and a horizontal _Offset.x of that divided by
            // 1.778 ≈ 0.00275. At i=1 the spread is multiplied by 1.25.
            for (int i = 0; i < _blurIteration; i++)
            {
                float iterationOffs = (1.0f + i * 0.25f) * _blurSpread;

                RenderTexture rt2 = RenderTexture.GetTemporary(rtW, rtH, 0);

                _material.SetVector("_Offset", new Vector4(0, iterationOffs * scaleH, 0, 0));
                Graphics.Blit(rt, rt2, _material, 3);
                RenderTexture.ReleaseTemporary(rt);
                rt = rt2;

                rt2 = RenderTexture.GetTemporary(rtW, rtH, 0);
                _material.SetVector("_Offset", new Vector4(iterationOffs / scaleW * scaleH, 0, 0, 0));
                Graphics.Blit(rt, rt2, _material, 3);
                RenderTexture.ReleaseTemporary(rt);
                rt = rt2;
            }

            _material.SetFloat("_Intensity", _intensity);
            _material.SetFloat("_Threshold", _threshold);
            _material.SetTexture("_ColorBuffer", rt);

            // The blurred buffer reaches the final pass as _ColorBuffer and is released only after
            // this blit.
            Graphics.Blit(source, destination, _material, (int)_blendMode);

            RenderTexture.ReleaseTemporary(rt);
        }

        /// <summary>
        /// Same order as the other effects: support, then shader lookup (retried next frame if
        /// missing), then shader support, then a hidden material.
        /// </summary>
        private bool CheckResources()
        {
            if (!IsSupport())
            {
                NotSupport();
                return false;
            }

            if (_shader == null)
            {
                _shader = ShaderManager.Find("Briletro/PostEffect/Bloom");
                if (_shader == null)
                {
                    return false;
                }
            }

            if (!_shader.isSupported)
            {
                NotSupport();
                return false;
            }

            if (_material == null)
            {
                _material = new Material(_shader);
                _material.hideFlags = HideFlags.HideAndDontSave;
            }

            return true;
        }
    }
}
