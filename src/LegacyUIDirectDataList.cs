/*
 * Shows a list window that scrolls and slides in, with rows taken from UIDirectData entries, up to
 * four footer buttons and single selection of rows. The constructor builds an animated container,
 * then a menu window and a vertical scroll area inside it. It fills the scroll area with five
 * reusable item buttons and binds UpdateItem to paint a data row onto a button. Callers supply
 * rows through UpdateData, show the buttons they need, and call Update each frame to dispatch
 * filter, sort and special presses. OnPointerUp maps a tap back to its data row through the
 * button's tag and reports it through pointerUpNumberCallBack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
	/// <summary>
	/// UIDirectDataを入力とするリスト
	/// </summary>
	public class LegacyUIDirectDataList : IUIAnimationLoop, LegacyUITableViewListener
	{
		/// <summary>
		/// Chooses what pointerUpNumberCallBack receives: the row's allIndex for Index, or the
		/// row's tag for Tag.
		/// </summary>
		public enum ReturnType
		{
			Index,
			Tag,
		}

		public delegate void OnPointerUpCallBack(UIDirectData itemData, LegacyUIItemButton.PushedButtonType pushedButtonType);
		public delegate void OnPointerUpNumberCallBack(int value);
		public delegate void OnPointerUpSelectedCallBack(UIDirectData itemData);
		public delegate void OnPointerUpDeselectionCallBack(UIDirectData itemData, bool selected);	// 選択解除実行
		public delegate void OnPointerUpSortButtonCallBack();
		public delegate bool ParentBool();
		
		public delegate void OnPointerUpSpecialButtonCallBack();

		public OnPointerUpCallBack pointerUpCallBack = null;
		// argument: value
		public OnPointerUpNumberCallBack pointerUpNumberCallBack = null;

		// 親が処理中か？
		public ParentBool isParentBusy = null;

		public const int Width = 552;
		public const int Height = 636;
		public const int ScrollAreaWidth = 512;
		public const int ScrollAreaHeight = 512;

		/// <summary>
		/// These are slots in the window's button array. ButtonIndexMax is the count passed to
		/// CreateButtons, so every index must stay below it.
		/// </summary>
		const int ButtonIndexCancel = 0;
		const int ButtonIndexFilter = 1;
		const int ButtonIndexSort = 2;
		const int ButtonIndexSpecialAction = 3;

		const int ButtonIndexMax = 4;

		LegacyUIMenuWindow _window;
		FieldMessageResource _message = null;
		MasterDatas _masterDatas = null;
		LegacyUICreator _uiCreator;
		LegacyUIListBase<UIDirectData, LegacyUIItemButton> _scrollArea;
		LegacyUIAnimationObjectNew _animObject;

		public OnPointerUpSelectedCallBack pointerUpSelectedCallBack = null;
		public OnPointerUpDeselectionCallBack pointerUpDeselectionCallBack = null;

		public OnPointerUpSortButtonCallBack pointerUpFilterButtonCallBack = null;
		public OnPointerUpSortButtonCallBack pointerUpSortButtonCallBack = null;

		public OnPointerUpSpecialButtonCallBack pointerUpSpecialButtonCallBack = null;

		ItemSortType _sortType;

		/// <summary>
		///  pointerUpXxxxCallBack でセットするIDについて、インデックスで返すかタグで返すか
		/// </summary>
		public ReturnType returnType = ReturnType.Index;

		// 除外されたItemの配列
		int[] _filterList = new int[0];

		/// <summary>
		/// Sound effect id that Update plays when the special action button is pressed.
		/// SetCancelSpecialAction switches it to 1001, the same id Close plays.
		/// </summary>
		public int	SpecialActionSound = 1004;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LegacyUIDirectDataList(UICanvas uiCanvas, FieldMessageResource message, MasterDatas masterDatas, LegacyUICreator uiCreator)
		{
			_message = message;
			_masterDatas = masterDatas;
			_uiCreator = uiCreator;

			// Every other part is parented to this container's transform, so the slide animations,
			// the position and the size apply to the whole list.
			_animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "ItemList");
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			_animObject.SetAnchor(RectTransformAnchor.TopLeft);
			_animObject.SetActive(false);

			// This object can serve as the container's loop object because it is an
			// IUIAnimationLoop; UpdateLoopAnimation passes the phase on to the scroll area.
			_animObject.SetLoopObject(this);

			RectTransform animRectTransform = _animObject.GetTransform();

			_window = new LegacyUIMenuWindow(animRectTransform, uiCreator); 

			_scrollArea = new LegacyUIListBase<UIDirectData, LegacyUIItemButton>(animRectTransform, "ScrollArea");

			// The scroll area must exist before CreateMenuItems runs, because that method adds
			// buttons to its content transform.
			_scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, 136, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
			_scrollArea.updateItemCallBack = UpdateItem;
			_scrollArea.SetReuse(true);
			CreateMenuItems(5);

			CreateButtons();

			SetSize(Width, Height);
		}

		/// <summary>
		/// 破棄処理
		/// </summary>
		public void Destroy()
		{
			if (_scrollArea != null) {
				_scrollArea.Destroy();
				_scrollArea = null;
			}

			if (_animObject != null) {
				_animObject.Destroy();
				_animObject = null;
			}
		}

		/// <summary>
		/// Builds num item buttons. The first is made from scratch, and each later one is an
		/// Instantiate copy of button 0's game object. So num must be at least 1, and button 0 must
		/// be added to the scroll area before the loop reaches index 1.
		/// </summary>
		public void CreateMenuItems(int num)
		{
			// スクロールエリアオブジェクト生成
			_scrollArea.CreateMenuItems(num);

			RectTransform contentTransform = _scrollArea.GetContentRectTransform();

			for (int i = 0; i < num; i++) {
				LegacyUIItemButton btn = null;
				if (i < 1) {
					//ひとつめは、一から作る
					btn = new LegacyUIItemButton(contentTransform, _message);
					btn.CreateObjects(_uiCreator);
				} else {
					//残りは最初のやつから複製
					GameObject dbl = UnityEngine.Object.Instantiate(_scrollArea.GetItem(0).gameObject);
					btn = new LegacyUIItemButton(_message);
					btn.Duplicate(contentTransform, dbl);
				}
				_scrollArea.AddScrollItem(btn);
			}
		}

		/// <summary>
		/// メニュー戻る、OK、キャンセルボタン生成
		/// </summary>
		void CreateButtons()
		{
			// All four buttons start hidden, and the SetXxxActive methods or
			// SetCancelSpecialAction reveal them. The special action button has an empty label
			// until SetSpecialButtonName or SetCancelSpecialAction sets one.
			_window.CreateButtons(ButtonIndexMax);
			_window.SetButton(ButtonIndexFilter, LegacyUIMenuWindow.ButtonType.Normal, _message.fieldMessage.GetMessage(604));
			_window.GetButton(ButtonIndexFilter).gameObject.SetActive(false);
			_window.SetButtonSize(ButtonIndexFilter, 152f);
			_window.SetButtonPosition(ButtonIndexFilter, 0);

			_window.SetButton(ButtonIndexSort, LegacyUIMenuWindow.ButtonType.Normal, _message.fieldMessage.GetMessage(602));
			_window.GetButton(ButtonIndexSort).gameObject.SetActive(false);
			_window.SetButtonSize(ButtonIndexSort, 152f);
			_window.SetButtonPosition(ButtonIndexSort, 160f);

			_window.SetButton(ButtonIndexCancel, LegacyUIMenuWindow.ButtonType.Cancel, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL));
			_window.GetButton(ButtonIndexCancel).gameObject.SetActive(false);
			_window.SetButtonSize(ButtonIndexCancel, 152f);
			_window.SetButtonPosition(ButtonIndexCancel, -160f);

			_window.SetButton(ButtonIndexSpecialAction, LegacyUIMenuWindow.ButtonType.Normal, "");
			_window.GetButton(ButtonIndexSpecialAction).gameObject.SetActive(false);
			_window.SetButtonSize(ButtonIndexSpecialAction, 152f);
			_window.SetButtonPosition(ButtonIndexSpecialAction, -160f);
		}

		public void SetSpecialButtonName(string name)
		{
			_window.SetButton(ButtonIndexSpecialAction, LegacyUIMenuWindow.ButtonType.Normal, name);
		}

		public void SetSpecialActionButtonActive(bool b)
		{
			_window.GetButton(ButtonIndexSpecialAction).gameObject.SetActive(b);
		}

		/// <summary>
		/// Makes the special action button a visible cancel-styled button with the common cancel
		/// text. It plays 1001 instead of 1004 on press and replaces any earlier special callback.
		/// </summary>
		public void SetCancelSpecialAction(OnPointerUpSpecialButtonCallBack callback)
		{
			SetSpecialActionButtonActive(true);
			SpecialActionSound = 1001;
			_window.SetButton(ButtonIndexSpecialAction, LegacyUIMenuWindow.ButtonType.Cancel, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL));
			_window.SetButtonSize(ButtonIndexSpecialAction, 152f);
			_window.SetButtonPosition(ButtonIndexSpecialAction, -160f);

			pointerUpSpecialButtonCallBack = callback;
		}

		public void SetBackButtonActive(bool b)
		{
			_window.GetButton(ButtonIndexCancel).gameObject.SetActive(b);
		}

		public void SetFilterButtonActive(bool b)
		{
			_window.GetButton(ButtonIndexFilter).gameObject.SetActive(b);
		}

		public void SetSortButtonActive(bool b)
		{
			_window.GetButton(ButtonIndexSort).gameObject.SetActive(b);
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public void Update()
		{
			_scrollArea.Update();

			// Only one press is handled per frame, checked in the order filter, sort, special. The
			// cancel button goes through GetPushedFlagCloseButton instead. The sound plays even
			// when the callback is null.
			if (_window.GetButton(ButtonIndexFilter).GetPushedFlag()) {
				SoundManager.PlaySE(1004);
				if (pointerUpFilterButtonCallBack != null) {
					pointerUpFilterButtonCallBack();
				}
			} else {
				if (_window.GetButton(ButtonIndexSort).GetPushedFlag()) {
					SoundManager.PlaySE(1004);
					if (pointerUpSortButtonCallBack != null) {
						pointerUpSortButtonCallBack();
					}
				} else if (_window.GetButton(ButtonIndexSpecialAction).GetPushedFlag()) {
					// 追加ボタン
					SoundManager.PlaySE(SpecialActionSound);
					if (pointerUpSpecialButtonCallBack != null) {
						pointerUpSpecialButtonCallBack();
					}
				}
			}
		}

		/// <summary>
		/// True when the cancel button was pressed or the back key went down. Always false while
		/// the open or close animation runs, so a close cannot be requested mid-transition.
		/// </summary>
		public bool GetPushedFlagCloseButton()
		{
			if (IsAnimation()) {
				return false;
			}

			if (_window.GetButton(ButtonIndexCancel).GetPushedFlag()) {
				return true;
			}

			if (KeyConfig.ActionBackDown()) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// StartCloseAnimation also turns off control of the list and the window.
		/// </summary>
		public void Close()
		{
			SoundManager.PlaySE(1001);
			StartCloseAnimation();
		}

		/// <summary>
		/// サイズ設定
		/// </summary>
		public void SetSize(float width, float height)
		{
			_animObject.SetSize(width, height);
			_window.SetSize(width, height);
		}

		/// <summary>
		/// サイズ取得。
		/// </summary>
		public Vector2 GetSize()
		{
			return _animObject.GetSize();
		}

		/// <summary>
		/// 位置設定。
		/// </summary>
		public void SetPosition(float x, float y)
		{
			_animObject.SetPosition(x, y);
		}

		/// <summary>
		/// アクティブ状態取得。
		/// </summary>
		public bool IsActive()
		{
			return _animObject.IsActive();
		}

		/// <summary>
		/// 遷移中か？
		/// </summary>
		public bool IsAnimation()
		{
			return _animObject.IsAnimation();
		}

		public void SetPrevScrollPosition()
		{
			_scrollArea.SetPrevScrollPosition();
		}

		/// <summary>
		/// リストを空にする
		/// </summary>
		public void ClearMenu()
		{
			_scrollArea.ClearData();
		}

		/// <summary>
		/// リスト生成
		/// </summary>
		public void CreateList(LegacyUICreator uiCreator)
		{
			_scrollArea.InitList();
			_scrollArea.ShowEmptyText(_message.itemMenuMessage.GetMessage(1103), uiCreator);	// 表示アイテムがありません
		}

		/// <summary>
		/// コントロール状態設定。
		/// </summary>
		public void SetEnableControl(bool b)
		{
			_scrollArea.SetEnableControl(b);
			_window.SetEnableControl(b);
		}

		public void SetFilterList(int[] filterList)
		{
			_filterList = filterList;
		}

		public int[] GetFilterList()
		{
			return _filterList;
		}

		/// <summary>
		/// ソート情報を設定
		/// </summary>
		public void SetSortType(ItemSortType sortType)
		{
			_sortType = sortType;
		}

		/// <summary>
		/// ソート情報を取得
		/// </summary>
		public ItemSortType GetSortType()
		{
			return _sortType;
		}

		/// <summary>
		/// A null list is ignored and the current rows stay. Otherwise the rows are replaced and
		/// InitList rebuilds the view.
		/// </summary>
		public void UpdateData(List< UIDirectData > data)
		{
			if (data != null) {
				_scrollArea.SetData(data);
				_scrollArea.InitList();
			}
		}

		public void SetTitle(string title)
		{
			_window.SetTitle(title);
		}

		public void SetBottomText(string text)
		{
			_window.SetBottomText(text);
		}

		/// <summary>
		/// startIndex picks which reused button to paint and allIndex picks the data row. Storing
		/// allIndex in the button's tag is what lets OnPointerUp find the row again.
		/// </summary>
		public void UpdateItem(int startIndex, int allIndex)
		{
			LegacyUIItemButton lb = _scrollArea.GetItem(startIndex);

			UIDirectData data = _scrollArea.GetData(allIndex);

			lb.tag = allIndex;

			lb.SetItemName(data.title);
			lb.SetItemExplanation(data.desc);
			lb.SetAwaken(ItemAwakenType.None);
			lb.SetRareRank(0);
			// Rows with no icon type get icon id 0. For other rows, a failed icon lookup replaces
			// the description with the invalid-item message.
			if (data.iconType == IconType.NONE)
			{
				lb.SetIcon(0, _masterDatas);
			}
			else
			{
				bool searchFlag = lb.SetIcon(data.iconId, _masterDatas);
				if (searchFlag == false)
				{
					lb.SetItemExplanation(_message.shopMessage.GetMessage(ShopMsgNo.SHOP_ERROR_INVALID_ITEM_DATA));	// Item not found
				}
			}

			lb.SetElementalIcon(ElementalType.None);
			lb.SetItemLevel(_masterDatas);
			lb.SetSlot();

			lb.SetItemLocked();
			lb.SetSelected(data.selected);

			// Only rows with buttonFlag get an enabled button with its own label. OnPointerUp also
			// uses this flag to decide which part of the item counts as a tap.
			if (data.buttonFlag) {
				lb.SetEnabled(true);
				lb.SetButtonText(data.buttonText);
			} else {
				lb.SetEnabled(false);
			}

		}

		public void OnPointerDown(UnityEngine.EventSystems.PointerEventData e, int viewIndex)
		{

		}

		public void OnPointerUp (PointerEventData e, int viewIndex)
		{
			// While the parent reports busy, taps are dropped, so no callback runs and no
			// selection changes.
			if (isParentBusy != null && isParentBusy()) {
				return;									// 親が処理中
			}

			for (int i = 0; i < _scrollArea.GetItemCount(); i++) {
				LegacyUIItemButton lb = _scrollArea.GetItem(i);

				if (!lb.IsActive()) {
					continue;
				}

				UIDirectData ud =_scrollArea.GetData(lb.tag);

				LegacyUIItemButton.PushedButtonType buttonType = LegacyUIItemButton.PushedButtonType.None;

				// A tap counts only on the expected part: the Use button for rows that have one,
				// the item base otherwise. The loop stops at the first match.
				if (ud.buttonFlag) {
					buttonType = LegacyUIItemButton.PushedButtonType.Use;
				} else {
					buttonType = LegacyUIItemButton.PushedButtonType.Base;
				}
				LegacyUIItemButton.PushedButtonType top = lb.GetPushedButtonType(e);
				if (top == buttonType) {
					// The selection toggle sits inside this null check, so a tap changes nothing
					// when pointerUpNumberCallBack is unset.
					if (pointerUpNumberCallBack != null) {
						if (returnType == ReturnType.Index) {
							// allIndex is read from the data row, not from the button tag, so
							// callers must fill it in. In Tag mode the value is ud.tag, which
							// stays -1 unless set.
							pointerUpNumberCallBack(ud.allIndex);
						} else if (returnType == ReturnType.Tag) {
							pointerUpNumberCallBack(ud.tag);
						}

						ud.selected = !ud.selected;
						lb.SetSelected(ud.selected);

						// Keeps selection single. For example, with row 2 selected, tapping row 5
						// turns row 5 on, clears row 2's flag and unchecks every visible button
						// except the tapped one. Turning a row off leaves other rows alone.
						if (ud.selected) {
							// トグルオン
							for (int j = 0; j < _scrollArea.GetDataCount(); j++) {
								// チェックを外す
								// 同カテゴリーの以前に選択したリストアイテムのチェックを外す
								if ( j != lb.tag && _scrollArea.GetData(j).selected) {
									_scrollArea.GetData(j).selected = false;
									// 同カテゴリーの表示されてるたらUIボタンのチェックを外す
									for (int k = 0; k < _scrollArea.GetItemCount(); k++) {
										LegacyUIItemButton lbtemp = _scrollArea.GetItem(k);
										if (!lbtemp.IsActive()) {
											continue;
										}
										// 自分はこの処理を免除
										if (lbtemp.tag != lb.tag) {
											lbtemp.SetSelected(false);
										}
									}
								}
							}
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// スタート遷移
		/// </summary>
		public void StartOpenAnimation()
		{
			// Opening enables control of the scroll area and the window; closing disables it
			// again.
			_animObject.StartOpenAnimation();
			SetEnableControl(true);
		}

		/// <summary>
		/// エンド遷移
		/// </summary>
		public void StartCloseAnimation()
		{
			_animObject.StartCloseAnimation();
			SetEnableControl(false);
		}

		/// <summary>
		/// 更新
		/// </summary>
		public void UpdateLoopAnimation(float t)
		{
			_scrollArea.UpdateLoopAnimation(t);
		}
	}
}
