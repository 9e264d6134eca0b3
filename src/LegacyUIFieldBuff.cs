/*
 * Renders one row of a buff list in a 160 by 40 cell: a 32-pixel icon cut from a shared atlas, a
 * name line and a colored countdown. A row is built either by CreateObjects or by Duplicate, which
 * wraps an existing object whose children are already in place. One of the two must run before
 * SetBuff. SetBuff maps the buff's ability parameter to an icon type, formats the name and stores
 * the data object, so UpdateBuff can later refresh only the time from that same object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LegacyUIFieldBuff : LegacyUITableViewItemBase
	{
		public const int Width = 160;

		public const int Height = 40;

		private FieldMessageResource _message;

		private LegacyUIRawImage _iconImage;

		private CustomText _nameText;

		private CustomText _timeText;

		private FieldBuffIconType _buffType;

		private UIFieldBuffData _buffData;

		public LegacyUIFieldBuff(FieldMessageResource message)
		{
			_message = message;
		}

		public LegacyUIFieldBuff(RectTransform parent, FieldMessageResource message)
			: base(parent)
		{
			_message = message;
			rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
		}

		/// <summary>
		/// Children are parented in the order icon, time text, name text. Duplicate reads them back
		/// by that child index, so reordering here breaks duplicated rows.
		/// </summary>
		public void CreateObjects(LegacyUICreator uiCreator)
		{
			Object resource = UIResource.getResource(UIResource.NUM.LOGO_BISHAMON);
			_iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			_iconImage.SetParent(rectTransform);
			_iconImage.SetAnchor(RectTransformAnchor.TopLeft);
			_iconImage.SetImage(resource);
			_iconImage.SetPosition(16f, -16f);
			_timeText = uiCreator.CreateClipRectText();
			_timeText.rectTransform.SetAnchor(RectTransformAnchor.TopRight);
			_timeText.alignment = TextAnchor.UpperRight;
			_timeText.transform.SetParent(rectTransform, false);
			_timeText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_timeText.SetFontSize(20);
			Vector2 sizeDelta = new Vector2(66f, 22f);
			_timeText.rectTransform.sizeDelta = sizeDelta;
			// With the 66 by 22 size this gives an anchored position of (-33, -30) from the
			// top-right anchor.
			_timeText.rectTransform.anchoredPosition = new Vector2(0f - sizeDelta.x * 0.5f, -(19f + sizeDelta.y * 0.5f));
			_nameText = uiCreator.CreateClipRectText();
			_nameText.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
			_nameText.alignment = TextAnchor.UpperLeft;
			_nameText.transform.SetParent(rectTransform, false);
			_nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_nameText.SetFontSize(15);
			Vector2 sizeDelta2 = new Vector2(264f, 22f);
			_nameText.rectTransform.sizeDelta = sizeDelta2;
			_nameText.rectTransform.anchoredPosition = new Vector2(32f + _nameText.GetWidth() * 0.5f, -(2f + _nameText.GetHeight() * 0.5f));
			SetSize(160f, 40f);
		}

		/// <summary>
		/// Adopts res as this row's object instead of building new children. res is expected to
		/// come from a row set up by CreateObjects, since the three children are fetched by
		/// position.
		/// </summary>
		public void Duplicate(RectTransform parent, GameObject res)
		{
			_parent = parent;
			gameObject = res;
			rectTransform = res.GetComponent<RectTransform>();
			rectTransform.SetParent(parent, false);
			int childIndex = 0;
			Transform transform = res.transform;
			_iconImage = new LegacyUIRawImage(transform.GetChild(childIndex++).GetComponent<RawImage>());
			_timeText = transform.GetChild(childIndex++).GetComponent<CustomText>();
			_nameText = transform.GetChild(childIndex++).GetComponent<CustomText>();
		}

		public RectTransform GetTransform()
		{
			return rectTransform;
		}

		public override void SetSize(float _width, float _height)
		{
			base.SetSize(_width, _height);
		}

		public void SetBuff(UIFieldBuffData itemData)
		{
			// The name prefers the multiplier over the additive value; see GetBuffName.
			_buffType = GetIconType(itemData.abilityEffect.targetParam);
			_nameText.text = GetBuffName(_buffType, itemData.abilityEffect.mul1, itemData.abilityEffect.add2, _message);
			// Any buff type other than BondBuff, including unlisted values, reads its time from
			// fieldBuff.
			switch (itemData.buffType)
			{
			case UIFieldBuffData.BuffType.BondBuff:
				SetBuffValue(itemData.bondBuff.remainingTimeSec);
				break;
			case UIFieldBuffData.BuffType.FieldBuff:
			default:
				SetBuffValue(itemData.fieldBuff.remainingTimeSec);
				break;
			}
			_buffData = itemData;
		}

		/// <summary>
		/// Sets the icon and time directly without touching the name text or the stored data, so a
		/// later UpdateBuff still uses whatever SetBuff last stored.
		/// </summary>
		public void SetBuffType(FieldBuffIconType type, int buffTime)
		{
			_buffType = type;
			SetBuffValue(buffTime);
		}

		/// <summary>
		/// Reads remainingTimeSec again from the object passed to SetBuff, so it shows a new value
		/// only if that object has been changed elsewhere. Until SetBuff has run, _buffData is
		/// null.
		/// </summary>
		public void UpdateBuff()
		{
			switch (_buffData.buffType)
			{
			case UIFieldBuffData.BuffType.BondBuff:
				SetBuffValue(_buffData.bondBuff.remainingTimeSec);
				break;
			case UIFieldBuffData.BuffType.FieldBuff:
			default:
				SetBuffValue(_buffData.fieldBuff.remainingTimeSec);
				break;
			}
		}

		private void SetBuffValue(int buffTime)
		{
			// The atlas holds 16 icons of 32 pixels per row, starting at pixel row 496. For icon
			// type 17, x = 1 * 32 = 32 and y = 496 + 1 * 32 = 528.
			int x = (int)_buffType % 16 * 32;
			int y = 496 + (int)_buffType / 16 * 32;
			// Time above 30 seconds is drawn white, 11 to 30 seconds in a second tint, and 10 or
			// less in a third.
			if (buffTime > 30)
			{
				_timeText.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
			}
			else if (buffTime > 10)
			{
				_timeText.color = new Color32(byte.MaxValue, 210, 107, byte.MaxValue);
			}
			else
			{
				_timeText.color = new Color32(byte.MaxValue, 95, 63, byte.MaxValue);
			}
			string text;
			// Units switch at one day, two hours and two minutes, using integer division. For
			// example, 5400 seconds is below 7200, so it shows 5400 / 60 = 90 through message 931.
			// Values of 86400 or more show whole days through message 929.
			if (buffTime >= 86400)
			{
				text = TextUtil.Replace(_message.fieldMessage.GetMessage(929), (buffTime / 86400).ToString());
			}
			else if (buffTime >= 7200)
			{
				text = TextUtil.Replace(_message.fieldMessage.GetMessage(930), (buffTime / 3600).ToString());
			}
			else if (buffTime >= 120)
			{
				text = TextUtil.Replace(_message.fieldMessage.GetMessage(931), (buffTime / 60).ToString());
			}
			else
			{
				text = TextUtil.Replace(_message.fieldMessage.GetMessage(932), buffTime.ToString());
			}
			_timeText.text = text;
			// The icon cell is reselected on every time update, so a type change made through
			// SetBuffType shows at once.
			_iconImage.SetUVPixel(x, y, 32, 32);
			_iconImage.SetSize(32f, 32f);
		}

		/// <summary>
		/// Maps an ability parameter to its icon. Parameters not listed fall back to ExpUp.
		/// </summary>
		public static FieldBuffIconType GetIconType(AbilityEffectParameter type)
		{
			FieldBuffIconType result = FieldBuffIconType.ExpUp;
			switch (type)
			{
			case AbilityEffectParameter.BattleExp:
				result = FieldBuffIconType.ExpUp;
				break;
			case AbilityEffectParameter.StartNonBattleBuff:
				result = FieldBuffIconType.MoneyUp;
				break;
			case AbilityEffectParameter.BattleRewardItem:
				result = FieldBuffIconType.RewardItemUp;
				break;
			case AbilityEffectParameter.PhysicalAttack:
				result = FieldBuffIconType.AttackUp;
				break;
			case AbilityEffectParameter.PhysicalDefense:
				result = FieldBuffIconType.DefenseUp;
				break;
			case AbilityEffectParameter.MagicAttack:
				result = FieldBuffIconType.MagicAttackUp;
				break;
			case AbilityEffectParameter.MagicDefense:
				result = FieldBuffIconType.MagicDefenseUp;
				break;
			case AbilityEffectParameter.FireAttack:
				result = FieldBuffIconType.FireAttackUp;
				break;
			case AbilityEffectParameter.WaterAttack:
				result = FieldBuffIconType.WaterAttackUp;
				break;
			case AbilityEffectParameter.WindAttack:
				result = FieldBuffIconType.WindAttackUp;
				break;
			case AbilityEffectParameter.EarthAttack:
				result = FieldBuffIconType.EarthAttackUp;
				break;
			case AbilityEffectParameter.EtherAttack:
				result = FieldBuffIconType.EtherAttackUp;
				break;
			case AbilityEffectParameter.PrimaMateriaAttack:
				result = FieldBuffIconType.PrimaMateriaAttackUp;
				break;
			case AbilityEffectParameter.FireDefense:
				result = FieldBuffIconType.FireDefenseUp;
				break;
			case AbilityEffectParameter.WaterDefense:
				result = FieldBuffIconType.WaterDefenseUp;
				break;
			case AbilityEffectParameter.WindDefense:
				result = FieldBuffIconType.WindDefenseUp;
				break;
			case AbilityEffectParameter.EarthDefense:
				result = FieldBuffIconType.EarthDefenseUp;
				break;
			case AbilityEffectParameter.EtherDefense:
				result = FieldBuffIconType.EtherDefenseUp;
				break;
			case AbilityEffectParameter.PrimaMateriaDefense:
				result = FieldBuffIconType.PrimaMateriaDefenseUp;
				break;
			}
			return result;
		}

		/// <summary>
		/// Each icon type owns two consecutive message IDs: 3901 + 2 * type for a multiplier and
		/// 3902 + 2 * type for an additive value, so type 3 uses 3907 or 3908. A positive mul wins
		/// over add. If neither is positive, the name is empty.
		/// </summary>
		public static string GetBuffName(FieldBuffIconType buffType, int mul, int add, FieldMessageResource message)
		{
			string result;
			if (mul > 0)
			{
				result = TextUtil.Replace(message.fieldMessage.GetMessage(3901 + (int)buffType * 2), mul.ToString());
			}
			else if (add > 0)
			{
				result = TextUtil.Replace(message.fieldMessage.GetMessage(3902 + (int)buffType * 2), add.ToString());
			}
			else
			{
				result = string.Empty;
			}
			return result;
		}
	}
}
