/*
 * Draws a row of small rank images for a limit-break count. CreateObjects builds the images under
 * a parent, or Duplicate wraps existing children, and the setters then recolor, resize, anchor or
 * move all of them together. SetRareRank decides which images show, which sprite region each one
 * uses and where each one sits. It stores the rank, so a later SetPosition keeps the same slot
 * order. The base position and margin are shared by both methods.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUILimitBreakRank 
	{
		/// <summary>
		/// 最大数を5前提でコードを書いている
		/// </summary>
		public const int RareRankMax = 5;
		/// <summary>
		/// リミット用なので[RareRankMax]よりすくないかも
		/// </summary>
		private LegacyUIRawImage[] _rareRankImages;
		/// <summary>
		/// Last clamped rank from SetRareRank. Image i is drawn at slot (i + this value) mod the
		/// image count.
		/// </summary>
		private int _rareRankIndex;
		/// <summary>
		/// Base position for slot 0, taken from the first image in Duplicate or set by SetPosition.
		/// </summary>
		private Vector2 _position;

		public LegacyUILimitBreakRank() : this(RareRankMax)
		{
		}

		/// <summary>
		/// リミット表示の配置のマージン
		/// </summary>
		private float _margin = 12;

		public LegacyUILimitBreakRank(int rareRankCapacity)
		{
			// The capacity fixes how many images CreateObjects or Duplicate fill. Every setter
			// loops over all of them and expects each one to exist.
			_rareRankImages = new LegacyUIRawImage[rareRankCapacity];
		}

		/// <summary>
		/// リミット表示分のパーツ作成
		/// </summary>
		public void CreateObjects(Transform parent, LegacyUICreator uiCreator)
		{
			const int rareWidth = 24;
			const int rareHeight = 24;
			var rareResource = UIResource.getResource(UIResource.NUM.LOGO_RES_START);

			for (var i = 0; i < _rareRankImages.Length; i++) {
				var limitBreakImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);

				limitBreakImage.SetParent(parent);
				limitBreakImage.SetImage(rareResource);
				limitBreakImage.SetSize(rareWidth, rareHeight);

				_rareRankImages[i] = limitBreakImage;
			}
		}
		
		/// <summary>
		/// Wraps consecutive children of trans, starting at childIndex, and advances childIndex
		/// past them, so the caller can pass the same counter to the next part.
		/// </summary>
		public void Duplicate(Transform trans, ref int childIndex)
		{
			for (var i = 0; i < _rareRankImages.Length; i++) {
				_rareRankImages[i] = new LegacyUIRawImage(trans.GetChild(childIndex++).GetComponent<RawImage>());
			}

			// The first image's anchored position becomes the base that SetRareRank later uses for
			// placement.
			_position = _rareRankImages[0].GetRectTransform().anchoredPosition;
		}

		public void Destroy()
		{
			for (var i = 0; i < _rareRankImages.Length; i++) {
				if (_rareRankImages[i] == null) {
					continue;
				}

				_rareRankImages[i].Destroy();
				_rareRankImages[i] = null;
			}
		}

		/// <summary>
		/// リミットのランクをUIに反映する。
		/// </summary>
		/// <param name="rareRank">リミットランク</param>
		/// <param name="maxRareRank">リミットの最大数</param>
		public void SetRareRank(int rareRank, int maxRareRank)
		{
			rareRank = Mathf.Clamp(rareRank, 0, _rareRankImages.Length);
			// Both values are clamped to the image count, so a max of 0 hides every image.
			maxRareRank = Mathf.Clamp(maxRareRank, 0, _rareRankImages.Length);

			_rareRankIndex = rareRank;

			for (var i = 0; i < _rareRankImages.Length; i++) {
				var limitBreakImage = _rareRankImages[i];
				// With five images, rank 2 and max 4: images 0 and 1 take slots 2 and 3 and get
				// the unreached sprite, image 2 takes slot 4 and is hidden, and images 3 and 4
				// take slots 0 and 1 and get the reached sprite.
				var limitBreakRank = (i + _rareRankIndex) % _rareRankImages.Length;

				// リミットの最大数に収まっていない場合は非表示にする
				if (limitBreakRank >= maxRareRank) {
					limitBreakImage.SetActive(false);
					continue;
				}

				// リミットが上ったらキューブをUV変更してリミットが上ったことを表示
				if (limitBreakRank < rareRank) {
					limitBreakImage.SetUVPixel(927, 136, 24, 24);
				}
				else if (limitBreakRank < maxRareRank) {
					limitBreakImage.SetUVPixel(416, 840, 24, 24);
				}

				// リミットの最大数によって位置変更
				limitBreakImage.SetPosition(_position.x + (limitBreakRank * _margin), _position.y);
				limitBreakImage.SetActive(true);
			}
		}

		/// <summary>
		/// レアリティ部品の個々の色変更
		/// </summary>
		public void SetColor(Color baseColor)
		{
			for (var i = 0; i < _rareRankImages.Length; i++) {
				_rareRankImages[i].SetColor(baseColor);
			}
		}

		/// <summary>
		/// レアリティ部品の個々のαを設定
		/// </summary>
		/// <param name="alpha"> [0...1]</param>
		public void SetAlphaColor(float alpha)
		{
			for (var i = 0; i < _rareRankImages.Length; i++) {
				_rareRankImages[i].SetAlphaColor(alpha);
			}
		}


		/// <summary>
		/// X,Y座標を指定してRareImageを変更
		///
		/// 引数省略不可
		/// </summary>
		public void SetPosition(float x, float y)
		{
			_position.x = x;
			_position.y = y;

			for (var i = 0; i < _rareRankImages.Length; i++) {
				// Uses the same slot mapping as SetRareRank, so moving the row keeps each image at
				// its slot. Visibility is left unchanged.
				var limitBreakRank = (i + _rareRankIndex) % _rareRankImages.Length;
				_rareRankImages[i].SetPosition(x + (limitBreakRank * _margin), y);
			}
		}

		/// <summary>
		/// レアリティ部品の個々のサイズ設定
		/// </summary>
		public void SetSize(float size)
		{
			for (var i = 0; i < _rareRankImages.Length; i++) {
				_rareRankImages[i].SetSize(size, size);
			}
		}

		public void SetMargin(float margin)
		{
			// Only stored. It takes effect at the next SetRareRank or SetPosition.
			_margin = margin;
		}

		public float GetMargin()
		{
			return _margin;
		}

		/// <summary>
		/// レアリティ部品の個々のアンカー設定
		///
		///  Topや Centerを指定
		///
		///  デフォルトはLeft
		/// </summary>
		public void SetAnchor(RectTransformAnchor anchor)
		{
			for (var i = 0; i < _rareRankImages.Length; i++) {
				_rareRankImages[i].SetAnchor(anchor);
			}
		}
	}
}
