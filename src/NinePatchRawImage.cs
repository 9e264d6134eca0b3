/*
 * Draws a RawImage as a nine-patch: the rectangle is cut into a three-by-three grid whose border
 * strips keep their pixel size while the middle stretches. _border holds left, top, right and
 * bottom in pixels. It is applied to local positions directly and, scaled by the texture size, to
 * UV coordinates inside uvRect. The setters mark vertices dirty only when a value actually
 * changes, and the center cell can be left out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class NinePatchRawImage : RawImage
    {
        [SerializeField]
        private Vector4 _border;

        [SerializeField]
        private bool _fillCenter = true;

        public NinePatchRawImage()
        {
        }

        public void SetBorder(float l, float t, float r, float b)
        {
            // Equal values return early, so the mesh is rebuilt only on a real change.
            if (_border.x == l && _border.y == t && _border.z == r && _border.w == b)
            {
                return;
            }

            _border.x = l;
            _border.y = t;
            _border.z = r;
            _border.w = b;
            SetVerticesDirty();
        }

        public void SetFillCenter(bool b)
        {
            if (_fillCenter == b)
            {
                return;
            }

            _fillCenter = b;
            SetVerticesDirty();
        }

        public bool IsFillCenter()
        {
            return _fillCenter;
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // Without a texture the method returns before adding any quads.
            Texture tex = mainTexture;
            if (tex == null)
            {
                return;
            }

            Rect r = GetPixelAdjustedRect();
            Vector4 outer = new Vector4(r.x, r.y, r.x + r.width, r.y + r.height);

            Rect uv = uvRect;
            Vector4 outerUV = new Vector4(uv.xMin, uv.yMin, uv.xMax, uv.yMax);
            // Pixel-to-UV factors. For example, a 24-pixel border on a 256-pixel-wide texture
            // covers 24 / 256 = 0.09375 in UV.
            float tw = 1f / tex.width;
            float th = 1f / tex.height;

            // outer is stored as min x, min y, max x, max y, but inner is left, top, right,
            // bottom. So x and z are the inner vertical edges, y is the inner top edge and w is
            // the inner bottom edge. innerUV uses the same layout.
            Vector4 inner = new Vector4(
                outer.x + _border.x,
                outer.w - _border.y,
                outer.z - _border.z,
                outer.y + _border.w);

            Vector4 innerUV = new Vector4(
                outerUV.x + _border.x * tw,
                outerUV.w - _border.y * th,
                outerUV.z - _border.z * tw,
                outerUV.y + _border.w * th);


            Vector2 p0, p1, p2, p3;
            Color32 col = color;
            vh.Clear();
            // Top row, from the inner top edge up to the outer top. The three quads are its left
            // corner, middle strip and right corner, each with matching UV columns.
            p0.y = inner.y;
            p1.y = outer.w;
            p2.y = innerUV.y;
            p3.y = outerUV.w;

            p0.x = outer.x;
            p1.x = inner.x;
            p2.x = outerUV.x;
            p3.x = innerUV.x;
            // Each AddQuad call here passes two opposite corners in local space, then the color,
            // then the two matching UV corners.
            LegacyUIImage.AddQuad(vh, p0, p1, col, p2, p3);

            p0.x = inner.x;
            p1.x = inner.z;
            p2.x = innerUV.x;
            p3.x = innerUV.z;
            LegacyUIImage.AddQuad(vh, p0, p1, col, p2, p3);

            p0.x = inner.z;
            p1.x = outer.z;
            p2.x = innerUV.z;
            p3.x = outerUV.z;
            LegacyUIImage.AddQuad(vh, p0, p1, col, p2, p3);



            // Middle row, between the inner bottom and inner top edges. The center cell is added
            // only when _fillCenter is set and is left empty otherwise.
            p0.y = inner.y;
            p1.y = inner.w;
            p2.y = innerUV.y;
            p3.y = innerUV.w;

            p0.x = outer.x;
            p1.x = inner.x;
            p2.x = outerUV.x;
            p3.x = innerUV.x;
            LegacyUIImage.AddQuad(vh, p0, p1, col, p2, p3);

            if (_fillCenter)
            {
                p0.x = inner.x;
                p1.x = inner.z;
                p2.x = innerUV.x;
                p3.x = innerUV.z;
                LegacyUIImage.AddQuad(vh, p0, p1, col, p2, p3);
            }

            p0.x = inner.z;
            p1.x = outer.z;
            p2.x = innerUV.z;
            p3.x = outerUV.z;
            LegacyUIImage.AddQuad(vh, p0, p1, col, p2, p3);




            // Bottom row, from the outer bottom up to the inner bottom edge.
            p0.y = outer.y;
            p1.y = inner.w;
            p2.y = outerUV.y;
            p3.y = innerUV.w;

            p0.x = outer.x;
            p1.x = inner.x;
            p2.x = outerUV.x;
            p3.x = innerUV.x;
            LegacyUIImage.AddQuad(vh, p0, p1, col, p2, p3);

            p0.x = inner.x;
            p1.x = inner.z;
            p2.x = innerUV.x;
            p3.x = innerUV.z;
            LegacyUIImage.AddQuad(vh, p0, p1, col, p2, p3);

            p0.x = inner.z;
            p1.x = outer.z;
            p2.x = innerUV.z;
            p3.x = outerUV.z;
            LegacyUIImage.AddQuad(vh, p0, p1, col, p2, p3);
        }
    }
}
