/*
 * Builds a fixed stack of seven row buttons once, then fills them from an equipment item's slots
 * and shows only as many rows as there are slots. Update polls the rows and passes the first
 * pushed row's data to pointerUpCallBack. Selection is kept per row in the data list, and enable
 * state per button. UpdateItemList must run before Update or the selection calls have any rows to
 * act on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 鍛冶屋で装備のスロットを並べる一覧。1 行が 1 スロット (空き・未開放・はめたコアの名前)
	/// </summary>
	public class LegacyUIBlackSmithEquipSlotItemList : LegacyUIObjectBase
	{
		public delegate void OnPointerUpCallBack(UIBlackSmithEquipSlotItemData data);

		/// <summary>
		/// Slots beyond this count are never shown.
		/// </summary>
		private const int SlotMax = 7;
		private const float RowWidth = 448f;
		private const float RowHeight = 48f;

		public OnPointerUpCallBack pointerUpCallBack;

		private FieldMessageResource _message;
		private List<UIBlackSmithEquipSlotItemData> _dataList = new List<UIBlackSmithEquipSlotItemData>();
		private LegacyUIRawImageButton[] _rows = new LegacyUIRawImageButton[SlotMax];
		private bool _enableControl = true;

		public LegacyUIBlackSmithEquipSlotItemList(RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator)
			: base(parent, "EquipSlotList")
		{
			_message = message;
			SetSize(RowWidth, RowHeight * SlotMax);
			for (int i = 0; i < SlotMax; i++)
			{
				LegacyUIRawImageButton row = new LegacyUIRawImageButton(uiCreator);
				row.SetParent(_rectTransform);
				// Each row is 4 units shorter than its 48-unit slot, which leaves a gap between
				// rows.
				row.SetSizeAndColliderSize(RowWidth, RowHeight - 4f);
				// Centers the stack on the parent: with 7 rows of 48, row 0 sits at y 144 and row
				// 6 at y -144.
				row.SetPosition(0f, RowHeight * (SlotMax * 0.5f - i - 0.5f));
				row.SetActive(false);
				_rows[i] = row;
			}
		}

		/// <summary>装備のスロットを行にする</summary>
		public void UpdateItemList(UniqueItemData uniqueItemData, MasterDatas masterDatas, Inventory inventory)
		{
			_dataList.Clear();
			// A null slot array counts as empty, which hides every row.
			ItemSlotData[] slots = uniqueItemData.itemSlotDatas ?? new ItemSlotData[0];
			for (int i = 0; i < slots.Length && i < SlotMax; i++)
			{
				UIBlackSmithEquipSlotItemData data = new UIBlackSmithEquipSlotItemData();
				data.allIndex = i;
				data.slotIndex = i;
				data.slotType = slots[i].slotType;
				data.slotOpened = slots[i].opened;
				// A uniqueId of 0 means nothing is attached; any other value is looked up in the
				// bag.
				data.slotAttachItem = slots[i].uniqueId != 0L ? inventory.bag.GetItemData(slots[i].uniqueId) : null;
				ItemData attach = data.slotAttachItem != null ? data.slotAttachItem.GetItemData(masterDatas) : null;
				// An empty slot, or an attachment whose item data is not found, gets an empty
				// name.
				data.passiveName = attach != null ? attach.name : string.Empty;
				_dataList.Add(data);
			}
			for (int i = 0; i < SlotMax; i++)
			{
				_rows[i].SetActive(i < _dataList.Count);
				if (i < _dataList.Count) UpdateRow(i);
			}
		}

		private void UpdateRow(int index)
		{
			UIBlackSmithEquipSlotItemData data = _dataList[index];
			LegacyUIRawImageButton row = _rows[index];
			// Unopened slots show a dash, and an opened empty slot shows an empty name.
			row.SetText(data.slotOpened ? data.passiveName : "-");
			// Selection wins over the open state: a selected row is orange, an open one white, and
			// an unopened one gray.
			row.SetBaseColor(data.selected ? (Color)new Color32(255, 180, 61, 255) : data.slotOpened ? Color.white : UIGlobal.GRAYOUT_COLOR);
		}

		public void Update()
		{
			if (!_enableControl) return;
			for (int i = 0; i < _dataList.Count; i++)
			{
				// Only the first pushed row is handled per call, and its flag is cleared so the
				// same press does not fire again.
				if (!_rows[i].GetPushedFlag()) continue;
				_rows[i].ClearPushedStatus();
				if (pointerUpCallBack != null) pointerUpCallBack(_dataList[i]);
				break;
			}
		}

		public void SetSelectedByIndex(bool b, int index)
		{
			for (int i = 0; i < _dataList.Count; i++)
			{
				// Matches on allIndex, which equals the row position in UpdateItemList.
				if (_dataList[i].allIndex != index) continue;
				_dataList[i].selected = b;
				UpdateRow(i);
			}
		}

		/// <summary>行は全部見えているので戻す位置は無い</summary>
		public void SetPrevScrollPosition()
		{
			for (int i = 0; i < _dataList.Count; i++) UpdateRow(i);
		}

		public override void SetEnableControl(bool b)
		{
			_enableControl = b;
			for (int i = 0; i < SlotMax; i++) _rows[i].SetEnableControl(b);
		}

		public void TotalizedEnableStatedChanged(bool enable)
		{
			// While SetEnableControl(false) is in force, the rows stay disabled whatever enable
			// says.
			for (int i = 0; i < SlotMax; i++) _rows[i].SetEnableControl(enable && _enableControl);
		}
	}
}
