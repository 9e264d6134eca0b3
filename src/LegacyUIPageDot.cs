/*
 * Renders one dot per page in a horizontal row, drawing the current page with the other half of
 * the same sprite. SetPages and SetCurrentPage store the state and mark the vertices dirty, and
 * OnPopulateMesh rebuilds the row from it.
 */
using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIPageDot : LegacyUIImage
	{
		//ページの数とか現在のページの数とかもってる
		private int _pages;
		private int _currentPage;
		private bool _visibleSinglePage = true;

		public void SetPages(int pages)
		{
			// Negative counts become 0, and the current page is re-clamped against the new count.
			_pages = Mathf.Max(pages, 0);
			SetCurrentPage(_currentPage);
		}
		
		public int GetPages()
		{
			return _pages;
		}
		
		public void SetCurrentPage(int page)
		{
			// Only the upper bound is clamped: page 5 with 3 pages becomes 2, and with 0 pages the
			// result is -1, so no dot matches in OnPopulateMesh.
			_currentPage = Mathf.Min(page, _pages - 1);
			SetVerticesDirty();
		}
		
		public int GetCurrentPage()
		{
			return _currentPage;
		}
		
		public void SetVisibleSinglePage(bool b)
		{
			// Stored without marking the mesh dirty, so it takes effect on the next rebuild.
			_visibleSinglePage = b;
		}
		
		public bool IsVisibleSinglePage()
		{
			return _visibleSinglePage;
		}

		// メッシュを作成
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			// リソースが設定されていない場合
			Sprite overrideSprite = GetOverrideSprite();
			if (overrideSprite == null) {
				return;
			}
			
			// With single-page display off, zero or one page returns before any quad is added.
			if (!_visibleSinglePage && _pages <= 1) {
				return;
			}
			
			// スプライトのサイズを設定
			Vector4 border = overrideSprite != null ? DataUtility.GetPadding(overrideSprite) : Vector4.zero;
			Vector2 spriteSize = overrideSprite != null ? new Vector2 (overrideSprite.rect.width, overrideSprite.rect.height) : Vector2.zero;
			
			// ピクセル境界を考慮してポジションを計算
			Rect rect = GetPixelAdjustedRect();
			
			// (%) スプライトを囲む線
			int spriteW = Mathf.RoundToInt(spriteSize.x);
			int spriteH = Mathf.RoundToInt(spriteSize.y);
			Vector4 v = new Vector4( border.x / spriteW, border.y / spriteH, (spriteW - border.z) / spriteW, (spriteH - border.w) / spriteH);
			
			// 実際にスプライトを囲む線を作成
			v = new Vector4(rect.x + rect.width * v.x, rect.y + rect.height * v.y, rect.x + rect.width * v.z, rect.y + rect.height * v.w);
			
			// (%) BorderならX座標のみを使用
			float border_x = border.x * 0.5f;
			// (%) スプライト半分の幅に当たるUV
			float onePixelOfUv = 0.5f * spriteSize.x / mainTexture.width;
			
			// 垂直線間の幅
			float height_w = rect.width / _pages;
			
			// アトラスUV
			Vector4 outer = overrideSprite != null ? DataUtility.GetOuterUV (overrideSprite) : Vector4.zero;
			
			// UV座標作成
			Vector2 posMin = new Vector2(v.x, v.y);
			Vector2 posMax = new Vector2(v.z, v.w);
			Vector2 uvMin, uvMax;
			Color32 color32 = color;
			
			// Dot slots are rect width / _pages apart, and the first dot's width becomes one slot
			// plus border.x * (_pages - 2). For example, a 120-wide rect with 3 pages and no
			// padding gives 40-wide dots at 0, 40 and 80.
			posMin.x -= border_x * (_pages - 2);
			posMax.x += border_x * (_pages - 2);
			
			// 最大の幅
			posMax.x -= height_w * (_pages - 1);
			
			vh.Clear();
			
			for (int i = 0; i < _pages; ++i) {
				uvMin.x = outer.x; 
				uvMin.y = outer.y;
				uvMax.x = outer.z; 
				uvMax.y = outer.w;
				
				// Non-current dots sample the left half of the sprite and the current dot samples
				// the right half.
				if (i == _currentPage) {
					uvMin.x += onePixelOfUv;
				} else {
					uvMax.x -= onePixelOfUv;
				}
				
				AddQuad(vh, posMin, posMax, color32, uvMin, uvMax);
				
				// 次の位置へ
				posMin.x += height_w;
				posMax.x += height_w;
			}
		}
	}
}
