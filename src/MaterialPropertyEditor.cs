/*
 * Edits a renderer's per-instance shader values through one static MaterialPropertyBlock that
 * every editor shares. The constructor loads that block from the renderer or clears it, the Set
 * and Get methods work on it, and Apply writes it back to the renderer. Initialize must run before
 * any editor is built, and after Terminate the block is null until Initialize runs again. Because
 * the block is shared, each editor must be applied before the next one is built, or its unapplied
 * values are replaced.
 */
using UnityEngine;

namespace Briletro
{
    public struct MaterialPropertyEditor
    {
        /// <summary>
        /// Property ids are computed once, so the int overloads avoid string hashing on every call.
        /// </summary>
        public static readonly int MainColorId = Shader.PropertyToID("_Color");
        public static readonly int MainTextureId = Shader.PropertyToID("_MainTex");

        private static MaterialPropertyBlock _block;
        private Renderer _renderer;

        public static void Initialize ()
        {
            _block = new MaterialPropertyBlock();
        }

        public static void Terminate ()
        {
            _block = null;
        }

        /// <summary>
        /// Turns a shader keyword on or off on the material itself, so every renderer sharing that
        /// material is affected.
        /// </summary>
        public static void SetKeywordEnabled (Material material, string keyword, bool b)
        {
            if (b) {
                material.EnableKeyword(keyword);
            } else {
                material.DisableKeyword(keyword);
            }
        }

        /// <summary>
        /// With copy true, the block keeps whatever the renderer already overrides. With false, it
        /// starts empty, so Apply then drops the renderer's earlier overrides.
        /// </summary>
        public MaterialPropertyEditor (Renderer renderer, bool copy)
        {
            _renderer = renderer;
            if (copy) {
                _renderer.GetPropertyBlock(_block);
            } else {
                _block.Clear();
            }
        }

        public MaterialPropertyEditor(Renderer renderer) : this(renderer, false)
        {
        }

        /// <summary>
        /// Nothing reaches the renderer until this call.
        /// </summary>
        public void Apply ()
        {
            _renderer.SetPropertyBlock(_block);
        }

        public void SetVector (int nameId, Vector4 value)
        {
            _block.SetVector(nameId, value);
        }
        public void SetVector (string name, Vector4 value)
        {
            _block.SetVector(name, value);
        }
        public Vector4 GetVector (int nameId)
        {
            return _block.GetVector(nameId);
        }
        public Vector4 GetVector (string name)
        {
            return _block.GetVector(name);
        }

        public void SetColor (int nameId, Color value)
        {
            _block.SetColor(nameId, value);
        }
        public void SetColor (string name, Color value)
        {
            _block.SetColor(name, value);
        }
        /// <summary>
        /// Colors are read back through the vector getter and converted component by component,
        /// with r, g, b, a taken from x, y, z, w.
        /// </summary>
        public Color GetColor (int nameId)
        {
            return (Color)GetVector(nameId);
        }
        public Color GetColor (string name)
        {
            return (Color)GetVector(name);
        }

        public void SetMainColor (Color value)
        {
            SetColor(MainColorId, value);
        }
        public Color GetMainColor ()
        {
            return (Color)GetVector(MainColorId);
        }

        public void SetTexture (int nameId, Texture value)
        {
            _block.SetTexture(nameId, value);
        }
        public void SetTexture (string name, Texture value)
        {
            _block.SetTexture(name, value);
        }
        public Texture GetTexture (int nameId)
        {
            return _block.GetTexture(nameId);
        }
        public Texture GetTexture (string name)
        {
            return _block.GetTexture(name);
        }

        public void SetMainTexture (Texture value)
        {
            SetTexture(MainTextureId, value);
        }
        public Texture GetMainTexture ()
        {
            return GetTexture(MainTextureId);
        }

        public void SetFloat (int nameId, float value)
        {
            _block.SetFloat(nameId, value);
        }
        public void SetFloat (string name, float value)
        {
            _block.SetFloat(name, value);
        }
        public float GetFloat (int nameId)
        {
            return _block.GetFloat(nameId);
        }
        public float GetFloat (string name)
        {
            return _block.GetFloat(name);
        }

        public void SetMatrix (int nameId, Matrix4x4 value)
        {
            _block.SetMatrix(nameId, value);
        }
        public void SetMatrix (string name, Matrix4x4 value)
        {
            _block.SetMatrix(name, value);
        }
        public Matrix4x4 GetMatrix (int nameId)
        {
            return _block.GetMatrix(nameId);
        }
        public Matrix4x4 GetMatrix (string name)
        {
            return _block.GetMatrix(name);
        }
    }
}
