/*
 * Shows a sliding window with a scrolling list of group-finder contents, a sort button and a page
 * control, and reports taps on rows and on the sort button through two callbacks. The owner sets
 * the menu type, then feeds one slice of data with UpdateItemList. That call clears the list, adds
 * the slice, and sets the title, empty text and total count. The scroll area calls UpdateItem to
 * bind a data entry to one of a fixed set of pooled rows. Selection and entry grayout are stored
 * on the data so rows show them again whenever they are rebound. Update has to be called each
 * frame for scrolling and the sort button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro {
	public class UIGroupFinderListMenu : IUIAnimationLoop,LegacyUITableViewListener {
		public const int ViewPageItemMax = 20;
		/// <summary>
		/// 560 px: the 512 px list width plus 24 px on each side.
		/// </summary>
		const int Width  = 512+24*2;
		const int Height = 636;
		const int ScrollAreaWidth  = 512;
		const int ScrollAreaHeight = 448;
		
		const int ButtonIndexSort   = 0;
		const int ButtonIndexMax    = 1;
		
		public delegate void OnPointerUpCallback(UIGroupFinderListItemData itemData);
		public OnPointerUpCallback pointerUpCallback = null;
		
		public delegate void OnPointerUpSortFilterCallback();
		public OnPointerUpSortFilterCallback pointerUpSortCallback = null;
		
		public LegacyUIPresentBoxPageControl pageControl;

		private UIGroupFinderMenuType menuType;
		private GroupFinderMenuContext context;
		private LegacyUIAnimationObjectNew animObject;
		private LegacyUIListBase<UIGroupFinderListItemData,UIGroupFinderListItem> scrollArea;
		private LegacyUIMenuWindow uiWindow;
		private LegacyUIRawImage uiWindowTopUnder;

		private UIGroupFinderListItemData selectedData = null;
		private bool enableControl = false;
		
		public UIGroupFinderListMenu(UICanvas uiCanvas,GroupFinderMenuContext inContext) {
			context = inContext;
			
			// The animation object is the parent of everything built below and starts inactive, so
			// nothing is shown until StartOpenAnimation.
			animObject = new LegacyUIAnimationObjectNew( uiCanvas.canvasTransform,"ContentList" );
			animObject.SetAnimationType( LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft );
			animObject.SetAnchor( RectTransformAnchor.BottomLeft ); 
			animObject.SetActive( false );
			animObject.SetLoopObject( this );
			
			var parentTr = animObject.GetTransform();
			
			uiWindow = new LegacyUIMenuWindow(parentTr,context.uiCreator);
			
			var commonTexture = UIResource.getResource( UIPreset.GetCommonTexture() );
			uiWindowTopUnder = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch,context.uiCreator);
			uiWindowTopUnder.SetParent( uiWindow.GetRectTransform() );
			uiWindowTopUnder.SetAnchor( RectTransformAnchor.Top );
			uiWindowTopUnder.SetImage( commonTexture );
			// A 104×64 pixel region with 48 px left and right borders, placed 92 px below the
			// window top; SetSize stretches it to the window width.
			uiWindowTopUnder.SetUVPixel( 512,216,104,64 );
			uiWindowTopUnder.SetNinePatchBorder( 48.0f,0.0f,48.0f,0.0f );
			uiWindowTopUnder.SetPosition(0,0-92);
			
			scrollArea = new LegacyUIListBase<UIGroupFinderListItemData,UIGroupFinderListItem>(parentTr,"ScrollArea");
			// Rows are 512×80 (the item's Height) inside a 512×448 vertical viewport.
			scrollArea.CreateScrollAreaObject( LegacyUIScrollbar.ScrollDirection.Vertical,
			                                   ScrollAreaWidth,UIGroupFinderListItem.Height,
			                                   ScrollAreaWidth,ScrollAreaHeight,
			                                   this,
			                                   context.uiCreator);
			scrollArea.SetPosition( 0,0-32 );
			// UpdateItem is the callback the list uses to fill a pooled row for a given data
			// index.
			scrollArea.updateItemCallBack = UpdateItem;
			scrollArea.SetReuse(true);
			
			//-----生成処理
			CreateMenuItems( 7 );		
			CreateButtons();
			
			pageControl = new LegacyUIPresentBoxPageControl(uiWindow.GetRectTransform(),context.uiCreator);

			//-----
			SetSize( Width,Height );
			LocateObjects();
		}
		
		public void Destroy() {
			if(scrollArea != null) {
				scrollArea.Destroy();
				scrollArea = null;
			}
			
			if(animObject != null) {
				animObject.Destroy();
				animObject = null;
			}
		}
		
		/// <summary>
		/// The constructor asks for 7 rows, 7 × 80 = 560 px of rows for a 448 px viewport. Only row
		/// 0 builds its UI; each other row clones row 0's GameObject and rebinds through Duplicate,
		/// so all rows share row 0's child layout.
		/// </summary>
		public void CreateMenuItems(int num) {
			scrollArea.CreateMenuItems( num );
			
			var parent = scrollArea.GetContentRectTransform();
			UIGroupFinderListItem source = null;
			for(int i = 0;i < num;++i) {
				UIGroupFinderListItem item;
				if( i == 0 ) {
					item = source = new UIGroupFinderListItem(parent);
					item.CreateObjects( context.uiCreator );
				} else {
					GameObject go = GameObject.Instantiate( source.gameObject );
					item = new UIGroupFinderListItem();
					item.Duplicate( parent,go );
				}
				scrollArea.AddScrollItem( item );
			}
		}
		
		public void CreateList() {
			scrollArea.InitList();
			
			// The switch sets the window title and the text shown for an empty list; any other
			// menu type returns without setting either.
			switch(menuType) {
			case UIGroupFinderMenuType.Dungeon:
				uiWindow.SetTitle( context.messageResource.groupFinderMenuMessage.GetMessage(101) );
				scrollArea.ShowEmptyText( context.messageResource.groupFinderMenuMessage.GetMessage(106),context.uiCreator );
				break;
			case UIGroupFinderMenuType.BossBattle:
				uiWindow.SetTitle( context.messageResource.groupFinderMenuMessage.GetMessage(102) );
				scrollArea.ShowEmptyText( context.messageResource.groupFinderMenuMessage.GetMessage(107),context.uiCreator );
				break;
			case UIGroupFinderMenuType.Event:
				uiWindow.SetTitle( context.messageResource.groupFinderMenuMessage.GetMessage(103) );
				scrollArea.ShowEmptyText( context.messageResource.groupFinderMenuMessage.GetMessage(108),context.uiCreator );
				break;
			case UIGroupFinderMenuType.GroupBattle:
				uiWindow.SetTitle( context.messageResource.groupFinderMenuMessage.GetMessage(104) );
				scrollArea.ShowEmptyText( context.messageResource.groupFinderMenuMessage.GetMessage(109),context.uiCreator );
				break;
			default:
				return;
			}
		}
		
		public void ClearMenu() {
			scrollArea.ClearData();
		}
		
		private void CreateButtons() {
			// ButtonIndexMax is 1, so only the sort button exists; the loop anchors each button to
			// the window top at y = -91 and keeps its x.
			uiWindow.CreateButtons( ButtonIndexMax );
			uiWindow.SetButton( ButtonIndexSort,LegacyUIMenuWindow.ButtonType.Normal,context.messageResource.fieldMessage.GetMessage(602) );
			uiWindow.SetButtonSize( ButtonIndexSort,152 );
			uiWindow.SetButtonPosition( ButtonIndexSort,160 );
			
			for(int i = 0 ; i < ButtonIndexMax ; ++i) {
				LegacyUIRawImageButton button = uiWindow.GetButton( i );
				button.SetAnchor( RectTransformAnchor.Top );
				Vector2 p = button.GetPosition();
				button.SetPosition( p.x,0-91 );
			}
		}
		
		public void SetMenuType(UIGroupFinderMenuType inMenuType) {
			menuType = inMenuType;
		}

		public void UpdateItemList(List<UIGroupFinderListItemData> contentList,int startIndex,int endIndex) {
			ClearMenu();
			// Adds entries from startIndex up to endIndex exclusive, clamped to the list size:
			// with 45 entries, 40 and 60 add indexes 40 to 44. The count shown afterwards is the
			// full list size, 45, not the slice size.
			for(int i = startIndex,iLength = Mathf.Min(endIndex,contentList.Count); i < iLength ; ++i) {
				scrollArea.AddData( contentList[i] );
			}
			// CreateList runs after the data is added, so InitList sees the new slice.
			CreateList();
			uiWindow.SetCount(contentList.Count.ToString());
		}
		
		/// <summary>
		/// itemIndex picks the pooled row and dataIndex the entry, both as passed by the scroll
		/// area.
		/// </summary>
		public void UpdateItem(int itemIndex,int dataIndex) {
			UIGroupFinderListItem item = scrollArea.GetItem( itemIndex );
			UIGroupFinderListItemData data = scrollArea.GetData( dataIndex );
			item.SetData( data,context.messageResource );
		}

		public void SelectItemFirst() {
			// The previous selection is cleared first so at most one entry has selected set.
			if(selectedData != null) {
				SetSelectedItem( false,selectedData );
			}
			// On an empty list the callback still fires, with null, and selectedData is cleared.
			if(scrollArea.GetDataCount() <= 0) {
				selectedData = null;
				if(pointerUpCallback != null) {
					pointerUpCallback( null );
				}
				return;
			}
			int index = 0;
			selectedData = scrollArea.GetData( index );
			SetSelectedItem( true,selectedData );
			if(pointerUpCallback != null) {
				pointerUpCallback( selectedData );
			}
			scrollArea.SetScrollPosition( 0.0f,0.0f );
		}
		
		private void SetSelectedItem(bool b, UIGroupFinderListItemData data) {
			// The flag is stored on the data so a row bound later by UpdateItem shows it through
			// SetData; only the active row now showing this entry, matched by dataIndex, is
			// updated directly.
			data.selected = b;
			for(int i = 0, length = scrollArea.GetItemCount(); i < length ; ++i) {
				UIGroupFinderListItem item = scrollArea.GetItem( i );
				if( ! item.IsActive() ) {
					continue;
				}
				if( item.itemContentData.dataIndex == data.dataIndex ){
					item.SetSelected( b );
					break;
				}
			}
		}
		
		public void SetGrayoutItem(bool b ,int contentId) {
			// The flag is stored on the data entry matched by conditionData.id, so rows bound
			// later gray out through SetData; active rows are matched by contentData.id and
			// updated directly. Each loop stops at its first match.
			for(int i = 0, length = scrollArea.GetDataCount() ; i < length ; ++i) {
				UIGroupFinderListItemData data = scrollArea.GetData( i );
				
				if( data.conditionData.id == contentId ){
					data.entryConditionUnmatched = b;
					break;
				}
			}
			
			for(int i = 0, length = scrollArea.GetItemCount(); i < length ; ++i) {
				UIGroupFinderListItem item = scrollArea.GetItem( i );
				if( ! item.IsActive() ) {
					continue;
				}
				if( item.itemContentData.contentData.id == contentId ){
					item.SetGrayout( b );
					break;
				}
			}
		}
		
		public void Update() {
			// The list is updated before the sort button is checked, and a push plays sound 1004
			// and calls the sort callback before returning.
			scrollArea.Update();
			
			if( uiWindow.GetButton(ButtonIndexSort).GetPushedFlag() ) {
				SoundManager.PlaySE(1004);
				if(pointerUpSortCallback != null) {
					pointerUpSortCallback();
				}
				return;
			}
		}
		
		public void SetSize(float width,float height) {
			animObject.SetSize( width,height );
			uiWindow.SetSize( width,height );
			// The top strip follows only the width and keeps a fixed 64 px height.
			uiWindowTopUnder.SetSize( width,64);
		}
		
		public void SetPosition(float x ,float y) {
			animObject.SetPosition( x,y );
			
			LocateObjects();
		}
		
		public bool IsActive() {
			return animObject.IsActive();
		}
		
		public bool IsAnimation() {
			return animObject.IsAnimation();
		}
		
		public void SetPrevScrollPosition() {
			scrollArea.SetPrevScrollPosition();
		}
		
		public int GetDataCount() {
			return scrollArea.GetDataCount();
		}
		
		private void LocateObjects() {
		}
		
		public void SetEnableControl(bool enable) {
			enableControl = enable;
			uiWindow.SetEnableControl( enable );
			scrollArea.SetEnableControl( enable );
			pageControl.SetEnableControl( enable );
		}
		
		public void TotalizedEnableStatedChanged(bool enable) {
			if( enable ) {
				// An outside enable takes effect only if this menu's own setting allows it: with
				// enableControl false, enable true still disables. enableControl itself is not
				// changed, so a later outside enable brings back the menu's own setting.
				enable = enableControl;
			}
			
			uiWindow.SetEnableControl( enable );
			scrollArea.SetEnableControl( enable );
			pageControl.TotalizedEnableStatedChanged( enable );
		}
		
		
		//LegacyUITableViewListener ...
		public void OnPointerDown(PointerEventData e, int viewIndex) {
		}
		
		/// <summary>
		/// Checks each row whose GameObject is active and handles only the first whose background
		/// contains the pointer: a sound is played, the previous selection is cleared, the tapped
		/// row's data is selected and passed to the callback.
		/// </summary>
		public void OnPointerUp(PointerEventData e, int viewIndex) {
			
			for(int i = 0,iLength = scrollArea.GetItemCount(); i < iLength ; ++i) {
				UIGroupFinderListItem item = scrollArea.GetItem( i );
				if( ! item.gameObject.activeSelf ) {
					continue;
				}
				
				if( item.GetPushedFlag(e) ) {
					SoundManager.PlaySE(1004);
					if(selectedData != null) {
						SetSelectedItem( false,selectedData );
					}
					selectedData = item.itemContentData;
					SetSelectedItem( true,selectedData );
					if(pointerUpCallback != null) {
						pointerUpCallback( item.itemContentData );
					}
					break;
				}
			}
		}
		
		public void StartOpenAnimation() {
			animObject.StartOpenAnimation();
			// Input is enabled as soon as the opening animation starts and disabled as soon as
			// closing starts.
			SetEnableControl( true );
		}
		
		public void StartCloseAnimation() {
			animObject.StartCloseAnimation();
			SetEnableControl( false );
		}
		
		public void UpdateLoopAnimation(float t) {
			scrollArea.UpdateLoopAnimation( t );
		}
		
	}
}
