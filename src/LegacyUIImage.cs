/*
 * A maskable UI graphic that draws a sprite as one simple quad, with an optional replacement
 * sprite that is used instead of the serialized one whenever it is set. GetDrawingDimensions
 * combines the sprite's own padding, this image's inner padding and the preserve-aspect option
 * into a drawing rectangle. GenerateSimpleSprite and subclasses fill that rectangle using the
 * sprite's outer UVs. With no sprite at all, the base graphic's plain rectangle is drawn. The
 * static helpers append quads to a vertex helper, cut sprites out of a texture using top-left
 * coordinates, and assign a value only when it differs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    /// <summary>
    /// 置き換えるためのイメージ
    /// </summary>
    public class LegacyUIImage : MaskableGraphic
    {
        /// <summary>
        /// 元のスプライト
        /// </summary>
        [SerializeField]
        private Sprite _sprite;

        /// <summary>
        /// 置き換え用のスプライト
        /// </summary>
        private Sprite _overrideSprite;

        /// <summary>
        /// サイズに対しての余白
        /// </summary>
        private Rect _padding = new Rect();

        /// <summary>
        /// アスペクト比を維持するか
        /// </summary>
        private bool _preserveAspect = false;

        /// <summary>
        /// 位置・UV・カラーを追加
        /// </summary>
        public static void AddQuad(VertexHelper vh, Vector2 posMin, Vector2 posMax, Color32 color, Vector2 uvMin, Vector2 uvMax)
        {
            // Indices are offset by the existing vertex count, so several quads can be appended to
            // the same helper; e.g. a second quad uses indices 4 to 7.
            int vertCount = vh.currentVertCount;	// vertex配列の数
            // add triangle vertices

            vh.AddVert(new Vector3(posMin.x, posMin.y, 0f), color, uvMin);
            // UVs follow the corners, so uvMin maps to posMin and uvMax to posMax.
            vh.AddVert(new Vector3(posMin.x, posMax.y, 0f), color, new Vector2(uvMin.x, uvMax.y));
            vh.AddVert(new Vector3(posMax.x, posMax.y, 0f), color, uvMax);
            vh.AddVert(new Vector3(posMax.x, posMin.y, 0f), color, new Vector2(uvMax.x, uvMin.y));

            // 左下 - 左上 - 右上で１つめのポリゴン と、右上 - 右下 - 左下で２つめのポリゴンからなる、矩形のポリゴンにする
            vh.AddTriangle(vertCount + 0, vertCount + 1, vertCount + 2);
            vh.AddTriangle(vertCount + 2, vertCount + 3, vertCount + 0);
        }

        /// <summary>
        /// テクスチャからスプライトを生成
        /// </summary>
        public static Sprite CreateSprite(Texture2D texture, float left, float top, float width, float height)
        {
            if (texture == null)
            {
                return null;
            }
            // top is measured from the texture's top edge, while Sprite.Create expects a
            // bottom-left origin; e.g. a 256-pixel-high texture with top 16 and height 32 gives y
            // 208. The pivot is centred, and 100 pixels make one unit.
            return Sprite.Create(texture, new Rect(left, texture.height - (top+height), width, height), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
        }

        public static Sprite CreateSprite(Texture2D texture, float left, float top, float width, float height, Vector4 border)
        {
            if (texture == null)
            {
                return null;
            }
            // Same conversion, with border passed to Sprite.Create for sliced drawing.
            return Sprite.Create(texture, new Rect(left, texture.height - (top + height), width, height), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect, border);
        }

        /// <summary>
        /// クラスを比較して違うなら値を変更し、変更したかどうかを返す
        /// </summary>
        public static bool SetClass<T>(ref T currentValue, T newValue)
        {
            // Two nulls count as equal; otherwise Equals on the current value decides. Only a real
            // change assigns the value and returns true.
            if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue)))
            {
                return false;
            }

            currentValue = newValue;
            return true;
        }

        #region Public methods

        /// <summary>
        /// スプライトを設定
        /// </summary>
        public void SetSprite(Sprite sprite)
        {
            // A changed sprite marks layout, vertices and material dirty; setting the same sprite
            // does nothing.
            if (SetClass<Sprite>(ref _sprite, sprite))
            {
                SetAllDirty();
            }
        }

        /// <summary>
        /// スプライトを取得
        /// </summary>
        public Sprite GetSprite()
        {
            return _sprite;
        }

        /// <summary>
        /// 置き換え用のスプライトを設定
        /// </summary>
        public void SetOverrideSprite(Sprite sprite)
        {
            if (SetClass<Sprite>(ref _overrideSprite, sprite))
            {
                SetAllDirty();
            }
        }

        /// <summary>
        /// 置き換え用のスプライトを取得
        /// </summary>
        public Sprite GetOverrideSprite()
        {
            // The replacement is used whenever it is non-null, so setting it to null falls back to
            // the original sprite.
            return _overrideSprite != null ? _overrideSprite : _sprite;
        }

        /// <summary>
        /// サイズに対しての余白を設定
        /// </summary>
        public void SetPadding(Rect padding)
        {
            this._padding = padding;
        }

        /// <summary>
        /// サイズに対しての余白を取得
        /// </summary>
        public Rect GetPadding()
        {
            return this._padding;
        }

        /// <summary>
        /// アスペクト比を維持するかを設定
        /// </summary>
        public void SetPreserveAspect(bool preserveAspect)
        {
            _preserveAspect = preserveAspect;
        }

        /// <summary>
        /// アスペクト比を維持するかを取得
        /// </summary>
        public bool IsPreserveAspect()
        {
            return _preserveAspect;
        }

        /// <summary>
        /// テクスチャを取得
        /// </summary>
        public override Texture mainTexture
        {
            get
            {
                // Follows the same sprite choice as drawing, so the material samples the texture
                // that the UVs refer to.
                return GetOverrideSprite() != null ? GetOverrideSprite().texture : base.mainTexture;
            }
        }

        #endregion

        #region Protected methods
        
        /// <summary>
        /// 描画位置を取得する
        /// </summary>
        /// <returns>左下x、左下y、右上x、右上yの値を`Vector4`クラスで返す</returns>
        protected Vector4 GetDrawingDimensions(bool shouldPreserveAspect)
        {
            var sprite = GetOverrideSprite();
            // Sprite padding is the transparent border trimmed from the sprite, in pixels, as
            // left, bottom, right and top.
            var spritePadding = ((sprite != null) ? UnityEngine.Sprites.DataUtility.GetPadding(sprite) : Vector4.zero);
            var spriteSize = ((sprite != null) ? new Vector2(sprite.rect.width, sprite.rect.height) : Vector2.zero);

            var padding = spritePadding;
            var size = spriteSize;

            Rect r = GetPixelAdjustedRect();

            int spriteW = Mathf.RoundToInt(size.x);
            int spriteH = Mathf.RoundToInt(size.y);

            // v holds the sprite's visible area as fractions of its size; e.g. a 100x50 sprite
            // with 10 pixels of padding on the left gives v.x 0.1.
            var v = new Vector4(
                    padding.x / spriteW,
                    padding.y / spriteH,
                    (spriteW - padding.z) / spriteW,
                    (spriteH - padding.w) / spriteH);

            // Inner padding: _padding.x trims the left, height the bottom, width the right and y
            // the top.
            r.min += new Vector2(_padding.x, _padding.height);
            r.max -= new Vector2(_padding.width, _padding.y);

            // Applies only when the sprite size is non-zero. The rect shrinks on one axis to match
            // the sprite's ratio, and the pivot splits the freed space; e.g. a 200x100 sprite in a
            // 100x100 rect becomes 100x50 and moves up 25 with a centred pivot.
            if (shouldPreserveAspect && size.sqrMagnitude > 0.0f)
            {
                var spriteRatio = size.x / size.y;
                var rectRatio = r.width / r.height;

                if (spriteRatio > rectRatio)
                {
                    var oldHeight = r.height;
                    r.height = r.width * (1.0f / spriteRatio);
                    r.y += (oldHeight - r.height) * rectTransform.pivot.y;
                }
                else
                {
                    var oldWidth = r.width;
                    r.width = r.height * spriteRatio;
                    r.x += (oldWidth - r.width) * rectTransform.pivot.x;
                }
            }

            // The fractions are mapped back into the final rect, giving left, bottom, right and
            // top.
            v = new Vector4(r.x + r.width * v.x, r.y + r.height * v.y, r.x + r.width * v.z, r.y + r.height * v.w);

            return v;
        }

        /// <summary>
        /// スプライト描画
        /// </summary>
        protected void GenerateSimpleSprite(VertexHelper vh, bool shouldPreserveAspect)
        {
            Vector4 v = GetDrawingDimensions(shouldPreserveAspect);
            // Outer UVs give the sprite's region within its texture, which may be an atlas.
            Vector4 u = (GetOverrideSprite() != null) ? UnityEngine.Sprites.DataUtility.GetOuterUV(GetOverrideSprite()) : UnityEngine.Vector4.zero;
            var scaledColor = (Color32)color;

            vh.Clear();

            // Same vertex order as AddQuad, but vh is cleared first, so the sprite is the only
            // geometry.
            vh.AddVert(new Vector3(v.x, v.y), scaledColor, new Vector2(u.x, u.y));
            vh.AddVert(new Vector3(v.x, v.w), scaledColor, new Vector2(u.x, u.w));
            vh.AddVert(new Vector3(v.z, v.w), scaledColor, new Vector2(u.z, u.w));
            vh.AddVert(new Vector3(v.z, v.y), scaledColor, new Vector2(u.z, u.y));

            vh.AddTriangle(0, 1, 2); vh.AddTriangle(2, 3, 0);
        }

        /// <summary>
        /// 頂点を再計算
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // Without any sprite, MaskableGraphic draws its default coloured rectangle.
            if (GetOverrideSprite() == null)
            {
                base.OnPopulateMesh(vh);
                return;
            }

            GenerateSimpleSprite(vh, _preserveAspect);
        }

        #endregion
    }
}
