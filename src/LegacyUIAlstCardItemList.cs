/*
 * Builds a sliding-in, scrolling list of every master card, marking each card as owned or not and
 * as in the selected deck or not. A fixed pool of ShowItemNum rows is reused while the list
 * scrolls, and UpdateItem binds each data entry to a row. In ShowCard mode a tap selects one card
 * and reports it. In EditDeck mode taps add or remove cards on an editing deck built from the
 * selected inventory deck. After each change the row buttons are recomputed from that deck's
 * membership and completeness.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

namespace Briletro
{
	public class LegacyUIAlstCardItemList : IUIAnimationLoop, LegacyUITableViewListener
	{
		public enum ListMode : int {
			ShowCard = 0,
			EditDeck = 1
		}
		public delegate void OnPointerUpInShowCardMode(AlstCardStatusData data);
		/// <summary>
		/// Called on a row tap in ShowCard mode with that row's data. If it is unset, the row is
		/// still highlighted, but _selectCardID is not updated.
		/// </summary>
		public OnPointerUpInShowCardMode showCardModeCallBack;

		const float Width = 552f;
		const float Height = 636f;
		const int ScrollAreaWidth = 512;
		const int ScrollAreaHeight = 512;
		/// <summary>
		/// The number of row objects created, and the count that every per-row loop walks.
		/// </summary>
		const int ShowItemNum = 8;

		ListMode _mode;

		MasterAlstCardData _master;
		AlstCardInventory _alstCardInventory;
		AlstCardDeck _editingDeck;
		/// <summary>
		/// Inventory deck slot. It starts at 0, and SetSelectDeckIndex accepts only 0 to 2.
		/// </summary>
		int _selectDeckIndex;
		/// <summary>
		/// The selection follows this card id rather than a row, so a reused row re-highlights the
		/// right card.
		/// </summary>
		int _selectCardID;

        FieldMessageResource _messageResource;
		UICanvas _uiCanvas;
		LegacyUICreator _uiCreator;

		LegacyUIAnimationObjectNew _leftMenuObject;
		LegacyUIMenuWindow _window;
		LegacyUIListBase <AlstCardStatusData, LegacyUIAlstCardItem> _cardList;


		public LegacyUIAlstCardItemList(
			FieldMessageResource message,
			UICanvas uiCanvas,
			LegacyUICreator uiCreator,
			AlstCardInventory alstCardInventory,
			MasterAlstCardData masterAlstCardData
		)
		{
			_messageResource = message;
			_uiCanvas = uiCanvas;
			_uiCreator = uiCreator;
			_alstCardInventory = alstCardInventory;
			_master = masterAlstCardData;


			_leftMenuObject = new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, "ItemList");
			_leftMenuObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			_leftMenuObject.SetActive(false);
			_leftMenuObject.SetLoopObject(this);
			_leftMenuObject.SetSize(Width, Height);
			_leftMenuObject.SetAnchor(RectTransformAnchor.Center);

			_window = new LegacyUIMenuWindow(_leftMenuObject.GetTransform(), _uiCreator);
			_window.SetSize(Width, Height);
			_window.SetTitle("TODO:カードリスト");

			_cardList = new LegacyUIListBase<AlstCardStatusData, LegacyUIAlstCardItem>(_leftMenuObject.GetTransform(), "ScrollArea");
			_cardList.CreateScrollAreaObject(
				LegacyUIScrollbar.ScrollDirection.Vertical,
				ScrollAreaWidth,
				84,
				ScrollAreaWidth,
				ScrollAreaHeight,
				this,
				uiCreator
			);
			_cardList.updateItemCallBack = UpdateItem;
			_cardList.SetReuse(true);
			_cardList.ClearData();
			CreateMenuItems(ShowItemNum);
			CreateMenuData();

			// _mode is set to EditDeck first because SetListMode returns early when the mode is
			// unchanged; this makes the ShowCard branch run.
			_mode = ListMode.EditDeck;
			SetListMode(ListMode.ShowCard);
			_cardList.InitList();
		}
		
		public void Update()
		{
			_cardList.Update();
		}
		
		public void Destroy()
		{
			if(_cardList != null)
			{
				_cardList.ClearData();
				_cardList.Destroy();
				_cardList = null;
			}
			if(_leftMenuObject != null)
			{
				_leftMenuObject.Destroy();
				_leftMenuObject = null;
			}
		}



		void CreateMenuItems(int num)
		{
			_cardList.CreateMenuItems(num);

			RectTransform contentRect = _cardList.GetContentRectTransform();
			for(int i = 0; i < num; i++)
			{
				LegacyUIAlstCardItem i_item;
				// Only row 0 is built from scratch. Each later row wraps an Instantiate clone of
				// row 0's GameObject, so every row shares its layout.
				if(i < 1)
				{
					i_item = new LegacyUIAlstCardItem(contentRect, _messageResource);
					i_item.CreateObjects(_uiCreator);
				}
				else
				{
					GameObject i_clone = UnityEngine.Object.Instantiate(_cardList.GetItem(0).gameObject);
					i_item = new LegacyUIAlstCardItem(_messageResource);
					i_item.Duplicate(contentRect, i_clone);
				}
				_cardList.AddScrollItem(i_item);
			}
		}



		void CreateMenuData()
		{
			// Adds one entry per master record, in master order. isSet comes from the inventory
			// check for _selectDeckIndex, which is still 0 when the constructor runs.
			for(int i = 0; i < _master.records.Length; i++)
			{
				AlstCardStatusData i_data = new AlstCardStatusData(_master.records[i]);
				if(_alstCardInventory.IsHave(_master.records[i].id))
				{
					i_data.isHave = true;
				}
				else
				{
					i_data.isHave = false;
				}
				if(_alstCardInventory.IsSetByIndex(_master.records[i].id, _selectDeckIndex))
				{
					i_data.isSet = true;
				}
				else
				{
					i_data.isSet = false;
				}
				_cardList.AddData(i_data);
			}
		}



		// _selectedDeckIndexに依存した表示データをリフレッシュするときに使用
		void RefleshListDataBySelectedDeckIndex()
		{
			for(int i = 0, i_end = _cardList.GetDataCount(); i < i_end; i++)
			{
				AlstCardStatusData i_data = _cardList.GetData(i);
				// Membership comes from _editingDeck, not the inventory, so _editingDeck must be
				// assigned before this runs.
				if(_editingDeck.GetIsContainsByCardID(i_data.cardID))
				{
					i_data.isSet = true;
				}
				else
				{
					i_data.isSet = false;
				}
			}
		}



		/// <summary>
		/// A card in the deck gets Remove. Any other card gets Invisible once the deck reports
		/// complete, and Set otherwise.
		/// </summary>
		void RefleshButtonTypeInDeckEditMode()
		{
			bool i_isDeckCompleted = _editingDeck.GetIsDeckCompleted();
			for(int i = 0; i < ShowItemNum; i++)
			{
				LegacyUIAlstCardItem i_item = _cardList.GetItem(i);
				if(i_item.GetData().isSet)
				{
					i_item.SetButtonType(LegacyUIAlstCardItem.ButtonType.Remove);
				}
				else
				{
					if(i_isDeckCompleted)
					{
						i_item.SetButtonType(LegacyUIAlstCardItem.ButtonType.Invisible);
					}
					else
					{
						i_item.SetButtonType(LegacyUIAlstCardItem.ButtonType.Set);
					}
				}
			}
		}

		// APIs	==========================================
		public void SetListMode(ListMode mode)
		{
			if(_mode == mode)
			{
				return;
			}

			_mode = mode;

			switch(_mode)
			{
			case ListMode.ShowCard:
				for(int i = 0; i < ShowItemNum; i++)
				{
					LegacyUIAlstCardItem i_item = _cardList.GetItem(i);
					if(i_item.GetData() == null)
					{
						continue;
					}
					_cardList.GetItem(i).SetButtonType(LegacyUIAlstCardItem.ButtonType.ShowCard);
				}
				break;
			case ListMode.EditDeck:
				// Entering edit mode rebuilds the editing deck from the inventory slot, so any
				// changes held in the previous editing deck are dropped.
				_editingDeck = new AlstCardDeck(_alstCardInventory.Decks[_selectDeckIndex]);
				RefleshListDataBySelectedDeckIndex();
				bool i_isDeckCompleted = _editingDeck.GetIsDeckCompleted();
				for(int i = 0; i < ShowItemNum; i++)
				{
					LegacyUIAlstCardItem i_item = _cardList.GetItem(i);
					AlstCardStatusData i_data = i_item.GetData();
					if(i_data == null)
					{
						continue;
					}
					if(i_data.isSet)
					{
						i_item.SetButtonType(LegacyUIAlstCardItem.ButtonType.Remove);
					}
					else
					{
						if(i_isDeckCompleted)
						{
							i_item.SetButtonType(LegacyUIAlstCardItem.ButtonType.Invisible);
						}
						else
						{
							i_item.SetButtonType(LegacyUIAlstCardItem.ButtonType.Set);
						}
					}
				}
				break;
			}
		}
		


		// ListModeを全ModeでShowCardに設定したうえで使用
		// ShowCardMode以外ではしっかり影響度を調べて差分更新ないし全更新すべき
		public void SetSelectDeckIndex(int index)
		{
			// Out-of-range indexes and the current index are ignored; for example, index 3 returns
			// at once and keeps the old deck.
			if(index < 0 || 3 <= index)
			{
				return;
			}
			if(_selectDeckIndex == index)
			{
				return;
			}

			_selectDeckIndex = index;
			_editingDeck = new AlstCardDeck(_alstCardInventory.Decks[_selectDeckIndex]);
			RefleshListDataBySelectedDeckIndex();

			// ShowCard buttons don't depend on deck membership, so only edit mode needs its
			// buttons recomputed.
			if(_mode == ListMode.EditDeck)
			{
				RefleshButtonTypeInDeckEditMode();
			}
		}



		public void SetPosition(float x, float y)
		{
			_leftMenuObject.SetPosition(x, y);
		}



		public Vector2 GetSize()
		{
			return _leftMenuObject.GetSize();
		}



		/// <summary>
		/// ShowCard mode always reports complete, so only an edit in progress can report
		/// incomplete.
		/// </summary>
		public bool GetIsDeckEditCompleted()
		{
			if(_mode == ListMode.ShowCard)
			{
				return true;
			}
			return _editingDeck.GetIsDeckCompleted();
		}



		public bool GetIsDeckEdited()
		{
			// _editingDeck stays null until edit mode is entered or the deck index changes.
			if(_editingDeck == null)
			{
				return false;
			}

			return _editingDeck.GetIsDifference(_alstCardInventory.Decks[_selectDeckIndex]);
		}



		public AlstCardDeck GetEditedDeck()
		{
			return _editingDeck;
		}



		public int GetEditedDeckIndex()
		{
			return _selectDeckIndex;
		}



		public void OnPointerDown(PointerEventData e, int viewIndex)
		{
		}



		public void OnPointerUp(PointerEventData e, int viewIndex)
		{
			for(int i = 0, i_end = ShowItemNum; i < i_end; i++)
			{
				if(_cardList.GetItem(i).GetPushedButtonFlag(e))
				{
					SoundManager.PlaySE(1004);
					// In ShowCard mode the pressed row becomes the only selected row.
					if(_mode == ListMode.ShowCard)
					{
						for(int j = 0; j < ShowItemNum; j++)
						{
							if(j == i)
							{
								LegacyUIAlstCardItem i_item = _cardList.GetItem(j);
								i_item.SetIsSelected(true);
								if(showCardModeCallBack != null)
								{
									AlstCardStatusData i_data = i_item.GetData();
									showCardModeCallBack(i_data);
									_selectCardID = i_data.cardID;
								}
							}
							else
							{
								_cardList.GetItem(j).SetIsSelected(false);
							}
						}
					}
					else if(_mode == ListMode.EditDeck)
					{
						LegacyUIAlstCardItem i_item = _cardList.GetItem(i);
						AlstCardStatusData i_data = i_item.GetData();
						LegacyUIAlstCardItem.ButtonType i_type = i_item.GetButtonType();
						// Set adds the card and Remove takes it out; any other button type leaves
						// the deck unchanged.
						if(i_type == LegacyUIAlstCardItem.ButtonType.Set)
						{
							_editingDeck.AddCardByCardID(i_item.GetData().cardID);
							i_data.isSet = true;
						}
						else if(i_type == LegacyUIAlstCardItem.ButtonType.Remove)
						{
							_editingDeck.RemoveCardByCardID(i_item.GetData().cardID);
							i_data.isSet = false;
						}

						// Every row is refreshed because one add can complete the deck, which
						// turns the other rows' Set buttons into Invisible.
						RefleshButtonTypeInDeckEditMode();
					}
				}
			}
		}



		/// <summary>
		/// showIndex is a row in the pool and allIndex is an entry in the full data list.
		/// </summary>
		public void UpdateItem(int showIndex, int allIndex)
		{
			LegacyUIAlstCardItem i_item = _cardList.GetItem(showIndex);
			AlstCardStatusData i_data = _cardList.GetData(allIndex);
			i_item.SetData(i_data);

			if(_mode == ListMode.ShowCard)
			{
				if(i_data.cardID != _selectCardID)
				{
					i_item.SetIsSelected(false);
				}
				else
				{
					i_item.SetIsSelected(true);
				}
			}
			else if(_mode == ListMode.EditDeck)
			{
				bool i_isDeckCompleted = _editingDeck.GetIsDeckCompleted();
				// Every row is given a button type here, since a reused row otherwise keeps
				// whatever type it last had.
				if(i_data.isSet)
				{
					i_item.SetButtonType(LegacyUIAlstCardItem.ButtonType.Remove);
				}
				else
				{
					if(i_isDeckCompleted)
					{
						i_item.SetButtonType(LegacyUIAlstCardItem.ButtonType.Invisible);
					}
					else
					{
						i_item.SetButtonType(LegacyUIAlstCardItem.ButtonType.Set);
					}
				}
			}
		}



		//	IUIAnimationLoop	============================================================
		public void StartOpenAnimation()
		{
			// The open and close animations, and the flag for whether one is running, belong to
			// the sliding container that holds the window and the list.
			_leftMenuObject.StartOpenAnimation();
		}

		public void StartCloseAnimation()
		{
			_leftMenuObject.StartCloseAnimation();
		}

		public bool IsAnimation()
		{
			return _leftMenuObject.IsAnimation();
		}

		public void UpdateLoopAnimation(float t)
		{
			_cardList.UpdateLoopAnimation(t);
		}
	}
}
