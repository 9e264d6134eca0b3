/*
 * One row of the ranking list. It is built by CreateObjects or rebound by Duplicate from a copied
 * row, whose children must keep the same order. SetData formats one entry's rank, rank change,
 * name and points. It shows the highlight overlay by comparing the entry's player id with the
 * local player's id as strings.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// ランキングの 1 行 (順位、順位の変動、名前、ポイント)。自分の行はハイライトする
	/// </summary>
	public class LegacyUIRankingItem : LegacyUITableViewItemBase
	{
		public const int Width = 448;
		public const int Height = 80;

		public RankingPointData data;

		private FieldMessageResource _message;
		private LegacyUIRawImage _baseImage;
		private LegacyUIRawImage _mineImage;
		private CustomText _rankText;
		private CustomText _differenceText;
		private CustomText _nameText;
		private CustomText _pointText;

		/// <summary>
		/// Takes no parent; Duplicate sets the parent, GameObject and RectTransform afterwards.
		/// </summary>
		public LegacyUIRankingItem(FieldMessageResource message)
		{
			_message = message;
		}

		public LegacyUIRankingItem(RectTransform parent, FieldMessageResource message)
			: base(parent)
		{
			_message = message;
		}

		public void CreateObjects(LegacyUICreator uiCreator)
		{
			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			_baseImage.SetParent(this.rectTransform);
			_baseImage.SetAnchor(RectTransformAnchor.Center);
			_baseImage.SetColor(new Color(0f, 0f, 0f, 0.4f));
			// The base and highlight both fill the row minus 8, giving 440 by 72. The highlight is
			// created after the base, so it draws over it.
			_baseImage.SetSize(Width - 8, Height - 8);

			_mineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			_mineImage.SetParent(this.rectTransform);
			_mineImage.SetAnchor(RectTransformAnchor.Center);
			_mineImage.SetColor(new Color32(255, 180, 61, 96));
			_mineImage.SetSize(Width - 8, Height - 8);

			// All texts sit on the row's vertical center in 32-high boxes. From left to right:
			// rank at -184, change at -124, name at 4 and points at 164.
			_rankText = CreateText(uiCreator, TextAnchor.MiddleCenter, -184f, 64f, 28);
			_differenceText = CreateText(uiCreator, TextAnchor.MiddleCenter, -124f, 56f, 18);
			_nameText = CreateText(uiCreator, TextAnchor.MiddleLeft, 4f, 200f, 22);
			_pointText = CreateText(uiCreator, TextAnchor.MiddleRight, 164f, 104f, 22);

			SetSize(Width, Height);
		}

		private CustomText CreateText(LegacyUICreator uiCreator, TextAnchor alignment, float x, float width, int fontSize)
		{
			CustomText text = uiCreator.CreateClipRectText();
			text.rectTransform.SetAnchor(RectTransformAnchor.Center);
			text.alignment = alignment;
			text.transform.SetParent(this.rectTransform, false);
			text.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			text.SetFontSize(fontSize);
			text.rectTransform.sizeDelta = new Vector2(width, 32f);
			text.rectTransform.anchoredPosition = new Vector2(x, 0f);
			return text;
		}

		/// <summary>CreateObjects で作った行の複製を受け取る。子の順は CreateObjects と同じ</summary>
		public void Duplicate(RectTransform parent, GameObject res)
		{
			_parent = parent;
			gameObject = res;
			rectTransform = res.GetComponent<RectTransform>();
			rectTransform.SetParent(parent, false);

			int depth = 0;
			Transform t = res.transform;
			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, t.GetChild(depth++).GetComponent<UnityEngine.UI.RawImage>());
			_mineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, t.GetChild(depth++).GetComponent<UnityEngine.UI.RawImage>());
			_rankText = t.GetChild(depth++).GetComponent<CustomText>();
			_differenceText = t.GetChild(depth++).GetComponent<CustomText>();
			_nameText = t.GetChild(depth++).GetComponent<CustomText>();
			_pointText = t.GetChild(depth++).GetComponent<CustomText>();
		}

		public void SetData(RankingPointData data, SaveData saveData)
		{
			this.data = data;
			_rankText.text = data.Rank.ToString();
			// 前回からの変動: 上がれば +n、下がれば -n
			_differenceText.text = data.DifferenceRank > 0 ? "+" + data.DifferenceRank : data.DifferenceRank < 0 ? data.DifferenceRank.ToString() : "-";
			_nameText.text = data.PlayerName;
			_pointText.text = TextUtil.GetNumberTextWithComma(data.Point);
			// The player's id is converted to a string to compare it with the entry's string
			// PlayerId.
			_mineImage.SetActive(data.PlayerId == saveData.GetPlayer().id.ToString());
		}
	}
}
