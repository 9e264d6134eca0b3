/*
 * Draws an image as a single quad whose four corners each have their own tint, so colour blends
 * across the rectangle. When the mesh is rebuilt, each corner colour is multiplied by the
 * graphic's base colour. The setters only store a new value and mark the vertices dirty, leaving
 * the rebuild to the UI system. Without a sprite the whole pixel-adjusted rect is filled; with
 * one, the quad uses the base class's drawing rectangle and the sprite's outer UVs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    /// <summary>
    /// グラデーション機能付きイメージ
    /// </summary>
    public class LegacyUIGradientImage : LegacyUIImage
    {
        #region Private fields

        /// <summary>
        /// 左上色
        /// </summary>
        private Color _leftTopColor = Color.white;

        /// <summary>
        /// 左下色
        /// </summary>
        private Color _leftBottomColor = Color.white;

        /// <summary>
        /// 右上色
        /// </summary>
        private Color _rightTopColor = Color.white;

        /// <summary>
        /// 右下色
        /// </summary>
        private Color _rightBottomColor = Color.white;

        #endregion


        #region Public methods

        /// <summary>
        /// 左上色を設定
        /// </summary>
        public void SetLeftTopColor(Color color)
        {
            // An equal colour returns early, so setting an unchanged value does not trigger a mesh
            // rebuild.
            if (_leftTopColor == color)
            {
                return;
            }
            _leftTopColor = color;
            SetVerticesDirty();
        }

        /// <summary>
        /// 左上色を取得
        /// </summary>
        public Color GetLeftTopColor()
        {
            return _leftTopColor;
        }

        /// <summary>
        /// 左下色を設定
        /// </summary>
        public void SetLeftBottomColor(Color color)
        {
            if (_leftBottomColor == color)
            {
                return;
            }
            _leftBottomColor = color;
            SetVerticesDirty();
        }

        /// <summary>
        /// 左下色を取得
        /// </summary>
        public Color GetLeftBottomColor()
        {
            return _leftBottomColor;
        }

        /// <summary>
        /// 右上色を設定
        /// </summary>
        public void SetRightTopColor(Color color)
        {
            if (_rightTopColor == color)
            {
                return;
            }
            _rightTopColor = color;
            SetVerticesDirty();
        }

        /// <summary>
        /// 右上色を取得
        /// </summary>
        public Color GetRightTopColor()
        {
            return _rightTopColor;
        }

        /// <summary>
        /// 右下色を設定
        /// </summary>
        public void SetRightBottomColor(Color color)
        {
            if (_rightBottomColor == color)
            {
                return;
            }
            _rightBottomColor = color;
            SetVerticesDirty();
        }

        /// <summary>
        /// 右下色を取得
        /// </summary>
        public Color GetRightBottomColor()
        {
            return _rightBottomColor;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// メッシュ再計算
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            Sprite overrideSprite = GetOverrideSprite();
            if (overrideSprite == null)
            {
                // No sprite: the quad fills the pixel-adjusted rect, with v holding left, bottom,
                // right and top.
                var r = GetPixelAdjustedRect();
                var v = new Vector4(r.x, r.y, r.x + r.width, r.y + r.height);

                // Each vertex colour is the base colour times the corner colour, channel by
                // channel; e.g. a white base with a (1, 0.5, 0, 1) corner gives an orange corner,
                // and a base alpha of 0.5 halves every corner's alpha.
                var scaledColor = (Color32)color;
                vh.Clear();

                // Vertices go bottom-left, top-left, top-right, bottom-right, matching the corner
                // colours, and UVs run from 0 to 1 across the rect.
                vh.AddVert(new Vector3(v.x, v.y), (Color32)(scaledColor * _leftBottomColor), new Vector2(0f, 0f));
                vh.AddVert(new Vector3(v.x, v.w), (Color32)(scaledColor * _leftTopColor),new Vector2(0f, 1f));
                vh.AddVert(new Vector3(v.z, v.w), (Color32)(scaledColor * _rightTopColor), new Vector2(1f, 1f));
                vh.AddVert(new Vector3(v.z, v.y), (Color32)(scaledColor * _rightBottomColor), new Vector2(1f, 0f));

                // The two triangles 0-1-2 and 2-3-0 together cover the quad.
                vh.AddTriangle(0, 1, 2);
                vh.AddTriangle(2, 3, 0);
            }
            else
            {
                // Sprite case: the rectangle follows preserve-aspect and inner padding, and the
                // UVs come from the sprite's outer UV, so only its region of the texture is drawn.
                Vector4 drawingDimensions = GetDrawingDimensions(IsPreserveAspect());
                Vector4 padding = ((overrideSprite != null) ? UnityEngine.Sprites.DataUtility.GetOuterUV(overrideSprite) : Vector4.zero);
                var scaledColor = (Color32)color;

                vh.Clear();

                vh.AddVert(new Vector3(drawingDimensions.x, drawingDimensions.y), (Color32)(scaledColor * _leftBottomColor), new Vector2(padding.x, padding.y));
                vh.AddVert(new Vector3(drawingDimensions.x, drawingDimensions.w), (Color32)(scaledColor * _leftTopColor), new Vector2(padding.x, padding.w));
                vh.AddVert(new Vector3(drawingDimensions.z, drawingDimensions.w), (Color32)(scaledColor * _rightTopColor), new Vector2(padding.z, padding.w));
                vh.AddVert(new Vector3(drawingDimensions.z, drawingDimensions.y), (Color32)(scaledColor * _rightBottomColor), new Vector2(padding.z, padding.y));

                vh.AddTriangle(0, 1, 2);
                vh.AddTriangle(2, 3, 0);
            }
        }

        #endregion
    }

}
