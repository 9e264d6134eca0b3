/*
 * Shows a window that slides in from the left with a sort button and a scrolling list of
 * cutscenes, built on a menu window and a reusable scroll area. UpdateItemList clears the data,
 * picks cutscene master records for the current quest or for the map according to listType, sorts
 * them by globalFlag and id, rebuilds the list and sets the title and count. The scroll area calls
 * UpdateItem to bind entries to its pooled rows, OnPointerUp turns a press on a row's button into
 * pointerUpCallback, and Update polls the sort button for pointerUpSortCallback.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using UnityEngine.EventSystems;

namespace Briletro{
	/// <summary>
	/// Wraps one cutscene record as a list entry; the sort comparers and the rows read it through
	/// cutsceneData.
	/// </summary>
	public class UIAlbumSceneItemData{
		public CutsceneData	cutsceneData = null;

		public UIAlbumSceneItemData( CutsceneData inCutsceneData ){
			cutsceneData = inCutsceneData;
		}
	}

	public class LegacyUIAlbumSceneList : IUIAnimationLoop, LegacyUITableViewListener{
		private const int Width  = 552;
		private const int Height  = 636;
		private const int ScrollAreaWidth = 512;
		private const int ScrollAreaHeight = 512;
		
		public delegate void OnPointerUpCallback( UIAlbumSceneItemData itemData );
		public delegate void OnPointerUpSortFilterCallback();

		public OnPointerUpCallback			pointerUpCallback		= null;
		public OnPointerUpSortFilterCallback pointerUpSortCallback	= null;

		public	enum ListType{
			Quest,
			Map ,
		}
		private enum ButtonIndex{
			Sort,
			Max ,
		}

		/// <summary>
		/// listType and questData outlive each call, so the two-argument UpdateItemList rebuilds
		/// with whatever the last four-argument call set.
		/// </summary>
		private ListType listType = ListType.Quest;

		private QuestData questData = null;
		
		private LegacyUIMenuWindow _window = null;
		
		//sortType.
		private AlbumSortType	sortType	= AlbumSortType.IdAsc;

		private QuestManager _questManager = null;
		private FieldMessageResource _fieldMessage;
		private LegacyUICreator _uiCreator=null;
		private LegacyUIListBase<UIAlbumSceneItemData, LegacyUIAlbumSceneListItem> _scrollArea = null;
		private LegacyUIAnimationObjectNew _animObject;
		
		//-----.
		public LegacyUIAlbumSceneList( UICanvas uiCanvas,
		                        FieldContext inFieldContext, QuestManager inQuestManager,
			LegacyUICreator inUICreator){
			_fieldMessage = inFieldContext.messageResource;
			_questManager = inQuestManager;
			_uiCreator = inUICreator;
			
			_animObject = new LegacyUIAnimationObjectNew( uiCanvas.canvasTransform, "AlbumSceneList" );
			_animObject.SetAnimationType( LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft );
			_animObject.SetAnchor( RectTransformAnchor.LeftCenter );
			_animObject.SetActive( false );
			_animObject.SetLoopObject( this );
			RectTransform parentTransform = _animObject.GetTransform();
			
			// _window.
			_window = new LegacyUIMenuWindow( parentTransform, inUICreator );
			
			//ScrollArea.
			_scrollArea = new LegacyUIListBase<UIAlbumSceneItemData, LegacyUIAlbumSceneListItem>( parentTransform, "ScrollArea" );
			// Rows are 512 by 136 inside a 512 by 512 visible area, and this object is the
			// table-view listener that receives pointer events.
			_scrollArea.CreateScrollAreaObject(
				LegacyUIScrollbar.ScrollDirection.Vertical,
				ScrollAreaWidth,LegacyUIAlbumSceneListItem.Height,
				ScrollAreaWidth,ScrollAreaHeight,
				this,
				inUICreator
			);
			// UpdateItem is the hook the scroll area calls to bind a data entry to a pooled row;
			// 512 / 136 is about 3.8, so the five rows made below exceed what the visible area
			// holds at once.
			_scrollArea.updateItemCallBack = UpdateItem;
			_scrollArea.SetReuse(true);
			
			//01：項目数5個用意しておく.
			CreateMenuItems(5);
			
			//03：選択用ボタン用意する.
			CreateButtons();
			
			SetSize( Width,Height );
			LocateObjects();
		}
		
		/// <summary>
		/// Null checks let a second call do nothing; no other method checks these fields, so this
		/// must be the last call.
		/// </summary>
		public void Destroy(){
			if( _scrollArea != null ){
				_scrollArea.Destroy();
				_scrollArea = null;
			}
			if( _animObject != null ){
				_animObject.Destroy();
				_animObject=null;
			}
		}
		
		/// <summary>
		/// Row 0 is built with CreateObjects and every later row is an Instantiate clone of row 0's
		/// GameObject wrapped through Duplicate, so row 0 must be added to the scroll area before
		/// the loop reaches i = 1.
		/// </summary>
		public void CreateMenuItems( int num ){
			_scrollArea.CreateMenuItems( num );
			RectTransform contentsRect = _scrollArea.GetContentRectTransform();
			for( int i=0; i<num; ++i ){
				LegacyUIAlbumSceneListItem item;
				if( i == 0 ){
					item = new LegacyUIAlbumSceneListItem( contentsRect, _fieldMessage );
					item.CreateObjects( _uiCreator );
				}
				else{
					GameObject baseObject =  UnityEngine.Object.Instantiate( _scrollArea.GetItem(0).gameObject );
					item = new LegacyUIAlbumSceneListItem( _fieldMessage );
					item.Duplicate( contentsRect,baseObject );
				}
				_scrollArea.AddScrollItem(item);
			}
		}
		
		public void CreateList(){
			// InitList runs after the data has been added and sorted; the empty-list message is
			// passed along on every rebuild.
			_scrollArea.InitList();
			_scrollArea.ShowEmptyText( _fieldMessage.albumMenuMessage.GetMessage( AlbumMenuMsgNo.ALBUM_MENU_MSG_LIST_EMPTY_SCENE_LIST),_uiCreator );
		}

		public void ClearMenu(){
			_scrollArea.ClearData();
		}
		
		private void CreateButtons(){
			// ButtonIndex.Max is the count, so one button, Sort, is created.
			_window.CreateButtons( (int)ButtonIndex.Max );
			_window.SetButton( (int)ButtonIndex.Sort,LegacyUIMenuWindow.ButtonType.Normal,_fieldMessage.fieldMessage.GetMessage( 602 ) );
			_window.SetButtonSize( (int)ButtonIndex.Sort,128 );
			_window.SetButtonPosition( (int)ButtonIndex.Sort, 150 );
		}
		
		//---------- dataのUPDATE.
		public void UpdateItemList( QuestData inQuestData, ListType inListType, MasterDatas masterDatas, SaveData saveData ){
			this.questData	= inQuestData;
			this.listType	= inListType;
			UpdateItemList( masterDatas, saveData );
		}
		
		
		public void UpdateItemList( MasterDatas masterDatas, SaveData saveData ){
			// The list helpers only append with AddData, so the old entries must be cleared first
			// or they would pile up across calls.
			ClearMenu();
			
			switch( listType ){
			case ListType.Quest:
				UpdateItemListForQuest( masterDatas, saveData );
				break;
			case ListType.Map:
				UpdateItemListForMap( masterDatas, saveData );
				break;
			}
		}
		
		private void UpdateItemListForQuest( MasterDatas masterDatas, SaveData saveData ){
			string questName = string.Empty;
			// A null questData skips filtering and leaves the name empty, so an empty list with a
			// blank name in the title is built.
			if( questData != null ){
				switch( questData.questCategory ){
				case QuestCategory.Main:
					UpdateItemListQuest(
					                    questData, CutsceneCategory.MainQuest, masterDatas, saveData  );
					break;
				case QuestCategory.Sub:
					UpdateItemListQuest(
					                    questData, CutsceneCategory.SubQuest, masterDatas, saveData  );
					break;
				case QuestCategory.Job:
					UpdateItemListQuest(
					                    questData, CutsceneCategory.JobQuest, masterDatas, saveData  );
					break;
				case QuestCategory.Event:
					UpdateItemListEvent(
					                    questData, CutsceneCategory.EventQuest, masterDatas, saveData  );
					break;
				// Any other category returns right after the clear, without rebuilding the list or
				// updating the title and count.
				default:
					return;
				}
				
				questName = questData.questTitleName;
			}
			
			// Sorting comes before CreateList so rows are laid out in sort order; the count shown
			// is the number of entries that passed the filters.
			Sort();
			CreateList();
			
			//title text表示.
			_window.SetTitle( TextUtil.Replace(_fieldMessage.albumMenuMessage.GetMessage(AlbumMenuMsgNo.ALBUM_MENU_MSG_LIST_TITLE_SCENE_LIST),questName) );
			_window.SetCount(_scrollArea.GetDataCount().ToString());
		}
		
		private void UpdateItemListForMap( MasterDatas masterDatas, SaveData saveData ){
			// Map scenes are not tied to questData, so the title template below is filled with an
			// empty string.
			UpdateItemListMap( CutsceneCategory.Map, masterDatas, saveData );
			
			Sort();
			CreateList();
			
			//title text表示.
			_window.SetTitle( TextUtil.Replace(_fieldMessage.albumMenuMessage.GetMessage(AlbumMenuMsgNo.ALBUM_MENU_MSG_LIST_TITLE_SCENE_LIST),string.Empty ) );
			_window.SetCount(_scrollArea.GetDataCount().ToString());
		}
		
		//----クエストにリンクしている、アルバムシーンリスト.
		private void UpdateItemListQuest( QuestData inQuestData,CutsceneCategory cutsceneCategory, MasterDatas masterDatas, SaveData saveData ){
			 
			// Keeps records of the given category whose categoryID is non-zero and equals the
			// quest's id. If the quest is offered in the save data, scenes whose globalFlag is at
			// or above the quest's main sequence are dropped: with main sequence 3, globalFlag 2
			// stays and 3 goes. When the quest is not offered, every matching scene is listed.
			for( int i=0; i<masterDatas.masterCutsceneData.records.Length; ++i ){
				CutsceneData cutsceneData = masterDatas.masterCutsceneData.records[i ];
				if( cutsceneData.category != cutsceneCategory )continue;
				
				//categoryIDが見つからなかったらcontinue
				if( cutsceneData.categoryID == 0 ||
					 cutsceneData.categoryID != inQuestData.id ) continue;
				
				//ロードしているセーブデータのシナリオ番号が可変がある場合はカットシーンデータのグローバルフラグがシナリオ進行番号以上場合はリストアップしない.
				if( saveData.IsQuestOffer( inQuestData.id ) && cutsceneData.globalFlag >= _questManager.GetMainSequence( inQuestData.id )){
					continue;
				}
				 
				UIAlbumSceneItemData item = new UIAlbumSceneItemData( cutsceneData );
				 
				_scrollArea.AddData( item );
			}
		}
		private void UpdateItemListEvent( QuestData inQuestData,CutsceneCategory cutsceneCategory, MasterDatas masterDatas, SaveData saveData ){
			 
			// Same filter as UpdateItemListQuest, used for event quests.
			for( int i=0; i<masterDatas.masterCutsceneData.records.Length; ++i ){
				CutsceneData cutsceneData = masterDatas.masterCutsceneData.records[i ];
				if( cutsceneData.category != cutsceneCategory ) continue;
				
				//categoryIDが見つからなかったらcontinue
				if( cutsceneData.categoryID == 0 ||
					cutsceneData.categoryID != inQuestData.id ) continue;
				
				//ロードしているセーブデータのシナリオ番号が可変がある場合はカットシーンデータのグローバルフラグがシナリオ進行番号以上場合はリストアップしない.
				if( saveData.IsQuestOffer( inQuestData.id ) && cutsceneData.globalFlag >= _questManager.GetMainSequence( inQuestData.id )){
					continue;
				}
				
				UIAlbumSceneItemData item = new UIAlbumSceneItemData( cutsceneData );

				_scrollArea.AddData( item );
			}
		}
		private void UpdateItemListMap( CutsceneCategory cutsceneCategory ,MasterDatas masterDatas, SaveData saveData){
			// A map scene is listed only when its categoryID is non-zero and its globalFlag is
			// non-zero and already set in the save data; master record order is kept until Sort
			// runs.
			for( int i=0; i<masterDatas.masterCutsceneData.records.Length; ++i ){
				CutsceneData cutsceneData = masterDatas.masterCutsceneData.records[i ];
				if( cutsceneData.category != cutsceneCategory ) continue;
				
				//mapIDが見つからなかったらcontinue
				if( cutsceneData.categoryID == 0 )continue;

				//全体フラグが立っていない場合は、継続させない.
				if( cutsceneData.globalFlag == 0 ||
				    saveData.IsGlobalFlag( cutsceneData.globalFlag ) == false )continue;
				
				UIAlbumSceneItemData item = new UIAlbumSceneItemData( cutsceneData );
				
				_scrollArea.AddData( item );
			}
		}

		//--------- sort type.
		public void SetSortType( AlbumSortType inSortType ){
			sortType = inSortType;
		}
		
		public AlbumSortType GetSortType(){
			return sortType;
		}
	    
		//----------- SORT.
		private void Sort(){
			// A sort type other than IdAsc and IdDesc leaves the entries in master record order.
			switch( sortType ){
			case AlbumSortType.IdAsc:
				_scrollArea.SortData( CompareAlbumSceneAsc );
				break;
			case AlbumSortType.IdDesc:
				_scrollArea.SortData( CompareAlbumSceneDesc );
				break;
			}
		}
		private static int CompareAlbumSceneAsc( UIAlbumSceneItemData lhs,UIAlbumSceneItemData rhs ){
			// Orders by globalFlag, then by id; comparing globalFlag 5 with 3 returns 2, so the
			// higher flag sorts later.
			if( lhs.cutsceneData.globalFlag != rhs.cutsceneData.globalFlag )return lhs.cutsceneData.globalFlag-rhs.cutsceneData.globalFlag;
			return lhs.cutsceneData.id - rhs.cutsceneData.id;
		}
		private static int CompareAlbumSceneDesc( UIAlbumSceneItemData lhs,UIAlbumSceneItemData rhs ){
			// Swapping the arguments reverses both keys, so ties on globalFlag also run by
			// descending id.
			return CompareAlbumSceneAsc(rhs,lhs);
		}
		
		//----------- UPDATE.
		public void Update(){
			// The scroll area updates first, then the sort button is polled; a press plays a sound
			// effect and only notifies through the callback, since this class never changes
			// sortType by itself.
			_scrollArea.Update();
			if( _window.GetButton( (int)ButtonIndex.Sort ).GetPushedFlag() ){
				SoundManager.PlaySE( 1004 );
				if( pointerUpSortCallback != null ){
					pointerUpSortCallback();
				}
			}
		}

		public void SetSize( float width,float height ){
			_animObject.SetSize( width,height );
			_window.SetSize( width,height );
		}
		public void SetPosition( float x, float y ){
			// LocateObjects is empty, so only the animation object moves.
			_animObject.SetPosition( x,y );
			LocateObjects();
		}
		
		//----------- NOW OPEN.
		public bool IsActive(){
			return _animObject.IsActive();
		}
		public bool IsAnimation(){
			return _animObject.IsAnimation();
		}
		//----------- 前回使用したScrollArea Positionにセット.
		public void SetPrevScrollPosition(){
			_scrollArea.SetPrevScrollPosition();
		}
		//---------- ItemDataの数.
		public int GetDataCount(){
			return _scrollArea.GetDataCount();
		}
		
		//-------------- Member Object Location.
		private void LocateObjects(){
		}
		
		//----------- Enable Control.
		public void SetEnableControl( bool enable ){
			_window.SetEnableControl( enable );
			_scrollArea.SetEnableControl( enable );
		}
		
		//-------------- CallBack.
		public void UpdateItem( int startIndex, int allIndex ){
			//表示されるItemの数だけ来る.
			LegacyUIAlbumSceneListItem item = _scrollArea.GetItem( startIndex );
			// startIndex picks the pooled row and allIndex the data entry, so one row shows
			// different entries as the list scrolls.
			UIAlbumSceneItemData data = _scrollArea.GetData( allIndex );
			item.SetData( data );
		}
		
		public void OnPointerDown(UnityEngine.EventSystems.PointerEventData e, int viewIndex ){
		}
		
		public void OnPointerUp(UnityEngine.EventSystems.PointerEventData e, int viewIndex ){
			// Checks each active row's button in pool order, skipping inactive rows, and reports
			// only the first hit with the data bound to that row; viewIndex is not used.
			for( int i = 0; i<_scrollArea.GetItemCount(); ++ i ){
				LegacyUIAlbumSceneListItem item = _scrollArea.GetItem(i);
				if( item.gameObject.activeSelf == false )continue;
				if( item.GetPushedFlag(e) ){
					if( pointerUpCallback != null ){
						pointerUpCallback(item.albumData );
					}
					break;
				}
			}
		}
		
		//-------- animation.
		public void StartOpenAnimation(){
			_animObject.StartOpenAnimation();
			// Control is turned on as the slide-in starts.
			SetEnableControl( true );
		}
		
		public void StartCloseAnimation(){
			_animObject.StartCloseAnimation();
			// Input is turned off at the start of the close so the list cannot be pressed while it
			// slides out.
			SetEnableControl( false );
		}
		
		public void UpdateLoopAnimation( float t ){
			// Forwards t unchanged to the scroll area; this object is registered with the
			// animation object through SetLoopObject in the constructor.
			_scrollArea.UpdateLoopAnimation( t );
		}
	}
}
