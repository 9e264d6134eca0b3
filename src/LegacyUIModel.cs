/*
 * Wraps a 3D model GameObject for display in the UI. Create takes the first Renderer found, wraps
 * it in a Shape on layer 5 (Unity's built-in UI layer), records the transform and the renderer's
 * bounds, and resets nine color slots to a shared default. The setters push colors and textures
 * through a MaterialPropertyEditor on that renderer, and the placement methods turn UI coordinates
 * and a RectTransform size into the transform's local position and uniform scale from the stored
 * bounds. Create must run before any other member, and Destroy nulls the Shape, after which the
 * shape-based methods must not be called.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUIModel
    {
        Shape _shape;

        Transform _transform;

        /// <summary>
        /// World-space bounds captured once in Create; later rotation or scale changes do not
        /// update it, and the placement methods read this snapshot.
        /// </summary>
        Bounds _bounds;

        public LegacyUIModel()
        {
        }

        public void Create(GameObject go)
        {
            // The first Renderer on the object or its children is the only one used.
            var renderer = go.GetComponentInChildren<Renderer>();
            _shape = new Shape();
            _shape.Init(renderer);
            _shape.SetLayer(5);

            _transform = go.transform;

            _bounds = renderer.bounds;

            //	プロパティのリセット
            MaterialPropertyEditor editor = new MaterialPropertyEditor(_shape.GetRenderer(), true);
            editor.SetColor(CharacterCustom.Colors0Id, CharacterCustom.ColorsDefaultColor);
            editor.SetColor(CharacterCustom.Colors1Id, CharacterCustom.ColorsDefaultColor);
            editor.SetColor(CharacterCustom.Colors2Id, CharacterCustom.ColorsDefaultColor);
            editor.SetColor(CharacterCustom.Colors3Id, CharacterCustom.ColorsDefaultColor);
            editor.SetColor(CharacterCustom.Colors4Id, CharacterCustom.ColorsDefaultColor);
            editor.SetColor(CharacterCustom.Colors5Id, CharacterCustom.ColorsDefaultColor);
            editor.SetColor(CharacterCustom.Colors6Id, CharacterCustom.ColorsDefaultColor);
            editor.SetColor(CharacterCustom.Colors7Id, CharacterCustom.ColorsDefaultColor);
            editor.SetColor(CharacterCustom.Colors8Id, CharacterCustom.ColorsDefaultColor);
            editor.Apply();
        }

        /// <summary>
        /// A second call does nothing since the shape is already null; the GameObject itself is
        /// left in place.
        /// </summary>
        public void Destroy()
        {
            if (_shape != null)
            {
                _shape.DestroyMaterials();
                _shape = null;
            }
        }

        public void SetOrderInLayer(int order)
        {
            _shape.SetOrderInLayer(order);
        }

        public void SetColor(Color value)
        {
            MaterialPropertyEditor editor = new MaterialPropertyEditor(_shape.GetRenderer(), true);
            editor.SetMainColor(value);
            editor.Apply();
        }

        public void SetTexture(Texture value)
        {
            // A null texture is ignored and the current one kept, unlike SetColor, which always
            // applies.
            if (value != null)
            {
                MaterialPropertyEditor editor = new MaterialPropertyEditor(_shape.GetRenderer(), true);
                editor.SetMainTexture(value);
                editor.Apply();
            }
        }

        public void SetUtilityTexture(Texture value)
        {
            if (value != null)
            {
                MaterialPropertyEditor editor = new MaterialPropertyEditor(_shape.GetRenderer(), true);
                editor.SetTexture(CharacterCustom.UtilityTexId, value);
                editor.Apply();
            }
        }

        public void SetSubColor(int index, Color color)
        {
            // Sub-color indices are offset by 2, so index 0 writes the id for GetColorNameId(2).
            SetColorByIndex(CharacterCustom.GetColorNameId(index + 2), ref color);
        }

        public void ApplyGachaShader()
        {
            // The shader is applied first so the light-probe setting lands on the materials the
            // shape holds afterwards.
            ModelShapeUtil.ApplyGachaShader(_shape);

            //	モデルはライトプローブを使用しない
            foreach (Material material in _shape.GetMaterials())
            {
                ModelShapeUtil.SetLightProbeEnabled(material, false);
            }
        }

        public void SetPosition(float x, float y, Camera camera)
        {
            Vector3 screenPoint;
            // UI coordinates are truncated to int before conversion to actual screen pixels, and
            // the camera's orthographic size is used as the depth.
            screenPoint.x = UIGlobal.uiScreen.coords.convertToActualScreenWidth((int)x);
            screenPoint.y = UIGlobal.uiScreen.coords.convertToActualScreenHeight((int)y);
            screenPoint.z = camera.orthographicSize;

            Vector3 p = camera.ScreenToWorldPoint(screenPoint);
            p.y *= -1;

            Vector3 localScale = _transform.localScale;

            // The bounds centre is scaled per axis, rotated by the local rotation and subtracted
            // in x and y, so the bounds centre rather than the pivot lands on the point; e.g.
            // centre (0,1,0) at scale 2 with no rotation lowers the position by 2.
            Vector3 s = _bounds.center;
            s.x *= localScale.x;
            s.y *= localScale.y;
            s.z *= localScale.z;

            Vector3 f = _transform.localRotation * s;

            p.x -= f.x;
            p.y -= f.y;

            _transform.localPosition = p;
        }

        public void SetRotation(Quaternion rot)
        {
            _transform.localRotation = rot;
        }

        public void AddRotationY(float delta)
        {
            // Goes through Euler angles, so all three axes are rebuilt from eulerAngles on each
            // call.
            Quaternion rotate = _transform.localRotation;
            Vector3 euler = rotate.eulerAngles;
            euler.y += delta;

            _transform.localRotation = Quaternion.Euler(euler);
        }

        public void SetScale(float s)
        {
            _transform.localScale = new Vector3(s, s, s);
        }

        public void SetScaleWithSize(RectTransform rectTransform, Camera camera, Vector2 viewSize)
        {
            // Extents are rotated about Z by the current Z angle, then maxed per axis with the
            // unrotated ones, so no axis drops below the original box; e.g. (2,1,0) rotated 90
            // degrees gives about (-1,2,0), and the max is (2,2,0).
            Vector3 e = Quaternion.AngleAxis(_transform.localRotation.eulerAngles.z, Vector3.forward) * _bounds.extents;
            e = Vector3.Max(e, _bounds.extents);

            float scale;
            rectTransform.ScreenToWorldScale(camera, e, viewSize, out scale);

            _transform.localScale = new Vector3(scale, scale, scale);
        }

        public Vector3 GetScale()
        {
            return _transform.localScale;
        }

        public Bounds GetBounds()
        {
            return _bounds;
        }


        void SetColorByIndex(int index, ref Color color)
        {
            MaterialPropertyEditor editor = new MaterialPropertyEditor(_shape.GetRenderer(), true);
            editor.SetColor(index, color);
            editor.Apply();
        }
    }
}
