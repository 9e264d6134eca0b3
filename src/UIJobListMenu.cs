/*
 * Builds and runs a window that slides in from the right and lists a character's jobs. The
 * constructor creates the animation object, then a titled window, a scrolling list of ten job
 * buttons and two bottom buttons; the later pieces hang off the animation object's transform.
 * UpdateItemList fills the list's data from a character status, filtered by _filterList, then
 * sorts and calls InitList. The list calls UpdateItem back to bind one data row to one button
 * slot. Update is polled by the owner: it advances the list, refreshes icons and forwards filter
 * presses to pointerUpFilterButtonCallBack.
 */
using UnityEngine;
using UnityEngine.EventSystems;

///////////////////////////////////////////////////////////////////////////////
// UIJobListMenu
//
// 所持ジョブ一覧
//
///////////////////////////////////////////////////////////////////////////////
namespace Briletro
{
	public class UIJobListMenu : IUIAnimationLoop, LegacyUITableViewListener
	{
		/// <summary>
		/// Outer size, applied to both the animation object and the window by SetSize at the end of
		/// the constructor.
		/// </summary>
		public const int Width			= 552;
		public const int Height			= 636;
		/// <summary>
		/// Viewport of the job list; the constructor pairs it with item slots 512 wide and 136
		/// tall.
		/// </summary>
		public const int ScrollAreaWidth	= 512;
		public const int ScrollAreaHeight	= 505;

		/// <summary>
		/// Slots in the window's button array. ButtonIndexMax is the count passed to CreateButtons,
		/// so any new index must stay below it.
		/// </summary>
		private const int ButtonIndexClose	= 0;
		private const int ButtonIndexFilter = 1;
		private const int ButtonIndexMax	= 2;

		private StatusMenuContext					_context;
		/// <summary>
		/// Passed to every SetJobData call in UpdateItem and emptied by deleteAll in Destroy.
		/// </summary>
		private UIResourceManager					_uiResourceManager	= new UIResourceManager( 10 );
		/// <summary>
		/// Set by UpdateItemList. UpdateItem compares its growth.jobId with each row to mark the
		/// equipped job, so it must be set before rows are bound.
		/// </summary>
		private CharacterStatus						_currentCharacterStatus;

		private LegacyUIMenuWindow					_window;
		private LegacyUIListBase<UIJobListData, LegacyUIJobButton>	_scrollArea;

		private LegacyUIAnimationObjectNew			_animObject;
		/// <summary>
		/// Starts as an empty array, not null, so UpdateItemList can pass it to IsSkipFilter before
		/// SetFilterList has been called.
		/// </summary>
		private SortFilterTypeData[]				_filterList		  = new SortFilterTypeData[0];
		public delegate void	OnPointerUpSortFilterButtonCallBack();
		/// <summary>
		/// Invoked from Update after the filter button reports a push; it may be left unset.
		/// </summary>
		public OnPointerUpSortFilterButtonCallBack pointerUpFilterButtonCallBack;

		//
		// コンストラクタ
		//
		public UIJobListMenu(RectTransform parent, StatusMenuContext context, LegacyUICreator uiCreator)
		{
			_context							= context;

			// アニメーションオブジェクト作成
			_animObject							  = new LegacyUIAnimationObjectNew( parent, "JobListMenu" );
			_animObject.SetAnimationType		  ( LegacyUIAnimationObjectNew.AnimationType.SlideInFromRight );
			_animObject.SetAnchor				  ( RectTransformAnchor.Bottom | RectTransformAnchor.Right );
			_animObject.SetActive				  ( false );
			// Registers this instance, which implements IUIAnimationLoop, as the animation
			// object's loop target.
			_animObject.SetLoopObject			  ( this );

			RectTransform trans					= _animObject.GetTransform();

			// ウインドウ作成
			_window								= new LegacyUIMenuWindow( trans, uiCreator );
			_window.SetTitle					  ( _context.message.statusMenuMessage.GetMessage( StatusMenuMsgNo.PROFILE_MENU_JOB ) );

			// スクロールエリア作成
			_scrollArea							= new LegacyUIListBase<UIJobListData, LegacyUIJobButton>( trans, "JobTable" );
			// This instance is passed as the table listener, which is why it implements the
			// pointer handlers below.
			_scrollArea.CreateScrollAreaObject	  ( ScrollAreaWidth, 136, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator );
			// The list calls UpdateItem with a slot index and a data index whenever a slot must
			// show a row.
			_scrollArea.updateItemCallBack		= UpdateItem;
			_scrollArea.SetPosition				  ( 0.0f, -2.0f );

			// Item作成
			CreateJobItems						( 10, uiCreator );

			// ボタン作成
			CreateButtons						();

			// サイズ設定
			SetSize								( Width, Height );
		}

		//
		// 破棄
		//
		public void Destroy()
		{
			// The null checks let Destroy run more than once. The scroll area goes first because
			// it is parented under the animation object's transform.
			if( _scrollArea != null )
			{
				_scrollArea.Destroy();
				_scrollArea						= null;
			}

			if ( _animObject != null )
			{
				_animObject.Destroy				();
				_animObject						= null;
			}

			// Releases what UpdateItem loaded through SetJobData.
			_uiResourceManager.deleteAll		();
		}

		//
		// ItemListを作成
		//
		private void CreateJobItems(int num, LegacyUICreator uiCreator)
		{
			_scrollArea.CreateMenuItems			( num );
			RectTransform contentArea			= _scrollArea.GetContentRectTransform();

			for( int i = 0; i < num; ++i )
			{
				LegacyUIJobButton	jobButton;

				// Only button 0 is built from scratch; every later one clones its GameObject. That
				// works only because button 0 is added with AddScrollItem before the second pass
				// reads GetItem(0).
				if ( i < 1 )
				{
					jobButton						= new LegacyUIJobButton( contentArea, _context.message );
					jobButton.CreateObjects			(  uiCreator );
				}
				else
				{
					GameObject	jobButtonObj		= GameObject.Instantiate ( _scrollArea.GetItem(0).gameObject );
					jobButton						= new LegacyUIJobButton( _context.message );
					jobButton.Duplicate				(  contentArea, jobButtonObj );
				}
				_scrollArea.AddScrollItem( jobButton );
			}
		}

		//
		// ボタンを作成
		//
		private void CreateButtons()
		{
			// Both buttons are 152 wide, at x -168 and x +168, so they sit mirrored about the
			// centre.
			_window.CreateButtons				( ButtonIndexMax );

			// 閉じる
			_window.SetButton					( ButtonIndexClose, LegacyUIMenuWindow.ButtonType.Cancel, _context.message.itemMenuMessage.GetMessage( 1102 ) );
			_window.SetButtonSize				( ButtonIndexClose, 152.0f );
			_window.SetButtonPosition			( ButtonIndexClose, -168f );

			// フィルター
			_window.SetButton					( ButtonIndexFilter, LegacyUIMenuWindow.ButtonType.Normal, _context.message.fieldMessage.GetMessage( 604 ) );
			_window.SetButtonSize				( ButtonIndexFilter, 152.0f );
			_window.SetButtonPosition			( ButtonIndexFilter, 168f );
		}

		/// <summary>
		/// Hides only the close button. GetPushedFlagCloseButton still returns true through
		/// KeyConfig.ActionBackDown.
		/// </summary>
		public void SetBackButtonActive(bool b)
		{
			_window.GetButton( ButtonIndexClose ).gameObject.SetActive( b );
		}
		//
		// 更新
		//
		public void Update()
		{
			// スクロールエリア
			_scrollArea.Update();

			// Inactive buttons are skipped, so only displayed slots update their icon.
			for( int i = 0; i< _scrollArea.GetItemCount() ; i++ )
			{
				if( _scrollArea.GetItem( i ).IsActive() )
				{
					_scrollArea.GetItem( i ).UpdateJobIcon();
				}
			}

			// The sound plays even when no callback is assigned.
			if( _window.GetButton( ButtonIndexFilter ).GetPushedFlag() )
			{
				SoundManager.PlaySE( 1004 );
				if( pointerUpFilterButtonCallBack != null )
				{
					pointerUpFilterButtonCallBack();
				}
			}
		}

		//
		// メニューを閉じるボタンを押されたかどうか
		//
		public bool GetPushedFlagCloseButton()
		{
			// While the open or close animation runs, no close request is reported. After it ends,
			// either the close button or the back action counts.
			if ( this.IsAnimation() )
			{
				return false;
			}

			return ( _window.GetButton( ButtonIndexClose ).GetPushedFlag() || KeyConfig.ActionBackDown() );
		}


		//
		// 閉じる
		//
		public void Close()
		{
			SoundManager.PlaySE					( 1001 );
			StartCloseAnimation					();
		}

		//
		// サイズ設定
		//
		public void SetSize(float width, float height)
		{
			_animObject.SetSize( width, height );
			_window.SetSize( width, height );
		}
		//
		// サイズ取得
		//
		public Vector2 GetSize()
		{
			return _animObject.GetSize();
		}

		//
		// 座標設定
		//
		public void SetPosition(float x, float y)
		{
			_animObject.SetPosition( x, y );
		}

		//
		// アクティブ
		//
		public bool IsActive()
		{
			return _animObject.IsActive();
		}

		//
		// アニメーション中
		//
		public bool IsAnimation()
		{
			return _animObject.IsAnimation();
		}


		//
		// イベントステートのおかげで操作可能かどうか切り替える
		//
		public void TotalizedEnableStatedChanged(bool b)
		{
			// Both enable switches set the list directly. They differ on the window: this one
			// calls SetEnableControl, the next calls SetEnableControlReserve.
			_scrollArea.SetEnableControl	( b );
			_window.SetEnableControl		( b );
		}

		//
		// ボタン操作可能かどうか切り替え
		//
		public void SetEnableControl(bool b)
		{
			_scrollArea.SetEnableControl	( b );
			_window.SetEnableControlReserve	( b );
		}
		//
		// ソートフィルター設定
		//
		public void SetFilterList( SortFilterTypeData[] filterList )
		{
			_filterList	= filterList;
		}

		public SortFilterTypeData[] GetFilterList ()
		{
			return _filterList;
		}
		//
		// アクターの情報を使って、リストを更新
		//
		public void UpdateItemList(Character character, CharacterStatus characterStatus )
		{
			// Stored before the list is rebuilt, because the UpdateItem callbacks that follow read
			// it.
			_currentCharacterStatus = characterStatus;
			_scrollArea.ClearData();

			int allIndex = 0;
			// For the user's own character every owned job is a candidate. Jobs missing from
			// master data or rejected by the filter are dropped, and allIndex counts only kept
			// rows. Example: five jobs, the second filtered out, give rows 0 to 3.
			if( character.IsMy )
			{
				for( int i = 0; i < characterStatus.jobData.jobList.Length; ++i )
				{
					CharacterJobStatus characterJob = characterStatus.jobData.jobList[i];
					JobData masterJob	= _context.masterDatas.masterJobData.GetById ( characterJob.jobId );
					if ( masterJob == null )
					{
						continue;
					}
					if( LegacyUISortFilterJob.IsSkipFilter( masterJob , _context.masterDatas.masterJobFamilyRelationData, _filterList) )
					{
						continue;
					}
					UIJobListData	data	= new UIJobListData( characterJob.jobLv, masterJob );
					data.allIndex = allIndex;
					allIndex++;
					_scrollArea.AddData( data );
				}
			}
			else if( character.IsPartner )
			{
				// A partner shows only its current growth job, at growth.baseLevel. A missing
				// master job counts as filtered out, which leaves the list empty, as it also is
				// for a character that is neither mine nor a partner.
				CharacterStatus characterJob = characterStatus;
				{
					JobData masterJob = _context.masterDatas.masterJobData.GetById ( characterJob.growth.jobId );
					bool isSkipFilter = true;
					if ( masterJob != null )
					{
						isSkipFilter = LegacyUISortFilterJob.IsSkipFilter( masterJob, _context.masterDatas.masterJobFamilyRelationData, _filterList );
					}
					if( !isSkipFilter )
					{
						UIJobListData	data	= new UIJobListData( characterJob.growth.baseLevel, masterJob );
						data.allIndex = allIndex;
						allIndex++;
						_scrollArea.AddData( data );
					}
				}
			}
			Sort();
			_scrollArea.InitList();
		}

		public void UpdateItem(int startIndex, int allIndex)
		{
			// startIndex chooses the on-screen button and allIndex the data row it shows.
			LegacyUIJobButton	jobButton	= _scrollArea.GetItem(startIndex);
			UIJobListData data		= _scrollArea.GetData(allIndex);

			jobButton.SetJobData			( data, LegacyUIJobList.ListType.JobSkillList, _context.masterDatas, _uiResourceManager );
			jobButton.SetButtonType			( LegacyUIJobButton.ButtonType.None );
			// Marks the row whose job is the status's current growth job as equipped and clears
			// the mark on every other row.
			if( _currentCharacterStatus.growth.jobId == data.masterData.id )
			{
				jobButton.SetEquipType			( UIJobListData.EquipType.My );
			}
			else
			{
				jobButton.SetEquipType			( UIJobListData.EquipType.None );
			}
		}

		//
		// ポインターイベント
		//
		public void OnPointerDown( PointerEventData eventData, int viewIndex )
		{
		}

		public void OnPointerUp( PointerEventData eventData, int viewIndex )
		{
		}


		//
		//	開くアニメーションスタート
		//
		public void StartOpenAnimation()
		{
			_animObject.StartOpenAnimation	();
		}
		//
		//	閉じるアニメーションスタート
		//
		public void StartCloseAnimation()
		{
			_animObject.StartCloseAnimation	();
		}

		//
		// ループアニメーションを更新
		//
		public void UpdateLoopAnimation	(float t)
		{
			_scrollArea.UpdateLoopAnimation	(t);
		}

		//
		//	装備を全リストのIndexでソートする
		//
		private void Sort()
		{
			// Orders rows by CompareByAllIndex, then renumbers allIndex 0 to n-1 so each index
			// again equals its position.
			_scrollArea.SortData( UIJobListSort.CompareByAllIndex );
			for( int i = 0; i < _scrollArea.GetDataCount(); i++ )
			{
				_scrollArea.GetData(i).allIndex = i;
			}
		}
	}
}
