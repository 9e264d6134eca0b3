/*
 * Wraps a vertical scroll list of material-cost rows that reuses its row views. The constructor
 * builds the scroll area and four row views, and sets UpdateItem as the callback that binds a data
 * entry to a visible row. UpdateItemList or UpdateItemListForGold clears the data, adds entries,
 * then calls CreateList to rebuild the list and show the empty message. SetGold later patches the
 * currency entry and refreshes the rows that are showing it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro {
	public class LegacyUIBlackSmithMaterialItemList : IUIAnimationLoop, LegacyUITableViewListener {
		// スクロールエリアのサイズ
		public const int Width = 432;
		public const int Height = 216;

		// スクロールエリアのサイズ
		private const int ScrollAreaWidth = 432;
		private const int ScrollAreaHeight = 216;

		private FieldMessageResource _message;
		private LegacyUICreator _uiCreator;
		/// <summary>
		/// Destroy sets this to null, and the other methods use it without a null check, so no
		/// other call should follow Destroy.
		/// </summary>
		private LegacyUIListBase<UIBlackSmithMaterialItemData, LegacyUIBlackSmithMaterialItem> _scrollArea;


		public LegacyUIBlackSmithMaterialItemList(RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator) {
			_message = message;
			_uiCreator = uiCreator;

			// スクロールエリア作成
			_scrollArea = new LegacyUIListBase<UIBlackSmithMaterialItemData, LegacyUIBlackSmithMaterialItem>(parent, string.Empty);

			// 中 を 作成
			_scrollArea.CreateScrollAreaObject(
				LegacyUIScrollbar.ScrollDirection.Vertical,
				ScrollAreaWidth,
				LegacyUIBlackSmithMaterialItem.Height,
				Width,
				Height,
				this,
				uiCreator);

			// アイテムの更新方法を指定
			_scrollArea.updateItemCallBack = UpdateItem;

			// アイテムをためておくか
			_scrollArea.SetReuse(true);

			// アイテム挿入, 4 このアイテムをスクロール部品に設定
			CreateMenuItems(4, uiCreator);
		}

		public void Destroy() {
			// LegacyUIListBase
			if (_scrollArea != null) {
				_scrollArea.Destroy();
				_scrollArea = null;
			}
		}

		public void Update() {
			_scrollArea.Update();
		}

		/// <summary>
		/// Entry order: the currency entry first, only when costZell &gt; 0, then the cost items in
		/// array order. Null cost slots are skipped.
		/// </summary>
		public void UpdateItemList(UIEquipAwakenItemData equipAwakenItemData, MasterDatas masterDatas) {
			_scrollArea.ClearData();

			// 強化で必要なデータ
			EquipAwakenNeedData equipAwakenNeedData = equipAwakenItemData.equipAwakenNeedData;

			// ゼニー
			if (equipAwakenNeedData.costZell > 0) {
				UIBlackSmithMaterialItemData itemData = new UIBlackSmithMaterialItemData();
				itemData.isZell = true;
				itemData.itemData = null;
				itemData.needLevel = 0;
				itemData.needNum = equipAwakenNeedData.costZell;
				itemData.haveNum = equipAwakenItemData.costExistGold;
				itemData.itemIconType = ItemIconType.None;

				_scrollArea.AddData(itemData);
			}

			// 素材
			// パターンが9個あるかもしれないので、必要な分だけ処理するようにします
			for (int i = 0; i < equipAwakenItemData.costItemDatas.Length; i++) {
				ItemData itemData = equipAwakenItemData.costItemDatas[i];
				if (itemData != null) {
					UIBlackSmithMaterialItemData uiItemData = new UIBlackSmithMaterialItemData();
					uiItemData.isZell = false;
					uiItemData.itemData = itemData;
					uiItemData.needLevel = equipAwakenNeedData.costItemBuildups[i];
					uiItemData.needNum = equipAwakenNeedData.costItemNumbers[i];
					uiItemData.haveNum = equipAwakenItemData.costExistItemNums[i];

					uiItemData.itemIconType = LegacyUIUtil.GetItemIcon(itemData, masterDatas);
					_scrollArea.AddData(uiItemData);
				}
			}

			// リストを作りなおす
			CreateList();
		}

		public void UpdateItemListForGold() {
			// ゼニーしかいらない場合は、データ参照方法が違うので用意してみました。
			_scrollArea.ClearData();

			// ゼニー
			{
				// The amounts start at 0. SetGold is expected to fill them afterwards.
				UIBlackSmithMaterialItemData itemData = new UIBlackSmithMaterialItemData();
				itemData.isZell = true;
				itemData.itemData = null;
				itemData.needLevel = 0;
				itemData.needNum = 0;
				itemData.haveNum = 0;
				itemData.itemIconType = ItemIconType.None;

				_scrollArea.AddData(itemData);
			}

			// リストを作りなおす
			CreateList();
		}

		public void SetGold(int costGold, int costExistGold)
		{
			// Only the first currency entry is updated; the loop stops once it is found.
			for (int i = 0; i < _scrollArea.GetDataCount(); i++) {
				UIBlackSmithMaterialItemData data = _scrollArea.GetData(i);
				if (data.isZell) {
					data.needNum = costGold;
					data.haveNum = costExistGold;
					break;
				}
			}

			// Only active rows showing the currency entry are redrawn now. Other rows get fresh
			// data the next time UpdateItem binds them.
			for (int i = 0; i < _scrollArea.GetItemCount(); i++) {
				LegacyUIBlackSmithMaterialItem item = _scrollArea.GetItem(i);

				if (!item.IsActive()) {
					continue;
				}

				if (item.data.isZell) {
					item.SetData(item.data, _message);
					continue;
				}
			}
		}

		// 画面表示に対して
		public void SetActive(bool b) {
			_scrollArea.SetActive(b);
		}

		public void SetSize(float width, float height) {
			// The height expression works out to height. The width argument is not used; the width
			// is always the Width constant.
			_scrollArea.SetScrollAreaAndScrollbarSize(Width, Height - (Height - height));
		}

		public void SetPosition(float x, float y) {
			_scrollArea.SetPosition(x, y);
		}

		// 操作禁止
		public void SetEnableControl(bool b) {
			_scrollArea.SetEnableControl(b);
		}


		public void TotalizedEnableStatedChanged(bool enable) {
			_scrollArea.SetEnableControl(enable);
		}

		public void UpdateLoopAnimation(float t) {
			_scrollArea.UpdateLoopAnimation(t);
		}

		/// <summary>
		/// 情報部を更新する
		/// 表示されているアイテム数だけ呼ばれます
		/// </summary>
		/// <param name="startIndex">先頭のアイテムインデックス</param>
		/// <param name="allIndex">総数のインデックス</param>
		public void UpdateItem(int startIndex, int allIndex) {
			// startIndex picks the reusable row view, and allIndex picks the entry in the full
			// data list.
			LegacyUIBlackSmithMaterialItem item = _scrollArea.GetItem(startIndex);
			UIBlackSmithMaterialItemData itemData = _scrollArea.GetData(allIndex);

			// 情報を設定
			item.SetData(itemData, _message);
		}

		#region LegacyUITableViewListener
		public void OnPointerDown(PointerEventData e, int viewIndex) {
		}

		public void OnPointerUp(PointerEventData e, int viewIndex) {
		}
		#endregion

		/// <summary>
		/// メニューの要素を作る
		/// </summary>
		/// <param name="num">作成したい数</param>
		/// <param name="uiCreator">UIの子供を作成する</param>
		private void CreateMenuItems(int num, LegacyUICreator uiCreator) {
			// スクロールエリアを借りる
			_scrollArea.CreateMenuItems(num);

			// content
			RectTransform parent = _scrollArea.GetContentRectTransform();

			// 一つだけ作る
			for (int i = 0; i < num; i++) {
				LegacyUIBlackSmithMaterialItem item;
				// Only the first row is built with CreateObjects. The others clone its GameObject
				// and bind by child order through Duplicate.
				if (i < 1) {
					// 新しい要素を作成する
					item = new LegacyUIBlackSmithMaterialItem(parent);
					item.CreateObjects(uiCreator);
				} else {
					GameObject gameObject = UnityEngine.Object.Instantiate(_scrollArea.GetItem(0).gameObject);
					item = new LegacyUIBlackSmithMaterialItem();
					item.Duplicate(parent, gameObject);
				}

				// 作った項目を追加
				_scrollArea.AddScrollItem(item);
			}
		}

		private void CreateList() {
			// リスト構築, アイテム数	持ち物の場合、所持数だけ
			_scrollArea.InitList();

			// からの時はどうします
			_scrollArea.ShowEmptyText(_message.blacksmithMessage.GetMessage(BlackSmithMsgNo.BLACKSMITH_MENU_MSG_MATERIAL_LIST_EMPTY), _uiCreator);
		}
	}
}
