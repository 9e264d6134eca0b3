/*
 * Builds one status row of three texts, or binds the texts of a copied row, then fills them from
 * status data. CreateObjects or Duplicate must run before SetData, because SetData writes to the
 * text fields they set. Duplicate expects the children in the order CreateObjects adds them: name,
 * value, change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	/// <summary>
	/// 鍛冶屋のステータス一覧の 1 行 (項目名、今の値、強化で増える値)。パッシブ行は名前だけ
	/// </summary>
	public class LegacyUIBlackSmithEquipStatusItem : LegacyUITableViewItemBase
	{
		public const int Width = 240;
		public const int Height = 30;

		public UIBlackSmithEquipStatusItemData data;

		private CustomText _nameText;
		private CustomText _valueText;
		private CustomText _changeText;

		public LegacyUIBlackSmithEquipStatusItem()
		{
		}

		public LegacyUIBlackSmithEquipStatusItem(RectTransform parent) : base(parent)
		{
		}

		public void CreateObjects(LegacyUICreator uiCreator)
		{
			// Positions are centers relative to the row's middle: the 120-wide name spans -120 to
			// 0, the value 0 to 60 and the change 60 to 120, which fills the 240 width.
			_nameText = CreateText(uiCreator, TextAnchor.MiddleLeft, 120f, -60f);
			_valueText = CreateText(uiCreator, TextAnchor.MiddleRight, 60f, 30f);
			_changeText = CreateText(uiCreator, TextAnchor.MiddleRight, 60f, 90f);
			SetSize(Width, Height);
		}

		private CustomText CreateText(LegacyUICreator uiCreator, TextAnchor alignment, float width, float x)
		{
			CustomText text = uiCreator.CreateClipRectText();
			text.rectTransform.SetAnchor(RectTransformAnchor.Center);
			text.alignment = alignment;
			text.transform.SetParent(this.rectTransform, false);
			text.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			text.SetFontSize(20);
			text.rectTransform.sizeDelta = new Vector2(width, Height);
			text.rectTransform.anchoredPosition = new Vector2(x, 0f);
			return text;
		}

		public void Duplicate(RectTransform parent, GameObject res)
		{
			this._parent = parent;
			this.gameObject = res;
			this.rectTransform = res.GetComponent<RectTransform>();
			this.rectTransform.SetParent(parent, false);
			Transform t = res.transform;
			_nameText = t.GetChild(0).GetComponent<CustomText>();
			_valueText = t.GetChild(1).GetComponent<CustomText>();
			_changeText = t.GetChild(2).GetComponent<CustomText>();
		}

		public void SetData(UIBlackSmithEquipStatusItemData data, FieldMessageResource message)
		{
			this.data = data;
			_nameText.text = data.name;
			// Only value rows show the numbers; other rows hide them but still set their texts.
			bool isValue = data.valueType == UIBlackSmithEquipStatusItemData.ValueType.Value;
			_valueText.gameObject.SetActive(isValue);
			_changeText.gameObject.SetActive(isValue);
			_valueText.text = data.baseValue.ToString();
			SetChangeValue(data.changeValue, message);
		}

		/// <summary>増える値。0 なら出さない、減るときは赤</summary>
		public void SetChangeValue(int value, FieldMessageResource message)
		{
			// Example: 3 shows "+3", -2 shows "-2", and 0 shows nothing.
			_changeText.text = value == 0 ? string.Empty : (value > 0 ? "+" + value : value.ToString());
			// Zero also gets the green color, but its text is empty.
			_changeText.color = value < 0 ? Color.red : new Color32(120, 255, 120, 255);
		}
	}
}
