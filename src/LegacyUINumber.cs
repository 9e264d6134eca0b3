/*
 * Draws the integer _value as a row of digit quads cut from a strip of ten equal cells in the
 * image's texture, with 0 to 9 running left to right. Each setter stores its value and marks the
 * vertices dirty only when the value changes. OnPopulateMesh then lays out the digits from least
 * to most significant, moving left, and CalcDigit decides how many are drawn.
 */
using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUINumber : LegacyUIImage
	{
		private int _value;
		private bool _zeroPadding;

		/// <summary>
		/// Top-left of the 0 cell in texture pixels, with y counted from the top; _baseSize is one
		/// cell's size and also the width of a drawn digit.
		/// </summary>
		private Vector2 _baseUV = Vector2.zero;
		private Vector2 _baseSize = Vector2.zero;
		/// <summary>
		/// Maximum number of digits drawn; a longer value shows only its lowest _digit digits.
		/// </summary>
		private int _digit = 1;
		private LegacyUINumberAnchor _anchor = LegacyUINumberAnchor.Right;

		public void SetBaseUV(Vector2 uv)
		{
			if (_baseUV == uv) {
				return;
			}
			_baseUV = uv;
			SetVerticesDirty ();
		}

		public Vector2 GetBaseUV(){ return _baseUV; }

		public void SetBaseSize(Vector2 size)
		{
			if (_baseSize == size) {
				return;
			}
			_baseSize = size;
			SetVerticesDirty ();
		}

		public Vector2 GetBaseSize() { return _baseSize; }

		public void SetValue(int value)
		{
			if (_value == value) {
				return;
			}
			_value = value;
			SetVerticesDirty ();
		}

		public int GetValue() { return _value; }


		public void SetDigit(int digit)
		{
			if (_digit == digit) {
				return;
			}
			_digit = digit;
			SetVerticesDirty ();
		}

		public int GetDigit() { return _digit; }

		public void SetZeroPadding(bool b)
		{
			if (_zeroPadding == b) {
				return;
			}
			_zeroPadding = b;
			SetVerticesDirty ();
		}

		public bool IsZeroPadding() { return _zeroPadding;  }

		public void SetAnchor(LegacyUINumberAnchor anchor)
		{
			if (_anchor == anchor) {
				return;
			}
			_anchor = anchor;
			SetVerticesDirty ();
		}

		public LegacyUINumberAnchor GetAnchor() { return _anchor; }
	

		// メッシュを作成
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			// リソースが設定されていない場合
			Sprite overrideSprite = GetOverrideSprite();
			if (overrideSprite == null) {
				return;
			}
			
			// スプライトのサイズを設定
			Vector4 border = overrideSprite != null ? DataUtility.GetPadding(overrideSprite) : Vector4.zero;
			Vector2 spriteSize = overrideSprite != null ? new Vector2 (overrideSprite.rect.width, overrideSprite.rect.height) : Vector2.zero;

			// ピクセル境界を考慮してポジションを計算
			Rect rect = GetPixelAdjustedRect ();

			int spriteW = Mathf.RoundToInt(spriteSize.x);
			int spriteH = Mathf.RoundToInt(spriteSize.y);
			var v = new Vector4( border.x / spriteW, border.y / spriteH, (spriteW - border.z) / spriteW, (spriteH - border.w) / spriteH);

			v = new Vector4(rect.x + rect.width * v.x, rect.y + rect.height * v.y, rect.x + rect.width * v.z, rect.y + rect.height * v.w);

			int digit = CalcDigit ();
			int value = _value;

			// UV座標作成
			float texWidth = mainTexture.width;
			float texHeight = mainTexture.height;


			float OneUVw = 1f / texWidth;
			float OneUVh = 1f / texHeight;

			// Flips the top-based y to the bottom-based UV origin.
			float baseUVy = texHeight - _baseUV.y;

			// 1件当たりの横幅
			float incX = rect.width / _digit;


			// Each digit then steps left by incX, the rect width split into _digit equal slots.
			Vector2 posMin = new Vector2(v.x, v.y);
			Vector2 posMax = new Vector2(v.z, v.w);

			Vector2 uvMin, uvMax;
			Color32 color32 = color;

			// Places the least significant digit, which is drawn first. Right puts it at the inset
			// rect's right edge, and Left moves it right by digit - 1 cell widths from the left
			// edge. Center splits the spare width: with width 200, cell 20 and 3 digits, the right
			// edge moves in by (200 - 60) / 2 = 70.
			if (_anchor == LegacyUINumberAnchor.Left) {
				posMin.x = posMin.x + (_baseSize.x * (digit - 1));
				posMax.x = posMin.x + _baseSize.x;
			} else if (_anchor == LegacyUINumberAnchor.Center) {
				float w = posMax.x - posMin.x;
				posMax.x = posMax.x - ((w - _baseSize.x * digit) * 0.5f);
				posMin.x = posMax.x - _baseSize.x;
			} else if (_anchor == LegacyUINumberAnchor.Right) {
				posMin.x = posMax.x - _baseSize.x;
			}


			vh.Clear ();

			for (int i = 0; i < digit; ++i) {

				// value % 10 picks the cell: digit 7 with _baseUV.x 100 and cell width 20 samples
				// pixels 240 to 260.
				int num = value % 10;

				uvMin.x = (_baseUV.x + (_baseSize.x * num)) * OneUVw; 
				uvMin.y = (baseUVy - _baseSize.y) * OneUVh;
				uvMax.x = (_baseUV.x + (_baseSize.x * (num+1))) * OneUVw; 
				uvMax.y = baseUVy * OneUVh;
				AddQuad(vh, posMin, posMax, color32, uvMin, uvMax);

				// 次の桁へ
				value /= 10;

				// 次の位置へ
				posMin.x -= incX;
				posMax.x -= incX;
			}
		}


		private int CalcDigit()
		{
			int digit = 0;
			int value = _value;
			// Counts digits up to _digit. 345 gives 3 (34, 3, 0, then stop) and 0 still gives 1.
			// With zero padding the count is always _digit, so the extra places draw the 0 cell.
			for (int i = 0; i < _digit; ++i) {
				value /= 10;
				digit++;
				// ゼロパディングありの場合は桁数上限まで計算続ける
				if (value < 1  &&  !_zeroPadding) {
					break;
				}
			}

			return digit;
		}
	}
}
