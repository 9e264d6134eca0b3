/*
 * Builds a UI mesh in which up to two horizontal and two vertical bands of the sprite, given in
 * sprite pixels, take up all of the resizing, while the rest of the sprite keeps its pixel size.
 * AddXPatch and AddYPatch store the bands and ClearPatch drops them. OnPopulateMesh then walks
 * rows from the top and, inside each row, columns from the left, emitting one quad per fixed or
 * stretched piece.
 */
using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUINinePatch : LegacyUIImage
	{
		/// <summary>
		/// Capacity of each patch array; AddXPatch and AddYPatch silently ignore any band past the
		/// second.
		/// </summary>
		private const int PatchNum = 2;

		private int _xPatchCount;
		private int _yPatchCount;

		/// <summary>
		/// Each entry holds x = start offset and y = length in sprite pixels, measured from the
		/// left for x patches or from the top for y patches; bands are consumed in index order, so
		/// they must be added in increasing, non-overlapping order.
		/// </summary>
		private Vector2[] _xPatches = new Vector2[PatchNum];
		private Vector2[] _yPatches = new Vector2[PatchNum];

		public void ClearPatch()
		{
			_xPatchCount = 0;
			_yPatchCount = 0;
		}

		public void AddXPatch(float pos, float size)
		{
			if (_xPatches.Length <= _xPatchCount) {
				return;
			}

			_xPatches [_xPatchCount].x = pos;
			_xPatches [_xPatchCount].y = size;
			_xPatchCount++;
		}

		public void AddYPatch(float pos, float size)
		{
			if (_yPatches.Length <= _yPatchCount) {
				return;
			}

			_yPatches [_yPatchCount].x = pos;
			_yPatches [_yPatchCount].y = size;
			_yPatchCount++;
		}

		// メッシュを作成
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			// リソースが設定されていない場合
			Sprite overrideSprite = GetOverrideSprite();
			if (overrideSprite == null) {
				return;
			}

			// スプライトのサイズを設定
			Vector2 spriteSize = overrideSprite != null ? new Vector2 (overrideSprite.rect.width, overrideSprite.rect.height) : Vector2.zero;

			// ピクセル境界を考慮してポジションを計算
			int spriteWidth  = Mathf.RoundToInt (spriteSize.x);
			int spriteHeight = Mathf.RoundToInt (spriteSize.y);
			Rect  rect = GetPixelAdjustedRect ();
			Vector4 p = new Vector4( rect.x, rect.y, rect.x + rect.width, rect.y + rect.height);

			// スプライトからUV座標を作成
			Vector4 outer = overrideSprite != null ? DataUtility.GetOuterUV(overrideSprite) : Vector4.zero;
			Color32 color32 = color;

			vh.Clear();

			float xPatchTotalSize = 0;

			for(int i = 0; i < _xPatchCount; i++)
			{
				xPatchTotalSize += _xPatches [i].y;
			}

			// パッチ部分を除く正味のサイズを計算
			float fixSpriteWidth = spriteWidth - xPatchTotalSize;

			float yPatchTotalSize = 0;

			for(int i = 0; i < _yPatchCount; i++)
			{
				yPatchTotalSize += _yPatches [i].y;
			}

			// パッチ部分を除く正味のサイズを計算
			float fixSpriteHeight = spriteHeight - yPatchTotalSize;


			// パッチ部分を除くポジションを算出
			float ratioWidth  = (p.z - p.x - fixSpriteWidth) / (spriteWidth - fixSpriteWidth);
			// The ratios scale every patch length so the stretched bands fill what the fixed parts
			// leave. Example: a sprite 40 high with one y patch (16, 8) in a rect 100 high gives
			// fixed height 32 and ratio (100 - 32) / 8 = 8.5, so the band is drawn 68 units tall.
			float ratioHeight = (p.w - p.y - fixSpriteHeight) / (spriteHeight - fixSpriteHeight);
			// (%) 1px単位に当たるUV
			float onePixelWidthUv  = 1.0f / mainTexture.width;
			float onePixelHeightUv = 1.0f / mainTexture.height;

			// uvMax and uv1 are the quad's position corners and uv2 and uvMin its matching UV
			// corners; all four start at the top-left and advance right and down.
			Vector2 uvMax;
			uvMax.x = p.x;
			uvMax.y = p.w;

			Vector2 uv1, uv2;
			uv2.x = outer.x;
			uv2.y = outer.w;

			uv1.x = p.x;
			uv1.y = p.w;

			Vector2 uvMin;
			uvMin.x = outer.x;
			uvMin.y = outer.w;

			float ox = 0;
			float oy = 0;
			int patchIndexY = 0;
			var isDone = false;
			// Each pass emits one row: a fixed row from oy to the next band's start at one unit
			// per sprite pixel, the band itself, or, once all bands are used, the rest down to the
			// bottom, which ends the loop. In the example the rows are 16, 68 and 16 units tall,
			// taking 16, 8 and 16 sprite pixels.
			while (!isDone) {
				uv1.x = p.x;
				uvMin.x = outer.x;
				uvMax.y = uv1.y;
				uv2.y = uvMin.y;

				if (patchIndexY >= _yPatchCount) {
					isDone = true;
					uv1.y = p.y;
					uvMin.y = outer.y;
				} else {
					var layoutPatch = _yPatches [patchIndexY];
					if (oy >= layoutPatch.x) {
						uv1.y = uvMax.y - (layoutPatch.y * ratioHeight);
						uvMin.y = uv2.y - (layoutPatch.y * onePixelHeightUv);
						patchIndexY++;
					} else {
						uv1.y = uvMax.y - (layoutPatch.x - oy);
						uvMin.y = uv2.y - ((layoutPatch.x - oy) * onePixelHeightUv);
					}
					// Set past the band even after a fixed row, so the next pass sees oy >=
					// layoutPatch.x and draws the band.
					oy = layoutPatch.x + layoutPatch.y;
				}
				// Per band: a fixed column from ox up to its start, then the band widened by
				// ratioWidth.
				for (var i = 0; i < _xPatchCount; i++) {
					var layoutPatch = _xPatches [i];

					uvMax.x = uv1.x;
					uv2.x = uvMin.x;
					uv1.x = uvMax.x + (layoutPatch.x - ox);
					uvMin.x = uv2.x + ((layoutPatch.x - ox) * onePixelWidthUv);

					AddQuad(vh, uvMax, uv1, color32, uv2, uvMin);

					uvMax.x = uv1.x;
					uv2.x = uvMin.x;
					uv1.x = uvMax.x + (layoutPatch.y * ratioWidth);
					uvMin.x = uv2.x + ((layoutPatch.y) * onePixelWidthUv);

					AddQuad(vh, uvMax, uv1, color32, uv2, uvMin);

					ox = layoutPatch.x + layoutPatch.y;

				}

				// The last column ends exactly on the rect's right edge and the sprite's outer UV
				// edge; ox is then reset so the next row restarts from the left.
				uvMax.x = uv1.x;
				uv2.x = uvMin.x;
				uv1.x = p.z;
				uvMin.x = outer.z;
				AddQuad(vh, uvMax, uv1, color32, uv2, uvMin);


				ox = 0;
			}
		}

	}
}
