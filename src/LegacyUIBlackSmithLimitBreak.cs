/*
 * Builds and drives a limit-break indicator made of a nine-patch base strip, a text label and four
 * mark images, all positioned relative to the base. CreateObject builds these parts from the
 * common and localized textures. Duplicate instead binds to an existing copy, finding the parts by
 * child order. Either one must run before any other call. SetLimitBreak shows or hides the parts
 * and picks each mark's texture area, and SetColor tints every part.
 */
using UnityEngine;

namespace Briletro {
	public class LegacyUIBlackSmithLimitBreak {
		private const int MaxLimitBreak = 4;

		private LegacyUIRawImage _uiLimitBreakTextImage;
		private LegacyUIRawImage _uiLimitBreakBaseImage;
		/// <summary>
		/// Fixed at MaxLimitBreak entries, and SetLimitBreak and SetColor loop over its length, so
		/// no more than four marks are ever shown, however large max is.
		/// </summary>
		private LegacyUIRawImage[] _uiLimitBreakImage =
			new LegacyUIRawImage[MaxLimitBreak];


		public void CreateObject(Transform parent, LegacyUICreator uiCreator) {
			UnityEngine.Object commonResource = UIResource.getResource(
							UIPreset.GetCommonTexture());
			UnityEngine.Object localizeResource = UIResource.getResource(
							UIPreset.GetLocalizeTexture());

			// LimitBreakのベースイメージ
			_uiLimitBreakBaseImage = new LegacyUIRawImage(
							LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
			_uiLimitBreakBaseImage.SetParent(parent);
			_uiLimitBreakBaseImage.SetAnchor(RectTransformAnchor.UpperLeft);
			_uiLimitBreakBaseImage.SetImage(commonResource);
			_uiLimitBreakBaseImage.SetSize(170, 24);
			_uiLimitBreakBaseImage.SetUVPixel(848, 328, 40, 32);
			// 横幅を変えてもそこまで伸ばさないようにする設定
			_uiLimitBreakBaseImage.SetNinePatchBorder(16, 0, 16, 0);

			// "限界突破"の文字  LimitBreakTextはベースイメージの子にする
			_uiLimitBreakTextImage = new LegacyUIRawImage(
							LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			// The text and the marks are children of the base, so they move with the base when
			// SetPosition moves it.
			_uiLimitBreakTextImage.SetParent(_uiLimitBreakBaseImage.GetRectTransform());
			_uiLimitBreakTextImage.SetAnchor(RectTransformAnchor.Center);
			_uiLimitBreakTextImage.SetImage(localizeResource);
			_uiLimitBreakTextImage.SetSize(80, 24);
			_uiLimitBreakTextImage.SetUVPixel(512, 232, 80, 24);
			_uiLimitBreakTextImage.SetPosition(-35, 4);

			// 限界突破のマークを表示   LimitBreakImageはベースイメージの子にする
			for (int i = 0; i < MaxLimitBreak; i++) {
				LegacyUIRawImage image = new LegacyUIRawImage(
							LegacyUIRawImage.ImageType.ClipRect, uiCreator);
				_uiLimitBreakImage[i] = image;

				image.SetParent(_uiLimitBreakBaseImage.GetRectTransform());
				image.SetAnchor(RectTransformAnchor.Center);
				image.SetImage(commonResource);
				image.SetSize(24, 24);
				// The marks sit 16 px apart from the base's centre: x = 10, 26, 42 and 58. Each
				// mark is 24 px wide, so neighbouring marks overlap by 8 px.
				image.SetPosition(10 + i * 16, 4);
			}
		}

		public void Duplicate(Transform trans, ref int child_index) {
			// The base is taken from trans at child_index. The index is then advanced through the
			// ref, so the caller can bind the next sibling after this one.
			Transform child_tf = trans.GetChild(child_index++);

			_uiLimitBreakBaseImage = new LegacyUIRawImage(child_tf.GetComponent<UnityEngine.UI.RawImage>());
			RectTransform base_rt   = _uiLimitBreakBaseImage.GetRectTransform();

			int idx = 0;

			// The children must be in the same order CreateObject parents them: the text at child
			// 0, then the four marks at children 1 to 4.
			_uiLimitBreakTextImage = new LegacyUIRawImage(base_rt.GetChild(idx++).GetComponent<UnityEngine.UI.RawImage>());

			for (int i = 0; i < MaxLimitBreak; i++) {
				LegacyUIRawImage base_image = new LegacyUIRawImage(
							base_rt.GetChild(idx++).GetComponent<UnityEngine.UI.RawImage>());
				_uiLimitBreakImage[i] = base_image;
			}
		}

		public void SetPosition(int x, int y) {
			_uiLimitBreakBaseImage.SetPosition(x, y);
		}


		public void SetLimitBreak(int now, int max) {
			SetLimitBreak(now, max, false);
		}


		public void SetLimitBreak(int now, int max, bool levelUp) {
			// When max is 0, the base and the text are hidden. The mark loop below still runs, and
			// "max > i" is false for every i, so all marks are hidden as well.
			if (max == 0) {
				// 限界突破出来ない場合は表示しない
				_uiLimitBreakBaseImage.SetActive(false);
				_uiLimitBreakTextImage.SetActive(false);
			} else {
				_uiLimitBreakBaseImage.SetActive(true);
				_uiLimitBreakTextImage.SetActive(true);
			}

			for (int i = 0; i < _uiLimitBreakImage.Length; i++) {
				// Example with now = 2, max = 3 and levelUp = true: marks 0 and 1 get the 488
				// area; mark 2 gets 464 and is then overwritten with 440; mark 3 is hidden.
				if (max > i) {
					if (i < now) {
						_uiLimitBreakImage[i].SetUVPixel(488, 288, 24, 24);
					} else {
						_uiLimitBreakImage[i].SetUVPixel(464, 288, 24, 24);
					}
					if (levelUp) {
						// The level-up area replaces only the mark at index now, and only when now
						// is below max. If now is at or past max, no mark changes.
						if (i == now) {
							_uiLimitBreakImage[i].SetUVPixel(440, 288, 24, 24);
						}
					}
					_uiLimitBreakImage[i].SetActive(true);
				} else {
					_uiLimitBreakImage[i].SetActive(false);
				}
			}
		}

		public void SetColor(Color baseColor) {
			_uiLimitBreakBaseImage.SetColor(baseColor);
			_uiLimitBreakTextImage.SetColor(baseColor);
			for (int i = 0; i < _uiLimitBreakImage.Length; i++) {
				_uiLimitBreakImage[i].SetColor(baseColor);
			}
		}
	}
}
