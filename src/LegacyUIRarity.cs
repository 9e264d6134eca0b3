/*
 * Shows a fixed row of five rarity images. CreateObjects builds them under a parent, or Duplicate
 * wraps existing children, and each setter acts on all five together. SetRareRank shows the first
 * n images and hides the rest, and SetAwaken picks one sprite region for every image based on the
 * awaken state. SetPosition lays the images out left to right using the margin. No position or
 * rank is kept, so the layout must be reapplied after SetMargin.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIRarity 
	{
		/// <summary>
		/// 最大数を5前提でコードを書いている
		/// </summary>
		public const int RareRankMax = 5;
		private readonly LegacyUIRawImage[] _rareRankImages = new LegacyUIRawImage[RareRankMax];

		/// <summary>
		/// レアリティ表示５つ分の配置のマージン
		///
		/// この大きさでマージンをとる
		/// </summary>
		private float _margin = 12;

		public LegacyUIRarity()
		{
		}

		/// <summary>
		/// レアリティ表示５つ分のパーツ作成
		/// </summary>
		public void CreateObjects(Transform parent, LegacyUICreator uiCreator)
		{
			const int rareWidth = 24;
			const int rareHeight = 24;
			var rareResource = UIResource.getResource(UIResource.NUM.LOGO_RES_START);

			for (var i = 0; i < _rareRankImages.Length; i++) {
				var rarityImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);

				rarityImage.SetParent(parent);
				rarityImage.SetImage(rareResource);
				rarityImage.SetSize(rareWidth, rareHeight);

				_rareRankImages[i] = rarityImage;
			}
		}

		/// <summary>
		/// Consumes five consecutive children of trans, starting at childIndex, and leaves
		/// childIndex just past them.
		/// </summary>
		public void Duplicate(Transform trans, ref int childIndex)
		{
			for (var i = 0; i < _rareRankImages.Length; i++) {
				_rareRankImages[i] = new LegacyUIRawImage(trans.GetChild(childIndex++).GetComponent<RawImage>());
			}
		}

		public void Destroy()
		{
			for (var i = 0; i < _rareRankImages.Length; i++)
			{
				if (_rareRankImages[i] == null)
				{
					continue;
				}

				_rareRankImages[i].Destroy();
				_rareRankImages[i] = null;
			}
		}

		/// <summary>
		/// レアリティの数を指定すると、先頭からその数だけ表示し、残りは非表示にする
		///
		/// 引数省略不可
		/// </summary>
		public void SetRareRank(int rareRank)
		{
			// A rank of 7 clamps to 5 and shows all images, while -1 clamps to 0 and hides all of
			// them.
			rareRank = Mathf.Clamp(rareRank, 0, _rareRankImages.Length);

			for (var i = 0; i < rareRank; i++)
			{
				_rareRankImages[i].SetActive(true);
			}

			for (var i = rareRank; i < _rareRankImages.Length; i++) {
				_rareRankImages[i].SetActive(false);
			}
		}

		public void SetAwaken(ItemAwakenType awakenType)
		{
			// ItemAwakenType.None gets one sprite region, and every other value shares a second
			// one.
			switch (awakenType) {
			case ItemAwakenType.None:
				for (var i = 0; i < _rareRankImages.Length; i++) {
					_rareRankImages[i].SetUVPixel(927, 136, 24, 24);
				}

				break;

			default:
				for (var i = 0; i < _rareRankImages.Length; i++) {
					_rareRankImages[i].SetUVPixel(888, 336, 24, 24);
				}

				break;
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
			for (var i = 0; i < _rareRankImages.Length; i++) {
				// Image i sits i margins to the right of x, so with a margin of 12 the fifth image
				// is 48 to the right. Hidden images keep their positions.
				_rareRankImages[i].SetPosition(x + (i * _margin), y);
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
			// Only stored. The images move at the next SetPosition.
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
