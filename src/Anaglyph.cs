/*
 * Mixes two per-eye render textures into one anaglyph image as a camera post effect.
 * SetAnaglyphMode and SetGlassType store a choice and rebuild six weight vectors, three per eye,
 * from both current choices. OnRenderImage then sends the two textures and six vectors to a lazily
 * built material and blits through its first pass. If the support check or shader lookup fails,
 * the frame is copied through unchanged. The vectors are public fields and can be set by hand, but
 * the next call to either setter overwrites them.
 */
using UnityEngine;

namespace Briletro
{
    [ExecuteInEditMode]
    public class Anaglyph : IPostEffect
    {
        /// <summary>
        /// Chooses which weight table UpdateAnaglyphParameter writes. Max has no case in that
        /// switch, so selecting it leaves the vectors as they were.
        /// </summary>
        public enum AnaglyphMode
        {
            TrueAnaglyph,
            GrayAnaglyph,
            ColorAnaglyph,
            HalfColorAnaglyph,
            OptimizedAnaglyph,

            Max
        }

        /// <summary>
        /// In every mode, RedCyan gives the left eye only leftR and the right eye some of rightG
        /// and rightB. Trioscopic gives the left eye only leftG and the right eye some of rightR
        /// and rightB. Max has no case and changes nothing.
        /// </summary>
        public enum GlassType
        {
            RedCyan,        // 赤-シアン
            Trioscopic,     // 緑-マゼンタ

            Max
        }

        /// <summary>
        /// Assigned from outside this class; OnRenderImage forwards them every frame as _LeftTex
        /// and _RightTex.
        /// </summary>
        public RenderTexture leftEyeTexture;
        public RenderTexture rightEyeTexture;

        /// <summary>
        /// Both are built lazily by CheckResources. The material is destroyed in OnDisable and
        /// rebuilt on the next rendered frame.
        /// </summary>
        private Shader _shader = null;
        private Material _material = null;

        /// <summary>
        /// These defaults match the initial vectors below, which equal the ColorAnaglyph/RedCyan
        /// table, so no setter call is needed before the first frame.
        /// </summary>
        private GlassType _glassType = GlassType.RedCyan;

        private AnaglyphMode _anaglyphMode = AnaglyphMode.ColorAnaglyph;

        /// <summary>
        /// Each vector is one row of weights sent as _LeftR through _RightB. Every table in
        /// UpdateAnaglyphParameter leaves the fourth component at 0.
        /// </summary>
        public Vector4 leftR = new Vector4(1, 0, 0, 0), leftG = new Vector4(0, 0, 0, 0), leftB = new Vector4(0, 0, 0, 0);
        public Vector4 rightR = new Vector4(0, 0, 0, 0), rightG = new Vector4(0, 1, 0, 0), rightB = new Vector4(0, 0, 1, 0);

        /// <summary>
        /// Each setter changes one choice and recomputes all six vectors from both, so the order of
        /// calls does not matter.
        /// </summary>
        public void SetAnaglyphMode(AnaglyphMode anaglyphMode)
        {
            _anaglyphMode = anaglyphMode;
            UpdateAnaglyphParameter();
        }

        public void SetGlassType(GlassType glassType)
        {
            _glassType = glassType;
            UpdateAnaglyphParameter();
        }

        /// <summary>
        /// A nested switch on mode, then glass type. Each case writes all six vectors, so nothing
        /// from the previous table survives. The triple 0.299/0.587/0.114 is the well-known BT.601
        /// luma weighting and sums to 1; the Optimized row 0/0.7/0.3 also sums to 1.
        /// </summary>
        private void UpdateAnaglyphParameter()
        {
            switch (_anaglyphMode)
            {
                // True mode gives each eye a single luma row and nothing else. For example,
                // RedCyan puts the left luma in leftR and the right luma only in rightB.
                case AnaglyphMode.TrueAnaglyph:
                    {
                        switch (_glassType)
                        {
                            case GlassType.RedCyan:
                                {
                                    leftR = new Vector4(0.299f, 0.587f, 0.114f, 0);
                                    leftG = new Vector4(0, 0, 0, 0);
                                    leftB = new Vector4(0, 0, 0, 0);
                                    rightR = new Vector4(0, 0, 0, 0);
                                    rightG = new Vector4(0, 0, 0, 0);
                                    rightB = new Vector4(0.299f, 0.587f, 0.114f, 0);
                                    break;
                                }
                            case GlassType.Trioscopic:
                                {
                                    leftR = new Vector4(0, 0, 0, 0);
                                    leftG = new Vector4(0.299f, 0.587f, 0.114f, 0);
                                    leftB = new Vector4(0, 0, 0, 0);
                                    rightR = new Vector4(0.299f, 0.587f, 0.114f, 0);
                                    rightG = new Vector4(0, 0, 0, 0);
                                    rightB = new Vector4(0, 0, 0, 0);
                                    break;
                                }
                        }
                        break;
                    }
                // Gray mode differs from True by giving the right eye a second luma row: rightG
                // and rightB for RedCyan, rightR and rightB for Trioscopic.
                case AnaglyphMode.GrayAnaglyph:
                    {
                        switch (_glassType)
                        {
                            case GlassType.RedCyan:
                                {
                                    leftR = new Vector4(0.299f, 0.587f, 0.114f, 0);
                                    leftG = new Vector4(0, 0, 0, 0);
                                    leftB = new Vector4(0, 0, 0, 0);
                                    rightR = new Vector4(0, 0, 0, 0);
                                    rightG = new Vector4(0.299f, 0.587f, 0.114f, 0);
                                    rightB = new Vector4(0.299f, 0.587f, 0.114f, 0);
                                    break;
                                }
                            case GlassType.Trioscopic:
                                {
                                    leftR = new Vector4(0, 0, 0, 0);
                                    leftG = new Vector4(0.299f, 0.587f, 0.114f, 0);
                                    leftB = new Vector4(0, 0, 0, 0);
                                    rightR = new Vector4(0.299f, 0.587f, 0.114f, 0);
                                    rightG = new Vector4(0, 0, 0, 0);
                                    rightB = new Vector4(0.299f, 0.587f, 0.114f, 0);
                                    break;
                                }
                        }
                        break;
                    }
                // Color mode uses identity rows. For RedCyan that is (1,0,0) in leftR, with
                // (0,1,0) in rightG and (0,0,1) in rightB.
                case AnaglyphMode.ColorAnaglyph:
                    {
                        switch (_glassType)
                        {
                            case GlassType.RedCyan:
                                {
                                    leftR = new Vector4(1, 0, 0, 0);
                                    leftG = new Vector4(0, 0, 0, 0);
                                    leftB = new Vector4(0, 0, 0, 0);
                                    rightR = new Vector4(0, 0, 0, 0);
                                    rightG = new Vector4(0, 1, 0, 0);
                                    rightB = new Vector4(0, 0, 1, 0);
                                    break;
                                }
                            case GlassType.Trioscopic:
                                {
                                    leftR = new Vector4(0, 0, 0, 0);
                                    leftG = new Vector4(0, 1, 0, 0);
                                    leftB = new Vector4(0, 0, 0, 0);
                                    rightR = new Vector4(1, 0, 0, 0);
                                    rightG = new Vector4(0, 0, 0, 0);
                                    rightB = new Vector4(0, 0, 1, 0);
                                    break;
                                }
                        }
                        break;
                    }
                // Half-color mode is Color mode with one row replaced by luma. That row is leftR
                // for RedCyan but rightR for Trioscopic, whose left row stays (0,1,0).
                case AnaglyphMode.HalfColorAnaglyph:
                    {
                        switch (_glassType)
                        {
                            case GlassType.RedCyan:
                                {
                                    leftR = new Vector4(0.299f, 0.587f, 0.114f, 0);
                                    leftG = new Vector4(0, 0, 0, 0);
                                    leftB = new Vector4(0, 0, 0, 0);
                                    rightR = new Vector4(0, 0, 0, 0);
                                    rightG = new Vector4(0, 1, 0, 0);
                                    rightB = new Vector4(0, 0, 1, 0);
                                    break;
                                }
                            case GlassType.Trioscopic:
                                {
                                    leftR = new Vector4(0, 0, 0, 0);
                                    leftG = new Vector4(0, 1, 0, 0);
                                    leftB = new Vector4(0, 0, 0, 0);
                                    rightR = new Vector4(0.299f, 0.587f, 0.114f, 0);
                                    rightG = new Vector4(0, 0, 0, 0);
                                    rightB = new Vector4(0, 0, 1, 0);
                                    break;
                                }
                        }
                        break;
                    }
                // Optimized mode is Color mode with one row set to (0, 0.7, 0.3): leftR for
                // RedCyan, rightR for Trioscopic.
                case AnaglyphMode.OptimizedAnaglyph:
                    {
                        switch (_glassType)
                        {
                            case GlassType.RedCyan:
                                {
                                    leftR = new Vector4(0, 0.7f, 0.3f, 0);
                                    leftG = new Vector4(0, 0, 0, 0);
                                    leftB = new Vector4(0, 0, 0, 0);
                                    rightR = new Vector4(0, 0, 0, 0);
                                    rightG = new Vector4(0, 1, 0, 0);
                                    rightB = new Vector4(0, 0, 1, 0);
                                    break;
                                }
                            case GlassType.Trioscopic:
                                {
                                    leftR = new Vector4(0, 0, 0, 0);
                                    leftG = new Vector4(0, 1, 0, 0);
                                    leftB = new Vector4(0, 0, 0, 0);
                                    rightR = new Vector4(0, 0.7f, 0.3f, 0);
                                    rightG = new Vector4(0, 0, 0, 0);
                                    rightB = new Vector4(0, 0, 1, 0);
                                    break;
                                }
                        }
                        break;
                    }
            }
        }

        void Start()
        {
            CheckSupport(false);
        }

        /// <summary>
        /// A material made with HideAndDontSave must be destroyed by hand. Nulling it lets
        /// CheckResources build a fresh one if the component is enabled again.
        /// </summary>
        void OnDisable()
        {
            if (_material != null)
            {
                DestroyImmediate(_material);
                _material = null;
            }
        }

        /// <summary>
        /// If resources are missing, the source is copied unchanged so the camera still shows a
        /// picture.
        /// </summary>
        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (!CheckResources())
            {
                Graphics.Blit(source, destination);
                return;
            }

            // Every texture and vector is re-sent on each frame, so direct edits to the public
            // fields take effect on the next frame.
            _material.SetTexture("_LeftTex", leftEyeTexture);
            _material.SetTexture("_RightTex", rightEyeTexture);

            _material.SetVector("_LeftR", leftR);
            _material.SetVector("_LeftG", leftG);
            _material.SetVector("_LeftB", leftB);
            _material.SetVector("_RightR", rightR);
            _material.SetVector("_RightG", rightG);
            _material.SetVector("_RightB", rightB);

            Graphics.Blit(source, destination, _material, 0);
        }

        /// <summary>
        /// The checks run in order: platform support, shader lookup, shader support, then material.
        /// A missing shader returns false without calling NotSupport and leaves _shader null, so
        /// the lookup is retried on the next frame.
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
                _shader = ShaderManager.Find("Briletro/PostEffect/Anaglyph");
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
