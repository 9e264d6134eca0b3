/*
 * A card menu scene that runs as a state machine, advanced one handler per Update call. Start
 * stores the context, gets the canvas and creates the background, then Update walks Load →
 * CheckAlreadyAlstCardDataCached → WaitLoadEnd → Init → Update. Loading waits until the resources
 * and both inventory caches are ready; Init then builds the side panel and the list window and
 * opens the list. Side-panel callbacks switch the list between viewing and deck editing, and send
 * a deck update request first when the list reports an edit. Going back starts the close
 * animations and enters Release, which frees everything once they stop and sets Null so IsFinished
 * reports true.
 */
namespace Briletro
{
	using UnityEngine;
	using UnityEngine.UI;

	public class AlstCardMenuMain : ISidePanelMenu, UIControllableObserverListner, IScene
	{
		/// <summary>
		/// Values are used as side-panel button tags and cast back in OnPointerUpMenuButton;
		/// CreateSidePanel pushes buttons only for AlstCardList and EditDeck.
		/// </summary>
		enum MenuType
		{
			Root = 0,
			AlstCardList = 1,
			EditDeck = 2,
			Back = 3,
			Max,
		}

		/// <summary>
		/// Null is both the starting and the finished state, so IsFinished is already true before
		/// Start is called.
		/// </summary>
		enum StateID
		{
			Null = 0,
			Load,
			CheckAlreadyAlstCardDataCached,
			WaitLoadEnd,
			Init,
			Update,
			Release,
		}

		// 現在の状態
		private StateID _state = AlstCardMenuMain.StateID.Null;
		// フィールドへの参照
		private FieldContext _fieldContext = null;
		private MasterAlstCardData _master = null;
		private UserData _userData = null;

		// アルストカードで使うリソース
		private AlstCardResourceManager _resource = null;
		private AlstCardCommonUIResourceCache _commonResourceCache = null;

		private UICanvas _uiCanvas = null;
		private LegacyUICreator _uiCreator = null;

		private LegacyUIFullScreenMenuBG _bgImage = null;

		private LegacyUIAlstCardItemList _cardListWindow = null;
		private LegacyUIAlstCardInformation _cardInformation = null;

		public AlstCardMenuMain()
		{

		}

		// 開始
		public void Start(FieldContext fieldContext, MasterAlstCardData masterData,
			UserData userData, LegacyUICreator uiCreator)
		{
			_fieldContext = fieldContext;
			_master = masterData;
			_userData = userData;
			_uiCreator = uiCreator;

			// UIキャンバスを取得。ここが親になる
			_uiCanvas = UICanvasManager.getInstance().getCanvas( UICanvas.Element.AdvapakoCardMenu );

			// 全画面メニュー共通背景
			_bgImage = new LegacyUIFullScreenMenuBG( _uiCanvas, _uiCreator );

			// Start loads nothing itself; StateLoad runs on the first Update call after this.
			SetState( StateID.Load );
		}

		// UIオブジェクトを配置する
		public void LocateObjects()
		{
			// UIキャンバスの左上座標を取得
			float x = _uiCanvas.getCoords().getLeftX();
			// The origin is the canvas's left edge and bottom edge.
			float y = _uiCanvas.getCoords().getBottomY();

			// xだけ変更
			float sidePanelWidth = 160f - 16f;
			// 160 - 16 = 144, so the list is laid out 144 units right of the canvas's left edge.
			x += sidePanelWidth;

			// カードリストウィンドウを配置
			if( _cardListWindow != null )
			{
				// Half the window's size is added to the offsets, plus a 2-unit drop in y; for a
				// window w wide, x becomes left + 144 + w / 2.
				_cardListWindow.SetPosition( x + _cardListWindow.GetSize().x * 0.5f,
					y + _cardListWindow.GetSize().y * 0.5f - 2f );
			}

			// カード情報ウィンドウを配置
			if( _cardInformation != null )
			{
				// The information window works out its own position from the canvas.
				_cardInformation.LocateObject();
			}
		}

		// 状態設定
		private void SetState( StateID id )
		{
			// Only the ID is stored and no case has an entry action, so the new state's handler
			// first runs on the next Update call.
			_state = id;

			switch( _state )
			{
				case StateID.Load:
					break;

				case StateID.CheckAlreadyAlstCardDataCached:
					break;

				case StateID.WaitLoadEnd:
					break;

				case StateID.Init:
					break;

				case StateID.Update:
					break;

				case StateID.Release:
					break;
			}
		}

		/// <summary>
		/// Loading is only started here; completion is checked through IsLoadEnd in
		/// StateWaitLoadEnd, not assumed.
		/// </summary>
		private void StateLoad()
		{
			// アルストカードで使うリソースをロード
			_resource = new AlstCardResourceManager();
			_resource.LoadOnlyCardResource();

			// 共通リソースをロード
			_commonResourceCache = new AlstCardCommonUIResourceCache();
			_commonResourceCache.Load();

			SetState( StateID.CheckAlreadyAlstCardDataCached );
		}

		/// <summary>
		/// Requests are sent only for data the inventory has not already cached, so on a later
		/// visit with both cached nothing is sent.
		/// </summary>
		private void StateCheckAlreadyAlstCardDataCached()
		{
			// 一度取得済みのIDリストがあれば取得しない

			if( _userData.AlstCardInventroy.IsCachedHaveCardID() == false )
			{
				SendReceiveCardListReq();
			}

			// 一度取得済みのデッキデータがあれば取得しない
			if( _userData.AlstCardInventroy.IsCachedDeckData() == false )
			{
				SendReceiveCardDeckReq();
			}

			SetState( StateID.WaitLoadEnd );
		}

		/// <summary>
		/// Returns early each frame until all four checks pass; if any of them never becomes true,
		/// the menu stays in this state.
		/// </summary>
		private void StateWaitLoadEnd()
		{
			if( _resource.IsLoadEnd() == false )
			{	return;	}

			if( _commonResourceCache.IsLoadEnd() == false )
			{	return;	}

			if( _userData.AlstCardInventroy.IsCachedHaveCardID() == false )
			{	return;	}

			if( _userData.AlstCardInventroy.IsCachedDeckData() == false )
			{	return;	}

			// LoadEnd must come before Init: StateUpdate and the side-panel callbacks use
			// _cardInformation, which is created there.
			LoadEnd();

			SetState( StateID.Init );
		}

		/// <summary>
		/// The information window already exists from LoadEnd, so LocateObjects positions both
		/// windows.
		/// </summary>
		private void StateInit()
		{
			// サイドパネルを生成
			CreateSidePanel();

			// カードリストウィンドウを生成
			CreateCardList();

			// UIを配置
			LocateObjects();

			// カードリストウィンドウを開く
			_cardListWindow.StartOpenAnimation();

			SetState( StateID.Update );
		}

		/// <summary>
		/// Both windows are non-null here, because LoadEnd and StateInit created them before this
		/// state was entered.
		/// </summary>
		private void StateUpdate()
		{
			_cardListWindow.Update();
			_cardInformation.Update();
		}

		/// <summary>
		/// Waits for the close animations started in BackRootMenu; after Release, Null makes
		/// IsFinished return true.
		/// </summary>
		private void StateRelease()
		{
			// アニメーションが終わってたら解放
			if( _cardListWindow.IsAnimation() == false &&
				_cardInformation.GetIsAnimation() == false )
			{
				Release();
				SetState( StateID.Null );
			}
		}

		private void LoadEnd()
		{
			// マテリアル作成
			_commonResourceCache.CreateAlphaSplitMaterial( _uiCreator );

			// カード情報ウィンドウを生成
			CreateCardInformation();
		}

		/// <summary>
		/// Each field is null-checked and then cleared, so a second call, such as Destroy after
		/// StateRelease, does nothing.
		/// </summary>
		private void Release()
		{
			if( _commonResourceCache != null )
			{
				_commonResourceCache.Destroy();
				_commonResourceCache = null;
			}

			if( _resource != null )
			{
				_resource.Destroy();
				_resource = null;
			}

			if( _bgImage != null )
			{
				_bgImage.Destroy();
				_bgImage = null;
			}

			if( _cardListWindow != null )
			{
				_cardListWindow.Destroy();
				_cardListWindow = null;
			}

			if( _cardInformation != null )
			{
				_cardInformation.Destroy();
				_cardInformation = null;
			}
		}


		/// <summary>
		/// Pops the panel pushed by CreateSidePanel and starts both close animations; teardown is
		/// left to StateRelease so the animations can finish.
		/// </summary>
		private void BackRootMenu()
		{
			_fieldContext.uiField.uiImproveSidePanel.PopPanel();

			// リストウィンドウを閉じる
			_cardListWindow.StartCloseAnimation();

			// カード情報ウィンドウを閉じる
			_cardInformation.StartCloseAnimation();

			SetState( StateID.Release );
		}

		// 編集したデッキの情報を送る
		private void CheckDeckEdited()
		{
			if( _cardListWindow.GetIsDeckEdited() == true )
			{
				SendUpdataCardDeckReq();
			}
		}

		/// <summary>
		/// List callback in show-card mode. An owned card replaces the data of an open window or
		/// opens a closed one with it; an unowned card closes the window.
		/// </summary>
		private void OnPointerUpInShowCardMode( AlstCardStatusData data )
		{
			if( data.isHave == true )
			{
				if( _cardInformation.GetIsOpen() == true )
				{
					_cardInformation.SetAlstCardStatusData( data );
				}
				else
				{
					_cardInformation.StartOpenAnimation( data );
				}
			}
			else
			{
				_cardInformation.StartCloseAnimation();
			}
		}


		// サイドメニューの作成
		private void CreateSidePanel()
		{
			SidePanelData sidePanelPanelData = new SidePanelData( this );
			// Tags are 1 and 2; the literal 1 and 2 passed to SelectButton here and in
			// OnPointerUpMenuButton equal the AlstCardList and EditDeck values.
			sidePanelPanelData.PushButtonData( (int)MenuType.AlstCardList, SideMenuIcon.General, "カード\nリスト" );
			sidePanelPanelData.PushButtonData( (int)MenuType.EditDeck, SideMenuIcon.General, "デッキ\n編集" );

			ImproveUISidePanel panel = _fieldContext.uiField.uiImproveSidePanel.PushPanel( sidePanelPanelData );

			// カードリストメニューを既定
			panel.SelectButton( 1 );
		}

		// カードリストを生成
		private void CreateCardList()
		{
			if( _cardListWindow == null )
			{
				_cardListWindow = new LegacyUIAlstCardItemList( _fieldContext.messageResource,
					_uiCanvas, _uiCreator, _userData.AlstCardInventroy, _master );

				// Taps in show-card mode are routed to OnPointerUpInShowCardMode.
				_cardListWindow.showCardModeCallBack = OnPointerUpInShowCardMode;
			}
		}

		// カード情報を生成
		private void CreateCardInformation()
		{
			if( _cardInformation == null )
			{
				// The first master record is only a starting value, so the master data needs at
				// least one record; the window stays hidden until it is opened with a tapped card.
				_cardInformation = new LegacyUIAlstCardInformation( _uiCanvas, _uiCreator, new AlstCardStatusData( _master.records[ 0 ] ), _commonResourceCache );
				_cardInformation.SetActive( false );
			}
		}

		// main.cs の delegateCurrentSceneDestroy から呼ばれる
		public void Destroy()
		{
			Release();
		}

		// main.cs の UpdateScene() から呼ばれる
		public bool IsFinished()
		{
			return ( _state == StateID.Null );
		}

		// main.cs のフレーム数 n で毎 Update() から呼ばれる
		public void Update()
		{
			switch( _state )
			{
				case StateID.Load:
					StateLoad();
					break;

				case StateID.CheckAlreadyAlstCardDataCached:
					StateCheckAlreadyAlstCardDataCached();
					break;

				case StateID.WaitLoadEnd:
					StateWaitLoadEnd();
					break;

				case StateID.Init:
					StateInit();
					break;

				case StateID.Update:
					StateUpdate();
					break;

				case StateID.Release:
					StateRelease();
					break;
			}
		}

		// コールバック ---------------------------------------------

		// main.cs の UpdateUIScreenSize() から呼ばれる
		public void CalledChangedScreenSize()
		{
			LocateObjects();
		}


		// 画面表示状態が変更された時に呼ばれます。
		public void TotalizedEnableStatedChanged( bool enable )
		{
		}


		// サイドメニューボタンが押された時に呼ばれる
		public void OnPointerUpMenuButton( ImproveUISidePanel panel, int tag )
		{
			// Tags that match no case, such as Root and Max, are ignored.
			MenuType type = (MenuType)tag;

			switch( type )
			{
				case MenuType.AlstCardList:
					// 編集していたら情報を送る
					CheckDeckEdited();

					// カード閲覧モードにする
					_cardListWindow.SetListMode( LegacyUIAlstCardItemList.ListMode.ShowCard );

					// Going back to the list sends any pending deck edit before the mode changes.
					_fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel().SelectButton( 1 );
					break;

				case MenuType.EditDeck:
					// カード情報がOpenだったらCloseする
					if( _cardInformation.GetIsOpen() == true )
					{
						// The information window belongs to show-card mode, so it is closed before
						// deck editing starts.
						_cardInformation.StartCloseAnimation();
					}

					// デッキ編集モードにする
					_cardListWindow.SetListMode( LegacyUIAlstCardItemList.ListMode.EditDeck );

					_fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel().SelectButton( 2 );
					break;

				case MenuType.Back:
					// 編集していたら情報を送る
					CheckDeckEdited();

					BackRootMenu();
					break;
			}
		}

		// サイドメニューの戻るボタンが押された時に呼ばれる
		public void OnPointerUpMenuBackButton( bool close )
		{
			// 編集していたら情報を送る
			CheckDeckEdited();

			// The close argument is not used; this path behaves like the Back menu tag.
			BackRootMenu();
		}


		// 受信 ------------------------------------------
		public void OnRecvAlstCardBattleEvent( AlstCardBattleEvent packet )
		{
			switch( packet.Operation )
			{
				case AlstCardBattleOperationCode.ReceiveCardDeck:
					RecvReceiveCardDeck( packet );
					break;

				case AlstCardBattleOperationCode.ReceiveCardList:
					RecvReceiveCardList( packet );
					break;

				case AlstCardBattleOperationCode.UpdateCardInventory:
					// Inventory updates are accepted with no action.
					break;

				case AlstCardBattleOperationCode.UpdateCardDeck:
					RecvUpdateCardDeck( packet );
					break;
			}
		}

		private void RecvReceiveCardDeck( AlstCardBattleEvent packet )
		{
			if( packet.Result != AlstCardBattleResult.Success )
			{
			}
		}

		private void RecvReceiveCardList( AlstCardBattleEvent packet )
		{
			if( packet.Result != AlstCardBattleResult.Success )
			{
			}
		}

		/// <summary>
		/// Only a successful reply writes the edit into the cached deck, using the same index and
		/// deck that SendUpdataCardDeckReq sent; for example, deckIndex 2 updates Decks[2].
		/// </summary>
		private void RecvUpdateCardDeck( AlstCardBattleEvent packet )
		{
			if( packet.Result != AlstCardBattleResult.Success )
			{
				return;
			}

			// ここにくる前に変更したデータを受信したデータで更新

			// 変更したデッキ番号を取得
			int deckIndex = _cardListWindow.GetEditedDeckIndex();
			// 変更したデッキを取得
			AlstCardDeck editedDeck = _cardListWindow.GetEditedDeck();
			// キャッシュされているデッキを更新
			_userData.AlstCardInventroy.Decks[ deckIndex ].UpdateDeckData( editedDeck );
		}


		// 送信 ------------------------------------------
		private void SendReceiveCardListReq()
		{
			_fieldContext.sendBuffer.SendAlstCardBattleReceiveCardListReq();
		}

		private void SendReceiveCardDeckReq()
		{
			_fieldContext.sendBuffer.SendAlstCardBattleReceiveCardDeckReq();
		}

		/// <summary>
		/// Reads the deck and index from the list window, which RecvUpdateCardDeck reads again when
		/// the reply arrives.
		/// </summary>
		private void SendUpdataCardDeckReq()
		{
			// 変更したデッキカードIDを取得
			int[] editedCardIDs = _cardListWindow.GetEditedDeck().cardID;
			// 変更したデッキ番号を取得
			int deckIndex = _cardListWindow.GetEditedDeckIndex();

			_fieldContext.sendBuffer.SendAlstCardBattleUpdateCardDeckReq( editedCardIDs, deckIndex );
		}
	}
}
