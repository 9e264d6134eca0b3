/*
 * Shows ride skins in a window that slides in from the left and holds a vertically scrolling list
 * and one Close button. Five row views are made once and reused: the list base calls UpdateItem to
 * bind a data entry to a view as rows scroll. Selection lives in selectedData, in each entry's
 * selected flag and in the frame of whichever view shows that entry. Expected use is construct,
 * InitList, SelectItemDefault, then StartOpenAnimation, with Update called each frame and Destroy
 * at the end. Taps arrive through OnPointerUp, and changes are reported through three public
 * callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	/// <summary>
	/// 騎獣スキンリスト
	/// </summary>
	public class UIRideSkinListMenu : IUIAnimationLoop, LegacyUITableViewListener
	{
		/// <summary>横幅</summary>
		const int Width = 512 + 40;

		/// <summary>縦幅</summary>
		const int Height = UIRideSkinListItem.Height * 4 + 124;

		/// <summary>スクロール領域の横幅</summary>
		const int ScrollAreaWidth = UIRideSkinListItem.Width;
		
		/// <summary>スクロール領域の縦幅</summary>
		const int ScrollAreaHeight = UIRideSkinListItem.Height * 4;
		

		//! リストの選択ボタンを押した時のコールバックです
		public OnPointerUpSelectedCallback pointerUpSelectedCallback;
			
		//! リストのボタンを押下した時のコールバックです
		public OnPointerUpButtonCallback pointerUpButtonCallback;
		
		//! ウィンドウのボタンを押下した時のコールバックです
		public OnPointerUpSortFilterCallback pointerUpWindowButtonCallback;

		//! 表示するデータのタイプ
		private RideMenuContext context;

		//! UIクリエイター
		private LegacyUICreator uiCreator;

		//! アニメーションオブジェクト
		private LegacyUIAnimationObjectNew animObject;

		//! リスト用のスクロールエリア
		private LegacyUIListBase<UIRideSkinListItemData, UIRideSkinListItem> scrollArea;
		
		//! ウィンドウオブジェクト
		private LegacyUIMenuWindow uiWindow;
		
		//! 選択中のデータ
		private UIRideSkinListItemData selectedData = null;
		
		
		/// <summary>
		/// 騎獣スキンリストのコンストラクタ。
		/// </summary>
		/// <param name="uiCanvas">UIカンバス</param>
		public UIRideSkinListMenu(UICanvas uiCanvas, RideMenuContext inContext, LegacyUICreator inUICreator)
		{
			// The context supplies messageResource, used for the Close label, the title, the empty
			// text and every row's button label.
			this.context = inContext;
			this.uiCreator = inUICreator;

			// アニメーションオブジェクトを初期化して表示
			this.animObject = new LegacyUIAnimationObjectNew(
					uiCanvas.canvasTransform,
					"SkinList"
			);
			this.animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			this.animObject.SetAnchor(RectTransformAnchor.Left);
			// The window starts inactive.
			this.animObject.SetActive(false);
			// Registering this object lets the animation object drive UpdateLoopAnimation.
			this.animObject.SetLoopObject(this);
			// The window is 552 by 668: 512 + 40 wide, and four 136 pixel rows (544) plus 124
			// high.
			this.animObject.SetSize(Width, Height);
			var rectTransform = this.animObject.GetTransform();
			
			// ウィンドウオブジェクトを作成
			this.uiWindow = new LegacyUIMenuWindow(rectTransform, this.uiCreator);
			this.uiWindow.SetSize(Width, Height);
			
			// リストを作成
			this.scrollArea = new LegacyUIListBase<UIRideSkinListItemData, UIRideSkinListItem>(
					rectTransform,
					"ScrollArea"
			);
			// The arguments are the item width and height (512 by 136), then the viewport size
			// (512 by 544, exactly four rows). Passing this registers the menu as the listener
			// that receives OnPointerDown and OnPointerUp.
			this.scrollArea.CreateScrollAreaObject(
					LegacyUIScrollbar.ScrollDirection.Vertical,
					UIRideSkinListMenu.ScrollAreaWidth,
					UIRideSkinListItem.Height,
					UIRideSkinListMenu.ScrollAreaWidth,
					UIRideSkinListMenu.ScrollAreaHeight,
					this,
					this.uiCreator
			);
			// With reuse on, the list binds data to views through this callback instead of keeping
			// one view per entry.
			this.scrollArea.updateItemCallBack = this.UpdateItem;
			// Five views are made next: four rows fill the 544 pixel viewport exactly, and a
			// part-scrolled offset shows pieces of a fifth.
			this.scrollArea.SetReuse(true);

			// リストアイテムを生成
			this.CreateItems(5);
			
			// ボタンを生成
			this.CreateButtons(this.context.messageResource);
		}
		
		/// <summary>
		/// オブジェクトの削除
		/// </summary>
		public void Destroy()
		{
			// アニメーションオブジェクトを削除
			if (this.animObject != null)
			{
				this.animObject.Destroy();
				// Clearing the field makes a second Destroy call do nothing.
				this.animObject = null;
			}
		}
		
		/// <summary>
		/// リストアイテムを生成する
		/// </summary>
		private void CreateItems(int num)
		{
			// アイテムの数分、インスタンスを生成
			this.scrollArea.CreateMenuItems(num);
			
			// Views are parented to the scroll content, so they move when the list scrolls.
			var content = this.scrollArea.GetContentRectTransform();
			UIRideSkinListItem firstItem = null;
			for (int i=0; i<num; ++i)
			{
				// 最初の１個は複製元を作る
				UIRideSkinListItem item;
				// The first view is built from scratch and then serves as the template for the
				// rest.
				if (i == 0)
				{
					item = firstItem = new UIRideSkinListItem(content);
					item.CreateObjects(this.uiCreator);
				}
				// ２個目以降は複製元を複製
				else
				{
					// firstItem is already set here because index 0 runs first. The clone copies
					// the template's child hierarchy, which Duplicate rebinds by index.
					var go = UnityEngine.Object.Instantiate(firstItem.gameObject);
					item = new UIRideSkinListItem();
					item.Duplicate(content, go);
				}
				
				// スクロールエリアへ登録する
				this.scrollArea.AddScrollItem(item);
			}
		}
		
		/// <summary>
		/// ボタンを生成する
		/// </summary>
		private void CreateButtons(FieldMessageResource messageResource)
		{
			// ボタンを作成
			this.uiWindow.CreateButtons(1);
			
			// 閉じるボタンを生成
			this.uiWindow.SetButton(
					(int)UIRideSkinListMenu.WindowButtonIndex.Close,
					LegacyUIMenuWindow.ButtonType.Cancel,
					this.context.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_CLOSE)
			);
			// Index 0 is Close, the only button, which matches CreateButtons(1) and the Max
			// sentinel of 1 that Update loops up to.
			this.uiWindow.SetButtonSize((int)UIRideSkinListMenu.WindowButtonIndex.Close,152f);
			this.uiWindow.SetButtonPosition((int)UIRideSkinListMenu.WindowButtonIndex.Close,-170);
		}

		/// <summary>
		/// リストを初期化する
		/// </summary>
		/// <param name="rideList">リスト表示する騎獣スキンのデータをリスト形式で渡す</param>
		public void InitList(List<UIRideSkinListItemData> rideList)
		{
			// 現在の選択はクリア
			this.selectedData = null;
			
			// リストデータをクリア
			this.scrollArea.ClearData();
			
			// リストデータを作る
			int listSize = rideList.Count;
			// If several entries are flagged selected, the last one becomes selectedData; the
			// others keep their flag.
			for(int i=0; i<listSize; ++i)
			{
				// リストにデータを追加
				UIRideSkinListItemData itemData = rideList[i];
				this.scrollArea.AddData(itemData);
				
				// 選択状態だったら登録
				if (itemData.selected)
				{
					this.selectedData = itemData;
				}
			}
			
			// スクロールエリアの初期化
			this.scrollArea.InitList();
			this.scrollArea.ShowEmptyText(this.context.messageResource.rideMessage.GetMessage(109), this.uiCreator);

			this.uiWindow.SetTitle(this.context.messageResource.rideMessage.GetMessage(108));
			// The count shows every entry passed in, including those whose hasRideSkin is false.
			this.uiWindow.SetCount(rideList.Count.ToString());
		}
		
		/// <summary>
		/// シーンを復帰したのでスクロール位置をもどす。
		/// </summary>
		public void SetPrevScrollPosition()
		{
			// This restores an offset kept by the list base; the menu stores none itself.
			this.scrollArea.SetPrevScrollPosition();
		}
		
		/// <summary>
		/// デフォルトのアイテムを選択する
		/// </summary>
		public void SelectItemDefault()
		{
			int dataCount = this.scrollArea.GetDataCount();
			
			// データが空の場合は選択状態もクリア
			if (dataCount <= 0)
			{
				// With no data the callback below still fires, with null.
				this.selectedData = null;
			}
			else
			{
				// 選択状態が無い場合は先頭のデータを選択
				if (this.selectedData == null)
				{
					// If InitList found no preselected entry, the first entry is chosen.
					this.selectedData = this.scrollArea.GetData(0);
				}
				
				// 選択中を表示
				this.SetSelectedItem(true, this.selectedData);


				// The largest scroll offset is the content height minus the viewport: with 10
				// entries, 136 * 10 - 544 = 816; with 4 or fewer it is 0.
				float scrollMaxHeight = Mathf.Max(UIRideSkinListItem.Height * dataCount - UIRideSkinListMenu.ScrollAreaHeight, 0);
				// This centres the selected row: its top (136 * dataIndex) minus half the space
				// around one row, (544 - 136) / 2 = 204. For dataIndex 5 that gives 680 - 204 =
				// 476, within 0..816; dataIndex 0 gives -204, which is clamped to 0.
				float scrollHeight = Mathf.Clamp(UIRideSkinListItem.Height * this.selectedData.dataIndex - (UIRideSkinListMenu.ScrollAreaHeight - UIRideSkinListItem.Height) / 2, 0f, scrollMaxHeight);
				this.scrollArea.SetScrollPosition(0f, scrollHeight);
			}

			// 選択アイテム変更コールバック
			if (this.pointerUpSelectedCallback != null)
			{
				// It fires even when the selection did not change, so listeners refresh with the
				// current entry.
				this.pointerUpSelectedCallback(this.selectedData);
			}
		
		}
		
		/// <summary>
		/// アイテムを選択する
		/// </summary>
		/// <param name="rideLookId">騎獣スキンID</param>
		public void SelectItem(int rideLookId)
		{
			// 現在選択しているアイテムのセレクトを解除
			if (this.selectedData != null)
			{
				// Clears the flag on the old entry, and its frame if that row is on screen.
				this.SetSelectedItem(false, this.selectedData);
			}
			this.selectedData = null;
			
			// 騎獣スキンIDを探す
			for (int i=0, e=this.scrollArea.GetDataCount(); i<e; ++i)
			{
				UIRideSkinListItemData data = this.scrollArea.GetData(i);
				// The first entry with a matching id wins. If none match, selectedData stays null
				// and the callback gets null. Unlike SelectItemDefault, this does not scroll.
				if (data.rideLookData.id == rideLookId)
				{
					this.selectedData = data;
					this.SetSelectedItem(true, this.selectedData);
					break;
				}
			}
			
			// 選択アイテム変更コールバック
			if (this.pointerUpSelectedCallback != null)
			{
				this.pointerUpSelectedCallback(this.selectedData);
			}
		}
		
		/// <summary>
		/// リストの値を選択状態にする
		/// </summary>
		private void SetSelectedItem(bool b, UIRideSkinListItemData data)
		{
			// The flag is set on the data even when no view shows it. A row scrolled into view
			// later gets its frame from this flag through UpdateItem and SetData.
			data.selected = b;
			for (int i=0, e=this.scrollArea.GetItemCount(); i<e; ++i)
			{
				UIRideSkinListItem item = this.scrollArea.GetItem(i);
				// Inactive views are skipped before their itemData is compared.
				if (!item.IsActive())
				{
					continue;
				}

				// 選択中を表示
				if (item.itemData.dataIndex == data.dataIndex)
				{
					item.SetSelected(b);
					break;
				}
			}
		}
		

		/// <summary>
		/// ループアニメーションの更新。
		/// </summary>
		public void Update()
		{
			// スクロールエリアを更新
			this.scrollArea.Update();
			// The list keeps updating during the slide animation, but back-key and window-button
			// input is ignored until the animation ends.
			if (this.IsAnimation())
			{
				return;
			}
			
				// バックキー
			if (KeyConfig.ActionBackDown())
			{
			    // The back key is reported as a Close press, so one callback handles both.
			    if (this.pointerUpWindowButtonCallback != null)
			    {
			        this.pointerUpWindowButtonCallback(WindowButtonIndex.Close);
			    }
			}
			else
			{
				// 各ボタン押下チェック
				for(int i = 0; i < (int)WindowButtonIndex.Max; ++i)
				{
					// Only the first pushed button in a frame is reported.
					if (this.uiWindow.GetButton(i).GetPushedFlag())
					{
						if (this.pointerUpWindowButtonCallback != null)
						{
							this.pointerUpWindowButtonCallback((WindowButtonIndex)i);
						}
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// 座標の設定。
		/// </summary>
		/// <param name="x">X座標。</param>
		/// <param name="y">Y座標。</param>
		public void SetPosition(float x, float y)
		{
			this.animObject.SetPosition(x, y);
		}
		
		/// <summary>
		/// アクティブであるかを返す。
		/// </summary>
		/// <returns>アクティブであるかを返す。</returns>
		public bool IsActive()
		{
			return this.animObject.IsActive();
		}
		
		/// <summary>
		/// アニメーション中であるかを返す。
		/// </summary>
		/// <returns>アニメーション中であるかを返す。trueの場合はアニメーション中。</returns>
		public bool IsAnimation()
		{
			return this.animObject.IsAnimation();
		}
		
		/// <summary>
		/// 有効無効状態を設定する。
		/// </summary>
		/// <param name="b">有効無効状態。</param>
		public void TotalizedEnableStatedChanged(bool b)
		{
			// Turns input on or off for both the window buttons and the list; the open and close
			// animations call this.
			this.uiWindow.SetEnableControl(b);
			this.scrollArea.SetEnableControl(b);
		}

		/// <summary>
		/// 表示の更新
		/// </summary>
		/// <param name="itemIndex">表示中のアイテムのインデックス</param>
		/// <param name="dataIndex">表示アイテムのデータのインデックス</param>
		public void UpdateItem(int itemIndex, int dataIndex)
		{
			// itemIndex picks one of the five views, and dataIndex picks the entry that view
			// should now show.
			UIRideSkinListItem item = this.scrollArea.GetItem(itemIndex);
			UIRideSkinListItemData itemData = this.scrollArea.GetData(dataIndex);
			
			// 描画更新
			item.SetData(itemData, this.context.messageResource);
		}
		
		/// <summary>
		/// スクロール画面を押した時
		/// </summary>
		public void OnPointerDown(UnityEngine.EventSystems.PointerEventData e, int viewIndex)
		{
		}
			
		/// <summary>
		/// スクロール画面を離した時
		/// </summary>
		public void OnPointerUp(UnityEngine.EventSystems.PointerEventData e, int viewIndex)
		{
			// リストアイテムのボタンを押下しているか判定
			for (int i=0, e2=this.scrollArea.GetItemCount(); i<e2; ++i)
			{
				UIRideSkinListItem item = this.scrollArea.GetItem(i);
				// Rows hidden by the list base are skipped, so a tap cannot land on a view with no
				// current entry.
				if (!item.gameObject.activeSelf)
				{
					continue;
				}
				
				var result = item.GetPushedType(e);
				// The first row that reports a hit handles the tap, and the loop stops.
				if (result != UIRideSkinListItem.PushedType.None)
				{
					// ボタンを押したので音再生
					SoundManager.PlaySE(1004);

					// リストのアイテムが選択された
					if (result == UIRideSkinListItem.PushedType.Base)
					{
						// Tapping the row that is already selected only plays the sound; no
						// callback fires.
						if (!item.itemData.selected)
						{
							// 現在選択しているアイテムのセレクトを解除
							if (this.selectedData != null)
							{
								this.SetSelectedItem(false, this.selectedData);
							}
							
							// 選択中を表示
							this.selectedData = item.itemData;
							this.SetSelectedItem(true, this.selectedData);
							
							// 選択アイテム変更コールバック
							if (this.pointerUpSelectedCallback != null)
							{
								this.pointerUpSelectedCallback(item.itemData);
							}
						}
					}
					// 選択ボタンが押された
					else if (result == UIRideSkinListItem.PushedType.Button)
					{
						if (this.pointerUpButtonCallback != null)
						{
							// The entry's own buttonType is passed along, so the listener can tell
							// Now, Change and Open apart.
							this.pointerUpButtonCallback(item.itemData, item.itemData.buttonType);
						}
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// アニメーションを開始する（オープン）
		/// </summary>
		public void StartOpenAnimation()
		{
			this.animObject.StartOpenAnimation();
			// Input is enabled as soon as opening starts, though Update ignores window input until
			// the animation ends.
			this.TotalizedEnableStatedChanged(true);
		}
		
		/// <summary>
		/// アニメーションを開始する（クローズ）
		/// </summary>
		public void StartCloseAnimation()
		{
			this.animObject.StartCloseAnimation();
			// Input is cut as soon as closing starts, so taps during the slide-out do nothing.
			this.TotalizedEnableStatedChanged(false);
		}
		
		/// <summary>
		/// アニメ用のアップデート
		/// </summary>
		public void UpdateLoopAnimation(float t)
		{
			// Forwards the loop tick to the list so its own animations run.
			this.scrollArea.UpdateLoopAnimation(t);
		}
			
		/// <summary>
		/// ウィンドウのボタンのタイプ
		/// </summary>
		public enum WindowButtonIndex
		{
			/// <summary>閉じる</summary>
			Close			= 0,		
			
			/// <summary>番兵</summary>
			Max
		}
	
		//! リストのデータを選択した時のコールバック
		public delegate void OnPointerUpSelectedCallback(UIRideSkinListItemData itemData);
			
		//! リストのボタンを押した時のコールバック
		public delegate void OnPointerUpButtonCallback(UIRideSkinListItemData itemData, UIRideSkinListItemData.ButtonType buttonType);
		
		//! ウィンドウのボタンを押下した時のコールバック
		public delegate void OnPointerUpSortFilterCallback(WindowButtonIndex buttonIndex);
	
			
	}
	
}
