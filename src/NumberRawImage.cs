/*
 * Draws an integer as a row of digit glyphs cut from one texture, one quad per digit. The glyphs
 * for 0 to 9 lie side by side in the texture starting at _baseUV, each _baseSize pixels in size.
 * Each setter rebuilds the mesh only when its value changes. OnPopulateMesh asks CalcDigit how
 * many digits to draw, then emits them from the lowest digit leftward, starting from a position
 * chosen by _anchor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class NumberRawImage : RawImage
    {
        [SerializeField]
        private int _value = 0;
        [SerializeField]
        private bool _zeroPadding = false;
        [SerializeField]
        private Vector2 _baseUV = Vector2.zero;
        [SerializeField]
        private Vector2 _baseSize = Vector2.zero;
        /// <summary>
        /// Number of digit slots. At most this many low-order digits are drawn, so 12345 with 3
        /// slots shows 345, and the rect width is divided evenly among the slots.
        /// </summary>
        [SerializeField]
        private int _digit = 1;
        [SerializeField]
        private NumberRawImageAnchor _anchor = NumberRawImageAnchor.Right;

        public NumberRawImage()
        {
        }

        /// <summary>
        /// Activates or deactivates the whole GameObject, children included.
        /// </summary>
        public void SetActive(bool b)
        {
            gameObject.SetActive(b);
        }

        public void SetBaseUV(Vector2 uv)
        {
            if (_baseUV == uv)
            {
                return;
            }

            _baseUV = uv;
            SetVerticesDirty();
        }

        public Vector2 GetBaseUV()
        {
            return _baseUV;
        }

        public void SetBaseSize(Vector2 size)
        {
            if (_baseSize == size)
            {
                return;
            }

            _baseSize = size;
            SetVerticesDirty();
        }

        public Vector2 GetBaseSize()
        {
            return _baseSize;
        }

        public void SetValue(int value)
        {
            if (_value == value)
            {
                return;
            }

            _value = value;
            SetVerticesDirty();
        }

        public int GetValue()
        {
            return _value;
        }

        public void SetDigit(int digit)
        {
            if (_digit == digit)
            {
                return;
            }

            _digit = digit;
            SetVerticesDirty();
        }

        public int GetDigit()
        {
            return _digit;
        }

        public void SetZeroPadding(bool b)
        {
            if (_zeroPadding == b)
            {
                return;
            }

            _zeroPadding = b;
            SetVerticesDirty();
        }

        public bool IsZeroPadding()
        {
            return _zeroPadding;
        }

        public void SetAnchor(NumberRawImageAnchor anchor)
        {
            if (_anchor == anchor)
            {
                return;
            }

            _anchor = anchor;
            SetVerticesDirty();
        }

        public NumberRawImageAnchor GetAnchor()
        {
            return _anchor;
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            Texture tex = mainTexture;
            if (tex == null)
            {
                return;
            }

            Rect r = GetPixelAdjustedRect();
            Vector4 outer = new Vector4(r.x, r.y, r.x + r.width, r.y + r.height);
            int digit = CalcDigit();
            int val = _value;

            float twidth = tex.width;
            float theight = tex.height;
            float twidthinv = 1f / twidth;
            float theightinv = 1f / theight;
            // UV y grows upward while _baseUV.y is measured from the top of the texture, hence the
            // flip. A glyph row at y 0 with height 32 on a 256-high texture spans UV 224/256 to
            // 256/256.
            float ybase = theight - _baseUV.y;
            // Horizontal step between digits; a 100-wide rect with 5 slots steps 20 pixels.
            float spacing = r.width / _digit;

            Vector2 p0 = new Vector2(outer.x, outer.y);
            Vector2 p1 = new Vector2(outer.z, outer.w);

            // p0 and p1 start as the whole rect and are narrowed to the quad of the rightmost,
            // lowest digit. Left moves that quad right past the other digits, so the highest digit
            // lands at the left edge.
            if (_anchor == NumberRawImageAnchor.Left)
            {
                p0.x += _baseSize.x * (digit - 1);
                p1.x = p0.x + _baseSize.x;
            }
            else if (_anchor == NumberRawImageAnchor.Center)
            {
                // Center pulls the right edge in by half the unused width. A 100-wide rect with
                // 20-pixel glyphs and 3 digits leaves 100 - 60 = 40, so the lowest digit ends 20
                // pixels from the right.
                float width = p1.x - p0.x;
                p1.x -= (width - _baseSize.x * digit) * 0.5f;
                p0.x = p1.x - _baseSize.x;
            }
            else if (_anchor == NumberRawImageAnchor.Right)
            {
                p0.x = p1.x - _baseSize.x;
            }

            Vector2 uv0, uv1;
            Color32 col = color;
            vh.Clear();
            for (int i = 0; i < digit; i++)
            {
                // The lowest remaining digit picks its glyph column. Digit 3 with 20-pixel glyphs
                // at baseUV.x 0 samples pixels 60 to 80.
                int num = val % 10;
                uv0.x = (_baseUV.x + _baseSize.x * num) * twidthinv;
                uv0.y = (ybase - _baseSize.y) * theightinv;
                uv1.x = (_baseUV.x + _baseSize.x * (num + 1)) * twidthinv;
                uv1.y = ybase * theightinv;
                LegacyUIImage.AddQuad(vh, p0, p1, col, uv0, uv1);

                val /= 10;
                p0.x -= spacing;
                p1.x -= spacing;
            }
        }

        /// <summary>
        /// Counts the digits of _value up to _digit, stopping once the remaining value is zero
        /// unless zero padding is on. 305 with 5 slots gives 3, or 5 with padding (drawn as 00305).
        /// 0 still gives 1, so a single 0 is shown.
        /// </summary>
        private int CalcDigit()
        {
            int digit = 0;
            int val = _value;
            for (int i = 0; i < _digit; ++i)
            {
                val /= 10;
                digit++;
                if (val < 1 && !_zeroPadding)
                {
                    break;
                }
            }
            return digit;
        }
    }
}
