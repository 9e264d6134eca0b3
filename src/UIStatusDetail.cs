/*
 * Shows a character's status figures as a vertically scrolling list of labelled values, placed by
 * hand in a pool of reusable item views. The constructor builds the scroll area and ScrollItemNum
 * item views. SetStatus rebuilds the data list, puts every entry at a fixed position and sizes the
 * content to fit. The scroll list then calls UpdateItem whenever it needs an entry copied into a
 * view slot. SetSize changes only the scroll area's height; its width stays at ScrollAreaWidth.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro{
	//ステータスビュー
	public class UIStatusDetail : LegacyUITableViewListener
	{
		public const int ScrollAreaWidth = 490;
		public const int ScrollAreaHeight = 470;

		/// <summary>
		/// Gaps kept above and below the scroll area within the height passed to SetSize.
		/// </summary>
		const float HeaderSize = 5;
		const float FooterSize = 75;

		/// <summary>
		/// 18 view items, one for each data entry SetStatus adds.
		/// </summary>
		public const int ScrollItemNum = (int)StatusType.Max;

		/// <summary>
		/// Horizontal step to the right-hand column and vertical step between rows in SetStatus.
		/// </summary>
		const float ItemOffsetX = 255;
		const float ItemOffsetY = 53;

		/// <summary>
		/// Used here only for its count through Max. SetStatus selects values through
		/// LegacyUIStatusWindow.StatusType.
		/// </summary>
		public enum StatusType
		{
			TotalPower = 0,
			Exp,
			NextExp,
			HitPoint,
			Attack,
			Defense,
			MagicAttack,
			MagicDefense,
			AttackFire,
			AttackWater,
			AttackEarth,
			AttackWind,
			DefenseFire,
			DefenseWater,
			DefenseEarth,
			DefenseWind,
			DamageLimit,
			AttackCountLimit,
			Max,
		}

		private StatusMenuContext	_context;

		private GameObject			_gameObject;
		private RectTransform		_rectTransform;
		private LegacyUIListBase<UIProfileItemData, UIProfileItem>	_scrollArea;
		
		public UIStatusDetail(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator)
		{
			_context = context;

			_gameObject = new GameObject("StatusDetail");
			_rectTransform = _gameObject.AddComponent<RectTransform>();
			_rectTransform.SetParent(parent, false);
			// Stretches over the whole parent; a zero sizeDelta keeps it exactly the parent's
			// size.
			_rectTransform.SetAnchor(RectTransformAnchor.Full);
			_rectTransform.sizeDelta = new Vector2(0, 0);

			_scrollArea = new LegacyUIListBase<UIProfileItemData, UIProfileItem>(_rectTransform, "ScrollArea");
			_scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, 170, 40, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
			_scrollArea.SetAnchor(RectTransformAnchor.Top);
			// The list calls UpdateItem to fill a view slot from a data entry.
			_scrollArea.updateItemCallBack = UpdateItem;

			_scrollArea.SetReuse(true);
			CreateMenuItems(ScrollItemNum, uiCreator);
		}
		
		public void Destroy()
		{
			if( _scrollArea != null ){
				_scrollArea.Destroy();
				_scrollArea = null;
			}
			
			// DestroyImmediate removes the root at once, after the scroll area has released its
			// own objects.
			if (_gameObject != null) {
				GameObject.DestroyImmediate(_gameObject);
				_gameObject = null;
			}
		}
		
		public void CreateMenuItems(int num, LegacyUICreator uiCreator)
		{
			_scrollArea.CreateMenuItems(num);
			
			RectTransform content = _scrollArea.GetContentRectTransform();
			for (int i = 0; i < num; ++i) {
				UIProfileItem item;

				// Only the first view is built from scratch. The rest are clones of its GameObject
				// wrapped through Duplicate, so they inherit its layout.
				if(i<1){
					item = new UIProfileItem(content);
					item.CreateObjects(uiCreator);
				}
				else{
					GameObject res = GameObject.Instantiate( _scrollArea.GetItem(0).gameObject );
					item = new UIProfileItem();
					item.Duplicate(content, res);
				}

				// Alignment is set on every item, clones included.
				item.SetAlignment(TextAnchor.MiddleRight);

				_scrollArea.AddScrollItem(item);
			}
		}

		public void Update()
		{
			_scrollArea.Update();
		}
		
		public void SetSize(float width, float height)
		{
			// The width argument is ignored. Example: height 566 gives a scroll area 566 - 5 - 75
			// = 486 high, placed at y = -5 - 243 = -248 from the top anchor, so its top edge sits
			// 5 below the parent's top.
			_scrollArea.SetScrollAreaAndScrollbarSize(ScrollAreaWidth, height - HeaderSize - FooterSize);
			_scrollArea.SetPosition(0, -HeaderSize - _scrollArea.GetScrollAreaSize().y * 0.5f);
		}

		public void SetActive(bool b)
		{
			_gameObject.SetActive(b);
		}

		public void SetStatus(CharacterStatus characterStatus, LegacyUICreator uiCreator)
		{
			int index = 0;

			// x is the left column. y is the first row of the two-column block, which starts with
			// hit points.
			const float x = 55;
			float y = -203;
			int line = 0;
			float endY = 0;

			// Clearing first lets SetStatus be called repeatedly without piling up entries. index
			// then runs from 0 to 17 in call order.
			_scrollArea.ClearData();
			
			{
				// The three summary rows sit at y -24, -77 and -130, one ItemOffsetY apart, with
				// their values pushed out to 340.
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.TotalPower, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_TOTAL_POWER), characterStatus);
				data.SetPosition(x, -24);
				data.SetValueOffset(340, 0);
			}

			{
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.Exp, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_STATUS_EXP), characterStatus);
				data.SetPosition(x, -24 - 53);
				data.SetValueOffset(340, 0);
				
			}
			
			{
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.NextExp, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_MSG_STATUS_NEXT_EXP), characterStatus);
				data.SetPosition(x, -24 - 53*2);
				data.SetValueOffset(340, 0);
			}
			
			{
				// Hit points take row 0 at y -203. In the paired rows below, an attack figure sits
				// on the left at x 55 and the matching defense on the right at x 310.
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.HitPoint, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_HP), characterStatus);
				data.SetPosition(x, y);			}

			line ++;

			{
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.Attack, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_DETAIL_ATTACK), characterStatus);
				data.SetPosition(x, y - ItemOffsetY * line);
			}
			
			{
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.Defense, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_DETAIL_DEFENSE), characterStatus);
				data.SetPosition(x + ItemOffsetX, y - ItemOffsetY * line);

			}

			line ++;
			
			{
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.MagicAttack, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_DETAIL_MAGIC_ATTACK), characterStatus);
				data.SetPosition(x, y - ItemOffsetY * line);
			}
			
			{
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.MagicDefense, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_DETAIL_MAGIC_DEFENSE), characterStatus);
				data.SetPosition(x + ItemOffsetX, y - ItemOffsetY * line);

			}
			
			line ++;

			{
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.AttackFire, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_DETAIL_FIRE_ATTACK), characterStatus);
				data.SetPosition(x, y - ItemOffsetY * line);
			}
			
			{
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.DefenseFire, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_DETAIL_FIRE_DEFENSE), characterStatus);
				data.SetPosition(x + ItemOffsetX, y - ItemOffsetY * line);
			}
			
			line ++;

			{
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.AttackWater, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_DETAIL_WATER_ATTACK), characterStatus);
				data.SetPosition(x, y - ItemOffsetY * line);
			}
			
			{
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.DefenseWater, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_DETAIL_WATER_DEFENSE), characterStatus);
				data.SetPosition(x + ItemOffsetX, y - ItemOffsetY * line);
			}
			
			line ++;

			{
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.AttackEarth, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_DETAIL_EARTH_ATTACK), characterStatus);
				data.SetPosition(x, y - ItemOffsetY * line);
			}
			
			{
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.DefenseEarth, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_DETAIL_EARTH_DEFENSE), characterStatus);
				data.SetPosition(x + ItemOffsetX, y - ItemOffsetY * line);
			}
			
			line ++;

			{
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.AttackWind, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_DETAIL_WIND_ATTACK), characterStatus);
				data.SetPosition(x, y - ItemOffsetY * line);
			}
			
			{
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.DefenseWind, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_DETAIL_WIND_DEFENSE), characterStatus);
				data.SetPosition(x + ItemOffsetX, y - ItemOffsetY * line);
			}

			line ++;

			{
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.DamageLimit, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_DETAIL_DAMAGE_LIMIT), characterStatus);
				data.SetPosition(x, y - ItemOffsetY * line);
				data.SetValueOffset(200, 0);
			}
			
			{
				line ++;
				
				UIProfileItemData data = CreateData(index++, LegacyUIStatusWindow.StatusType.AttackCountLimit, _context.message.statusMenuMessage.GetMessage(StatusMenuMsgNo.STATUS_MENU_DETAIL_ATTACK_LIMIT), characterStatus);
				data.SetPosition(x, y - ItemOffsetY * line);
				data.SetValueOffset(200, 0);

				// Content height is the last entry's depth plus 40: |-627 - 40| = 667.
				endY = MathHelper.Abs(data.pos.y - 40);
			}

			// Content width matches ScrollAreaWidth (490).
			_scrollArea.SetContentSize(490, endY);
			
			_scrollArea.InitListSpecify();
		}

		/// <summary>
		/// Builds one entry with comma-grouped value text and a default value offset of 100, then
		/// appends it to the list, so call order fixes each entry's place in the data. Callers
		/// adjust position and offset on the returned entry.
		/// </summary>
		private UIProfileItemData CreateData(int allIndex, LegacyUIStatusWindow.StatusType statusType, string name, CharacterStatus characterStatus)
		{
			UIProfileItemData data = new UIProfileItemData();
			data.allIndex = allIndex;
			data.name = name;
			data.value = (TextUtil.GetNumberTextWithComma(LegacyUIStatusWindow.GetStatusValue(characterStatus, statusType)));
			data.SetValueOffset(100, 0);
			_scrollArea.AddData(data);
			
			return data;
		}

		/// <summary>
		/// startIndex picks the view slot and allIndex the data entry. Every field is rewritten
		/// because the slot may last have shown another entry.
		/// </summary>
		public void UpdateItem(int startIndex, int allIndex)
		{
			UIProfileItem item	= _scrollArea.GetItem(startIndex);
			UIProfileItemData data	= _scrollArea.GetData(allIndex);
			
			item.SetName(data.name);
			item.SetValue(data.value);
			item.SetPosition2(data.pos.x, data.pos.y);
			item.SetBaseOffset(data.valueOffset.x, data.valueOffset.y);
		}

		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}
		
		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
		}
		
		public void UpdateLoopAnimation(float t)
		{
			_scrollArea.UpdateLoopAnimation(t);
		}
	}
}
