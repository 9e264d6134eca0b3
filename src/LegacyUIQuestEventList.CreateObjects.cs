/*
 * Builds the list's child objects: a pool of row views, the filter and sort buttons, fixed offsets
 * for the scroll area and the active-quest panel, and the empty-list text. The constructor runs
 * the first three steps once, SetPosition reruns LocateObjects, and UpdateItemList calls
 * CreateList after it has added the rows.
 */
using UnityEngine;

namespace Briletro {

	// 作成関連
	public partial class LegacyUIQuestEventList {

		private void CreateMenuItems(int num) {
			_scrollArea.CreateMenuItems(num);

			RectTransform contentTransform = _scrollArea.GetContentRectTransform();

			for (int i = 0; i < num; i++) {
				LegacyUIQuestEventListItem _item;
				// Only row 0 is built through the UI creator. Later rows clone its GameObject, so
				// row 0 must already be added to the scroll area, at the end of the first pass,
				// before GetItem(0) is read.
				if (i < 1) {
					_item = new LegacyUIQuestEventListItem(contentTransform, _message);
					_item.CreateObjects(_uiCreator);
				}
				else {
					GameObject go = GameObject.Instantiate<GameObject>(_scrollArea.GetItem(0).gameObject);
					_item = new LegacyUIQuestEventListItem(_message);
					_item.Duplicate(contentTransform, go);
				}
				_scrollArea.AddScrollItem(_item);
				_item.gameObject.SetActive(false);
			}
		}

		private void CreateButtons() {
			// Creates ButtonIndexMax buttons, so both button index constants must stay below it.
			_window.CreateButtons(ButtonIndexMax);
			_window.SetButton(ButtonIndexFilter, LegacyUIMenuWindow.ButtonType.Normal, _message.fieldMessage.GetMessage(604));
			_window.SetButtonSize(ButtonIndexFilter, 128);
			_window.SetButtonPosition(ButtonIndexFilter, 20.0f);

			_window.SetButton(ButtonIndexSort, LegacyUIMenuWindow.ButtonType.Normal, _message.fieldMessage.GetMessage(602));
			_window.SetButtonSize(ButtonIndexSort, 128);
			_window.SetButtonPosition(ButtonIndexSort, 150.0f);
		}

		private void LocateObjects() {
			float menuItemY = -30f;
			_scrollArea.SetPosition(0, menuItemY);
			_activeWindow.SetPosition(0, -26f);
		}

		private void CreateList() {
			_scrollArea.InitList();

			// メッセージ・ボタンを表示する場所の初期化
			_scrollArea.ShowEmptyText(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EMPTY_EVENT_QUEST), _uiCreator);
		}
	}
}
