/*
 * Runs the equipment-template screen of the status menu as a small state machine. The owner calls
 * Update every frame and polls IsFinished. Menu callbacks open a popup or input window, or they
 * send a request through the send buffer and park in WaitRequest. OnRecvEquipTemplate later routes
 * the server reply by operation and moves the state on. Loading a template checks its items
 * against the bag, the character's inventory and other party members, and queues confirmation or
 * OK popups that are shown one at a time. It then clears and re-applies the equip, sub-equip and
 * avatar slots, and reloads the character.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{
    public class StatusMenuEquipTemplate
	{
		/// <summary>
		/// Passed to CreateInputText as the length limit of the rename field.
		/// </summary>
		private const int NameLengthMax = 26;

		private UIControllableObserver _uiObserver;
		private LegacyUICreator _uiCreator;
		private StatusMenuMain _menuMain;
		private StatusMenuContext _menuContext;
		private StatusMenuUI _menuUi;

		/// <summary>
		/// Starts at Null, the default enum value, so IsFinished reports true until
		/// TransitionEquipTemplate moves the state on.
		/// </summary>
		private StateId _stateId;
		/// <summary>
		/// Set when the summary list arrives. After that, TransitionEquipTemplate opens the menu
		/// from the cached _dataList without sending another request.
		/// </summary>
		private bool isReady = false;
		private List<UIEquipTemplateMenuItemData> _dataList = new List<UIEquipTemplateMenuItemData>();
		/// <summary>
		/// Set by the overwrite, rename, move and delete callbacks and cleared by the add callback.
		/// OnRecvSaveTemplate uses null versus non-null to tell an added template from an
		/// overwritten one.
		/// </summary>
		private UIEquipTemplateMenuItemData _selectTemplateData = null;
		/// <summary>
		/// Name sent with an add or rename request. The reply handlers write it into _dataList,
		/// because the reply itself is not read for the name.
		/// </summary>
		private string _saveName;
		/// <summary>
		/// Zero-based target position sent with a move request; OnRecvMoveTemplate reads it again
		/// when applying the move locally.
		/// </summary>
		private int _newPosition;
		/// <summary>
		/// Runs once, after the last queued OK popup is dismissed, and is then cleared.
		/// </summary>
		private OKPopupCallBack _okCallBack;
		/// <summary>
		/// Confirmation popups that are still waiting. The first one is opened at once and removed
		/// from this list; StateWaitConfirmEquipCallback opens the rest one per Yes answer.
		/// </summary>
		private List<PopupParam> _confirmPopupParamList = new List<PopupParam>();
		/// <summary>
		/// OK popups that are still waiting. StateWaitOkCallback shows them in insertion order
		/// before it runs _okCallBack.
		/// </summary>
		private List<PopupParam> _okPopupParamList = new List<PopupParam>();
		/// <summary>
		/// Template capacity from the summary reply. It stays 0 until that reply arrives, and
		/// AddEquipTemplateCallBack compares the list count against it.
		/// </summary>
		private int _equipTemplateMax;
		/// <summary>
		/// The v2 GetTemplate reply, already adjusted by OnRecvGetTemplate_v2. It is kept so that
		/// ExecuteEquip can apply it after the user accepts the confirmation popups.
		/// </summary>
		private EquipTemplateEvent _equipTemplateEvent;

		public StatusMenuEquipTemplate(UICanvas uiCanvas, LegacyUICreator uiCreator, UIControllableObserver uiObserver, StatusMenuMain menuMain, StatusMenuContext menuContext, StatusMenuUI menuUi)
		{
			this._uiObserver = uiObserver;
			this._uiCreator = uiCreator;
			this._menuMain = menuMain;
			this._menuContext = menuContext;
			this._menuUi = menuUi;
		}

		public bool IsFinished()
		{
			return _stateId == StateId.Null;
		}

		/// <summary>
		/// WaitRequest disables input and shows the connecting icon. Update and the two popup-wait
		/// states re-enable input and hide the icon. Rename, Move, ConfirmDelete and Null change
		/// neither.
		/// </summary>
		private void SetState(StateId state)
		{
			_stateId = state;
			switch( _stateId )
			{
				case StateId.WaitRequest:
					_uiObserver.setEnableControl(false);
					_menuContext.fieldContext.connectingIcon.Show();
					break;
				case StateId.Update:
				case StateId.WaitConfirmEquipPopup:
				case StateId.WaitOkPopup:
					_uiObserver.setEnableControl(true);
					_menuContext.fieldContext.connectingIcon.Hide();
					break;
			}
		}

		/// <summary>
		/// WaitRequest and Null have no case here. While a request is pending, only
		/// OnRecvEquipTemplate can move the state on.
		/// </summary>
		public void Update()
		{
			switch( _stateId )
			{
				case StateId.Update:
					StateUpdate();
					break;
				case StateId.WaitConfirmEquipPopup:
					StateWaitConfirmEquipCallback();
					break;
				case StateId.WaitOkPopup:
					StateWaitOkCallback();
					break;
				case StateId.Rename:
					StateRename();
					break;
				case StateId.Move:
					StateMove();
					break;
				case StateId.ConfirmDelete:
					StateConfirmDelete();
					break;
			}
		}

		private void StateUpdate()
		{
			_menuUi.uiEquipTemplateMenu.Update();
		}

		/// <summary>
		/// getResult returns -1 while no button is pressed. Result 1 opens the next queued
		/// confirmation or, after the last one, applies the template. Any other answer returns to
		/// Update without applying, even partway through a chain. For example, Yes then No on two
		/// popups applies nothing.
		/// </summary>
		private void StateWaitConfirmEquipCallback()
		{
			int result = _menuUi.noYesPopup.getResult();
			if( result != -1 )
			{
				_menuUi.noYesPopup.setSuspendImmediately();
				if( result == 1 )
				{
					if( _confirmPopupParamList.Count > 0 )
					{
						// 次のポップアップを開く
						_menuUi.CreateNoYesPopup(_confirmPopupParamList[0].title, _confirmPopupParamList[0].msg);
						_confirmPopupParamList.RemoveAt(0);
						SetState(StateId.WaitConfirmEquipPopup);
					}
					else
					{
						// Reached only after every queued confirmation has been answered Yes, or
						// directly from OnRecvGetTemplate_v2 when nothing was queued.
						ExecuteEquip();
                    }
				}
				else
				{
					SetState(StateId.Update);
				}
			}
		}

		/// <summary>
		/// Any button advances the chain. The next queued popup takes priority, then the callback,
		/// and only then a return to Update.
		/// </summary>
		private void StateWaitOkCallback()
		{
			int result = _menuUi.okPopup.getResult();
			if( result != -1 )
			{
				_menuUi.okPopup.setSuspendImmediately();
				if( _okPopupParamList.Count > 0 )
				{
					// 次のポップアップを開く
					_menuUi.CreateOkPopup(_okPopupParamList[0].title, _okPopupParamList[0].msg);
					_okPopupParamList.RemoveAt(0);
					SetState(StateId.WaitOkPopup);
				}
				else if( _okCallBack != null )
				{
					// コールバックを呼ぶ
					_okCallBack();
					_okCallBack = null;
				}
				else
				{
					SetState(StateId.Update);
				}
			}
		}

		private void StateRename()
		{
			// Result 1 is accepted input, 0 is cancel, and -1 means still editing. Other values
			// keep polling.
			int result = _menuUi.uiMoodMessageWindow.getInputTextResult();
			if( result != -1 )
			{
				if( result == 1 )
				{
					// 入力成功
					_saveName = _menuUi.uiMoodMessageWindow.getUIInputText().getInputedText();
					_saveName = CharCode.TrimEnd(_saveName);	// 末端に残ったスペースを削る

					// NGワードチェック
					if( !NgWord.CheckNgWord(_saveName) )
					{
						// NGワードを検出した場合
						_menuUi.CreateOkPopup( _menuContext.fieldContext.messageResource.statusMenuMessage.GetMessage( 14005 ), _menuContext.fieldContext.messageResource.commonMessage.GetMessage( 151 ) );
						_okCallBack = delegate()
						{
							SetState(StateId.Rename);
						};
						SetState(StateId.WaitOkPopup);
					}
					else
					{
						// The window is closed only once the name passes the check, just before
						// the request goes out.
						_menuUi.uiMoodMessageWindow.setSuspendImmediately();

						// リクエスト送信
						_menuContext.fieldContext.sendBuffer.SendRenameEquipTemplate(_selectTemplateData.allIndex, _saveName);
						SetState(StateId.WaitRequest);
					}
				}
				else if( result == 0 )
				{
					_menuUi.uiMoodMessageWindow.setSuspendImmediately();
					SetState(StateId.Update);
				}
			}
		}

		private void StateMove()
		{
			// Both the entered number and the result are read before the popup is destroyed. The
			// field is nulled so the popup is not reused.
			int result = _menuUi.uiInputNumberPopup.getInputNumberResult();
			if( result != -1 )
			{
				int inputNumber = _menuUi.uiInputNumberPopup.getInputedNumber();
				_menuUi.uiInputNumberPopup.setDestroyImmediately();
				_menuUi.uiInputNumberPopup = null;

				if( result == 1 )
				{
					// 1始まりの入力を0始まりの位置にする
					_newPosition = inputNumber -1;

					// リクエスト送信
					_menuContext.fieldContext.sendBuffer.SendMoveEquipTemplate(_selectTemplateData.allIndex, _newPosition);
					SetState(StateId.WaitRequest);
				}
				else
				{
					SetState(StateId.Update);
				}
			}
		}

		private void StateConfirmDelete()
		{
			// Shares noYesPopup with the equip confirmations. Result 1 sends the delete, 0 returns
			// to Update, and -1 keeps waiting.
			int result = _menuUi.noYesPopup.getResult();
			if( result != -1 )
			{
				_menuUi.noYesPopup.setSuspendImmediately();
				if( result == 1 )
				{
					// リクエスト送信
					_menuContext.fieldContext.sendBuffer.SendDeleteEquipTemplate(_selectTemplateData.allIndex);
					SetState(StateId.WaitRequest);
				}
				else if( result == 0 )
				{
					SetState(StateId.Update);
				}
			}
		}

		/// <summary>
		/// Entry point into this screen. The first call requests the summary list, and
		/// OnRecvGetTemplateSummaryList then opens the menu. Later calls use the cached _dataList.
		/// Both paths start the item list window's close animation before opening the template
		/// menu.
		/// </summary>
		public void TransitionEquipTemplate()
		{
			// 2回目にメニューを開いた時はリクエストしない
			if( isReady )
			{
				// メニュー表示
				_menuUi.uiEquipItemListWindow.StartCloseAnimation();
				OpenEquipTemplateMenu();
				SetState(StateId.Update);
			}
			else
			{
				// リスト情報をリクエスト
				_menuContext.fieldContext.sendBuffer.SendEquipTemplateList();
				SetState(StateId.WaitRequest);
			}
		}

		/// <summary>
		/// The menu and its callback wiring are created only once. Every call disables the equip
		/// item list, redraws the template entries from _dataList, opens the menu if needed and
		/// sets Update.
		/// </summary>
		public void OpenEquipTemplateMenu()
		{
			// 初回のみ生成
			if( _menuUi.uiEquipTemplateMenu == null )
			{
				// 装備テンプレートメニュー生成
				_menuUi.uiEquipTemplateMenu = new UIEquipTemplateMenu(UICanvasManager.getInstance().getCanvas(19).canvasTransform, _menuContext, _uiCreator);

				// コールバックの登録
				_menuUi.uiEquipTemplateMenu.addTemplateCallBack = new UIEquipTemplateMenu.AddTemplateCallBack(AddEquipTemplateCallBack);
				_menuUi.uiEquipTemplateMenu.equipTemplateCallBack = new UIEquipTemplateMenu.EquipTemplateCallBack(EquipTemplateCallBack);
				_menuUi.uiEquipTemplateMenu.overwriteTemplateCallBack = new UIEquipTemplateMenu.EquipTemplateCallBack(OverwriteTemplateCallBack);
				_menuUi.uiEquipTemplateMenu.renameTemplateCallBack = new UIEquipTemplateMenu.EquipTemplateCallBack(RenameTemplateCallBack);
				_menuUi.uiEquipTemplateMenu.moveTemplateCallBack = new UIEquipTemplateMenu.EquipTemplateCallBack(MoveTemplateCallBack);
				_menuUi.uiEquipTemplateMenu.deleteTemplateCallBack = new UIEquipTemplateMenu.EquipTemplateCallBack(DeleteTemplateCallBack);
				_menuUi.uiEquipTemplateMenu.closeCallBack = new UIEquipTemplateMenu.CloseCallBack(CloseTemplateCallBack);

				// Called only after creating the menu, so the new object is positioned along with
				// the rest of the status UI.
				_menuUi.LocateObjects();
			}

			// 装備アイテムのリストは操作できないようにする
			_menuUi.uiEquipItemListWindow.SetEnableControl(false);

			// テンプレートデータを渡して再描画
			_menuUi.uiEquipTemplateMenu.UpdateItemList(_dataList);

			// アクティブでなければオープン
			if( !_menuUi.uiEquipTemplateMenu.IsActive() )
			{
				// The open animation starts only when the menu is inactive, so a second call on an
				// open menu just redraws its entries.
				_menuUi.uiEquipTemplateMenu.StartOpenAnimation();
			}

			// ステートを更新に戻す
			SetState(StateId.Update);
		}

		/// <summary>
		/// Used by the menu's close callback and by an UnknownError reply. The Null state makes
		/// IsFinished return true, and Update stops dispatching.
		/// </summary>
		public void Close()
		{
			if( _menuUi.uiEquipTemplateMenu != null && _menuUi.uiEquipTemplateMenu.IsActive() )
			{
				_menuUi.uiEquipTemplateMenu.CloseImmediate();
			}

			// ステートを終了に
			SetState(StateId.Null);
		}

		private void CloseTemplateCallBack()
		{
			// 終了
			Close();
		}

		/// <summary>
		/// Refuses the request when the list is at capacity. For example, with a capacity of 10 and
		/// 10 entries, only the error popup appears. Otherwise the new slot index is the current
		/// count, so with 3 entries the slot is 3 and the default name substitutes "4".
		/// </summary>
		private void AddEquipTemplateCallBack()
		{
			// 登録数が上限に達している
			if( _dataList.Count >= _equipTemplateMax )
			{
				// エラーポップアップ
				_menuUi.CreateOkPopup( _menuContext.message.statusMenuMessage.GetMessage(14009), _menuContext.message.statusMenuMessage.GetMessage(14012) );
				SetState(StateId.WaitOkPopup);
				return;
			}

			// Null marks this as an add, so OnRecvSaveTemplate appends a new entry instead of
			// treating the reply as an overwrite.
			_selectTemplateData = null;

			// データ保存先を見る
			EquipTemplateSaveSource saveSource = GetSaveSource();

			_saveName = TextUtil.Replace(_menuContext.message.statusMenuMessage.GetMessage(14024), (_dataList.Count + 1).ToString() );

			// リクエストを送る
			_menuContext.fieldContext.sendBuffer.SendSaveEquipTemplate(_dataList.Count, _saveName, saveSource);
			SetState(StateId.WaitRequest);
		}

		/// <summary>
		/// Requests the stored template by its allIndex. The reply goes through OnRecvGetTemplate,
		/// which checks it and then applies it. _selectTemplateData is not touched.
		/// </summary>
		private void EquipTemplateCallBack(UIEquipTemplateMenuItemData data)
		{
			// データ保存先を見る
			EquipTemplateSaveSource saveSource = GetSaveSource();

			// リクエストを送る
			_menuContext.fieldContext.sendBuffer.SendEquipTemplate(data.allIndex, saveSource);
			SetState(StateId.WaitRequest);
		}

		/// <summary>
		/// Saves the current equipment into an existing slot and keeps that slot's name. The
		/// non-null selection makes OnRecvSaveTemplate show the overwrite popup without changing
		/// the list.
		/// </summary>
		private void OverwriteTemplateCallBack(UIEquipTemplateMenuItemData data)
		{
			_selectTemplateData = data;

			// データ保存先を見る
			EquipTemplateSaveSource saveSource = GetSaveSource();

			// リクエストを送る
			_menuContext.fieldContext.sendBuffer.SendSaveEquipTemplate(data.allIndex, data.name, saveSource);
			SetState(StateId.WaitRequest);
		}

		/// <summary>
		/// Opens a text input prefilled with the current name and limited to NameLengthMax;
		/// StateRename then polls it.
		/// </summary>
		private void RenameTemplateCallBack(UIEquipTemplateMenuItemData data)
		{
			_selectTemplateData = data;

			// 名称変更ウィンドウを開く
			string title =  _menuContext.message.statusMenuMessage.GetMessage(14013);
			string notes = _menuContext.message.statusMenuMessage.GetMessage(14014);
			_menuUi.CreateInputText(title, notes, data.name, NameLengthMax);
			SetState(StateId.Rename);
		}

		/// <summary>
		/// Opens a number input from 1 to the entry count; StateMove converts the answer to a
		/// zero-based position.
		/// </summary>
		private void MoveTemplateCallBack(UIEquipTemplateMenuItemData data)
		{
			_selectTemplateData = data;

			// 新しい位置を入力ウィンドウを開く
			string title =  _menuContext.message.statusMenuMessage.GetMessage(14015);
			string notes = _menuContext.message.statusMenuMessage.GetMessage(14016);
			_menuUi.CreateInputNumber(title, notes, 1, _dataList.Count);
			SetState(StateId.Move);
		}

		/// <summary>
		/// Opens a Yes/No popup; StateConfirmDelete sends the delete only on Yes.
		/// </summary>
		private void DeleteTemplateCallBack(UIEquipTemplateMenuItemData data)
		{
			_selectTemplateData = data;

			// 削除の確認ウィンドウを開く
			string title =  _menuContext.message.statusMenuMessage.GetMessage(14017);
			string notes = _menuContext.message.statusMenuMessage.GetMessage(14018);
			_menuUi.CreateNoYesPopup(title, notes);
			SetState(StateId.ConfirmDelete);
		}

		/// <summary>
		/// An UnknownError result closes the whole screen, whatever the operation. Other results go
		/// straight to the handler for the operation. Operations without a case leave the state
		/// unchanged, which may be WaitRequest.
		/// </summary>
		public void OnRecvEquipTemplate( EquipTemplateEvent packet )
		{
			// UnknownErrorなら閉じちゃう
			if( packet.Result == EquipTemplateResult.UnknownError )
			{
				Close();
				return;
			}

			switch( packet.Operation )
			{
				case EquipTemplateOperationCode.GetTemplateSummaryList:
					OnRecvGetTemplateSummaryList(packet);
					break;
				case EquipTemplateOperationCode.GetTemplate:
					OnRecvGetTemplate(packet);
					break;
				case EquipTemplateOperationCode.SaveTemplate:
					OnRecvSaveTemplate(packet);
					break;
				case EquipTemplateOperationCode.DeleteTemplate:
					OnRecvDeleteTemplate(packet);
					break;
				case EquipTemplateOperationCode.UpdateName:
					OnRecvRenameTemplate(packet);
					break;
				case EquipTemplateOperationCode.UpdatePosition:
					OnRecvMoveTemplate(packet);
					break;
			}
		}

		/// <summary>
		/// Appends one entry per summary name, with allIndex set to its position in the packet
		/// array, and takes the capacity from the same packet.
		/// </summary>
		private void OnRecvGetTemplateSummaryList( EquipTemplateEvent packet )
		{
			isReady = true;

			// 受け取ったパケットで更新
			for( int i = 0; i < packet.Summaries.Length; i++)
			{
				UIEquipTemplateMenuItemData data = new UIEquipTemplateMenuItemData();
				data.allIndex = i;
				data.name = packet.Summaries[i];
				_dataList.Add(data);
			}
			_equipTemplateMax = packet.TemplateCpacity;

			// リストアニメーションを閉じつつテンプレートメニューを開く
			_menuUi.uiEquipItemListWindow.StartCloseAnimation();
			OpenEquipTemplateMenu();
			SetState(StateId.Update);
		}

		/// <summary>
		/// Both popup queues are cleared first so that popups from an earlier load are not shown
		/// again. The network-version flag then picks the flow. v2 checks the template, confirms
		/// with the user and only then applies it through ExecuteEquip. v1 applies it at once and
		/// reports problems afterwards.
		/// </summary>
		private void OnRecvGetTemplate( EquipTemplateEvent packet )
		{
			_okPopupParamList.Clear();
			_confirmPopupParamList.Clear();

			if ( GlobalData.gameConfigData.IsNetworkVersionLater( E_NetworkVersion.UsingMainAndSubEquip ) )
			{
				OnRecvGetTemplate_v2(packet);
			}
			else
			{
				OnRecvGetTemplate_v1(packet);
			}
		}

		private void OnRecvGetTemplate_v2( EquipTemplateEvent packet )
		{
			Character currentCharacter = _menuContext.currentCharacter;

			_equipTemplateEvent = packet;

			// 入れ換えアイテムの名前
			ConfirmItemParam confirmParam = new ConfirmItemParam();
			// Sized to the template's sub-equip count; mainEquip and avatarEquip already hold 8
			// flags each.
			confirmParam.subEquip = new bool[packet.Template.SubEquips2.Length];

			// 他メンバーの装備しているアイテム
			ConfirmItemParam[] equipOthersParam = new ConfirmItemParam[_menuContext.saveData.characterDatas.Length];
			for(int i=0; i<equipOthersParam.Length; i++)
			{
				equipOthersParam[i] = new ConfirmItemParam();
				equipOthersParam[i].name = _menuContext.saveData.characterDatas[i].name;
				equipOthersParam[i].subEquip = new bool[packet.Template.SubEquips2.Length];
			}

			// チェック
			// フル装備では武器が変更された場合などに副武器が変化する場合がある
			// 確認が必要な場面と不要な場面があるため、専用の処理としている
			ConfirmItemParam ignoreSubWeaponReason = new ConfirmItemParam(); // 副武器が変わる理由

			// アバター着せ替え未開放の場合はアバターの着せ替えを無効化する。
			if ( ! _menuContext.userData.courseManager.IsCourse( CourseType.Fashion ) )
			{
				// Clearing an id makes CheckEquipTemplate skip the slot and leaves the slot empty
				// when the template is applied. This writes into the packet stored in
				// _equipTemplateEvent, so ExecuteEquip later sees the cleared ids.
				packet.Template.AvatarEquips2[7].itemUniqueId = 0L;
				packet.Template.MainEquips2[7].itemUniqueId = 0L;
			}

			this.CheckEquipTemplate(currentCharacter.NetworkId, ItemEquipType.Avatar, packet.Template.AvatarEquips2, confirmParam, equipOthersParam);
			// Sub-equip slots are checked only when the current character IsMy, matching
			// ExecuteEquip and the popup text below.
			if( currentCharacter.IsMy )
			{
				this.CheckEquipTemplate(currentCharacter.NetworkId, ItemEquipType.SubEquip, packet.Template.SubEquips2, confirmParam, equipOthersParam);
			}
			this.CheckEquipTemplate(currentCharacter.NetworkId, ItemEquipType.Equip, packet.Template.MainEquips2, confirmParam, equipOthersParam);

			// 装備できる副武器があるかチェック
			// カスタム装備でしか解放できない装備かチェック
			// 盗賊<->戦士 で副武器状態に対応した片手武器の場合に、表記が入れ替わって装備できるので、
			// 確認不要パターンとして無条件で許容
			bool isSubWeaponAcceptable = false;
			bool isSubWeaponAcceptableWithWarning = false;
			// Without the dual-weapon passive, the slot-1 check below always runs. With the
			// passive, it runs when the main weapon is flagged as lost, or when another member
			// wears the template's main weapon; both cases also select the warning text. Otherwise
			// slot 1 is kept as stored.
			if( !_menuContext.currentCharacterStatus.HasDualWeaponPassive() )
			{
				isSubWeaponAcceptable = true;
			}
			else if( confirmParam.mainEquip[ 0 ] )
			{
				// メイン武器の変更で盗賊<->戦士の武器が入れ替わる時は無条件で許容
				isSubWeaponAcceptable = true;
				isSubWeaponAcceptableWithWarning = true;
			}
			else
			{
				long itemUniqueId = packet.Template.MainEquips2[ 0 ].itemUniqueId;
				if( 0L != itemUniqueId )
				{
					// 他のキャラクターが使用しているかどうかを確認
					// もし使用していたら、許容かつ警告を行う
					var characterDatas = _menuContext.saveData.characterDatas;
					for( int i = 0; i < characterDatas.Length; ++ i )
					{
						int otherCharacterId = characterDatas[ i ].id;
						if( otherCharacterId == _menuContext.currentCharacterId )
						{
							// 自分自身は無視
							continue;
						}
						var otherStatus = _menuContext.saveData.GetCharacterStatus( otherCharacterId );
						if( otherStatus.equipData.IsEquipped( itemUniqueId ) )
						{
							isSubWeaponAcceptable = true;
							isSubWeaponAcceptableWithWarning = true;
							// Marks that member's main weapon even when CheckEquipTemplate already
							// did, so the member's popup lists it.
							equipOthersParam[ i ].mainEquip[ 0 ] = true;
							equipOthersParam[ i ].showConfirm = true;
							break;
						}
					}
				}
			}

			if( isSubWeaponAcceptable )
			{
				// 盗賊の副武器をチェック
				long itemUniqueId = packet.Template.MainEquips2[ 1 ].itemUniqueId;
				if( 0L != itemUniqueId )
				{
					ItemData itemData = CharacterStatusUtil.GetEquipItemData(itemUniqueId, EquipsIndex.SubWeapon, _menuContext.userData.inventory.bag, _menuContext.currentCharacterData.inventory, _menuContext.masterDatas);
					// A null result means the item was not found. The slot is left as stored, and
					// ApplyEquipTemplate later treats the item as lost.
					if( null != itemData && itemData.GetEquipIndex() != EquipsIndex.SubWeapon )
					{
						// 装備できる場所が変更になるようなもの（両手用メイン武器もしくはカスタム対応片手武器）の場合は、
						// ロストアイテム確認を行わずに入れ替える
						packet.Template.MainEquips2[1].itemUniqueId = 0;
						ignoreSubWeaponReason.mainEquip[1] = true;

						// 副武器アクセサリが装備されている場合は、確認を行うようにする
						long itemUniqueIdAcc = packet.Template.AvatarEquips2[ 1 ].itemUniqueId;
						if( 0L != itemUniqueIdAcc )
						{
							packet.Template.AvatarEquips2[ 1 ].itemUniqueId = 0;
							ignoreSubWeaponReason.avatarEquip[1] = true;
						}

						ignoreSubWeaponReason.showConfirm = true; // 入れ替わったことを通知
					}
				}
			}

			// 他メンバーの確認ポップアップ作成
			for(int i=0; i<equipOthersParam.Length; i++)
			{
				if( equipOthersParam[i].showConfirm )
				{
					// 職業名の入った文言もみたいなので、アイテムリストは別に連結してる
					string resultMessage = "";
					resultMessage += GetConflictMessage(ItemEquipType.Equip, equipOthersParam[i].mainEquip);
					if( currentCharacter.IsMy )
					{
						resultMessage += GetConflictMessage(ItemEquipType.SubEquip, equipOthersParam[i].subEquip);
					}
					resultMessage += GetConflictMessage(ItemEquipType.Avatar, equipOthersParam[i].avatarEquip);

					// An empty string means no slot flag was set for the shown types, so no popup
					// is queued for this member.
					if( resultMessage.Length > 0 )
					{
						// 他メンバーから取り上げる文面
						resultMessage = TextUtil.Replace(_menuContext.message.statusMenuMessage.GetMessage(14026), equipOthersParam[i].name, resultMessage);
						AddConfirmPopupMessage(_menuContext.message.statusMenuMessage.GetMessage(14025), resultMessage);
					}
				}
			}
			// ロストアイテム確認ポップアップ作成
			if( confirmParam.showConfirm )
			{
				string resultMessage = "";
				resultMessage += GetConflictMessage(ItemEquipType.Equip, confirmParam.mainEquip);
				if( currentCharacter.IsMy )
				{
					resultMessage += GetConflictMessage(ItemEquipType.SubEquip, confirmParam.subEquip);
				}
				resultMessage += GetConflictMessage(ItemEquipType.Avatar, confirmParam.avatarEquip);

				if( resultMessage.Length > 0 )
				{
					resultMessage = TextUtil.Replace(_menuContext.message.statusMenuMessage.GetMessage(14028), resultMessage);
					AddConfirmPopupMessage(_menuContext.message.statusMenuMessage.GetMessage(14027), resultMessage);
				}
			}

			// 副武器自動着脱確認ポップアップ作成
			if( ignoreSubWeaponReason.showConfirm )
			{
				string resultMessage = "";
				resultMessage += GetConflictMessage(ItemEquipType.Equip, ignoreSubWeaponReason.mainEquip);
				resultMessage += GetConflictMessage(ItemEquipType.Avatar, ignoreSubWeaponReason.avatarEquip);

				if( resultMessage.Length > 0 )
				{
					int stringId;
					// The warning variant is used when acceptance came from a lost main weapon or
					// from a main weapon shared with another member.
					if( isSubWeaponAcceptableWithWarning )
					{
						stringId = 14036;
					}
					else
					{
						stringId = 14035;
					}
					resultMessage = TextUtil.Replace(_menuContext.message.statusMenuMessage.GetMessage(stringId), resultMessage);
					AddConfirmPopupMessage(_menuContext.message.statusMenuMessage.GetMessage(14034), resultMessage);
				}
			}

			// The first popup opens here and the rest open from StateWaitConfirmEquipCallback;
			// with no popups the template is applied immediately.
			if( _confirmPopupParamList.Count > 0 )
			{
				// 確認ポップアップを開く
				_menuUi.CreateNoYesPopup(_confirmPopupParamList[0].title, _confirmPopupParamList[0].msg);
				_confirmPopupParamList.RemoveAt(0);
				SetState(StateId.WaitConfirmEquipPopup);
			}
			else
			{
				// 確認ポップアップがないので直接進む
				ExecuteEquip();
			}
		}

		/// <summary>
		/// Older flow. It changes the live status at once, then queues OK popups that are shown
		/// only after the character reload finishes.
		/// </summary>
		private void OnRecvGetTemplate_v1( EquipTemplateEvent packet )
		{
			Character currentCharacter = _menuContext.currentCharacter;
			CharacterStatus currentStatus = _menuContext.currentCharacterStatus;

			// 装備とアバターを全部外す
			InitEquipData(currentStatus.equipData);
			InitEquipData(currentStatus.subEquipData);
			InitEquipData(currentStatus.avatarData);

			// 通常装備の失敗確認
			bool lostItem = false;

			// サブ装備の失敗確認（メンバーIDで確認）
			bool[] equipOthers = new bool[_menuContext.saveData.characterDatas.Length];

			bool invalidDualWeaponRelease = false;

			// シャローコピーでstatusDataを汚染しないように離しておく
			long[] mainTemps = new long[packet.Template.MainEquips.Length];
			long[] subTemps = new long[packet.Template.SubEquips.Length];
			long[] avatarTemps = new long[packet.Template.AvatarEquips.Length];

			mainTemps = new long[packet.Template.MainEquips.Length];
			subTemps = new long[packet.Template.SubEquips.Length];
			avatarTemps = new long[packet.Template.AvatarEquips.Length];

			System.Array.Copy(packet.Template.MainEquips, 0, mainTemps, 0, packet.Template.MainEquips.Length);
			System.Array.Copy(packet.Template.SubEquips, 0, subTemps, 0, packet.Template.SubEquips.Length);
			System.Array.Copy(packet.Template.AvatarEquips, 0, avatarTemps, 0, packet.Template.AvatarEquips.Length);

			// アバター着せ替え未開放の場合はアバターの着せ替えを適用しないようにする。
			if ( ! _menuContext.userData.courseManager.IsCourse(CourseType.Fashion) )
			{
				// Clears the same slot as the v2 flow, but in the copied arrays, so the packet
				// stays as received.
				mainTemps[7] = 0;
				avatarTemps[7] = 0;
			}

			// 適用処理
			ApplyEquipTemplate(currentStatus.equipData, mainTemps, ref lostItem, ref equipOthers);
			if( currentCharacter.IsMy )
			{
				ApplyEquipTemplate(currentStatus.subEquipData, subTemps, ref lostItem, ref equipOthers);
			}
			ApplyEquipTemplate(currentStatus.avatarData, avatarTemps, ref lostItem, ref equipOthers);

			// 副武器のチェックが必要か
			bool checkSubWeapon = false;
			{
				// Without the passive, the slot-1 check always runs. With it, the check runs only
				// when the template names a main weapon but the slot is still empty after
				// applying. In that case, the first other member wearing that weapon is also
				// flagged for a popup.
				if( !_menuContext.currentCharacterStatus.HasDualWeaponPassive() )
				{
					checkSubWeapon = true;
				}
				else
				{
					long itemUniqueId = packet.Template.MainEquips[ 0 ];
					if( 0L != itemUniqueId && currentStatus.equipData.GetItemUniqueId(EquipsIndex.MainWeapon) == 0L )
					{
						// メイン武器が装備できない時
						checkSubWeapon = true;

						var characterDatas = _menuContext.saveData.characterDatas;
						for(int i=0; i<characterDatas.Length; i++)
						{
							int characterId = characterDatas[i].id;
							if( characterId == _menuContext.currentCharacterId )
							{
								// 自分自身は無視
								continue;
							}
							CharacterStatus status = _menuContext.saveData.GetCharacterStatus(characterId);
							if( status.equipData.IsEquipped( itemUniqueId ) )
							{
								equipOthers[i] = true;
								break;
							}
						}
					}
				}
			}

			// 盗賊の副武器だけ変な武器装備の変更に出来る場合があるので情報をクリアできるように特別処理入れる
			{
				if( checkSubWeapon )
				{
					long itemUniqueId = packet.Template.MainEquips[ 1 ];
					if( 0L != itemUniqueId )
					{
						ItemData itemData = CharacterStatusUtil.GetEquipItemData(itemUniqueId, EquipsIndex.SubWeapon, _menuContext.userData.inventory.bag, _menuContext.currentCharacterData.inventory, _menuContext.masterDatas);
						if( null != itemData && itemData.GetEquipIndex() != EquipsIndex.SubWeapon )
						{
							// ロストアイテム確認ポップアップを行わずにクリアする
							currentStatus.equipData.ChangeEquip( (int)EquipsIndex.SubWeapon, 0L);
						}
					}
				}
			}

			// ポップアップの文言を作る
			if( lostItem )
			{
				AddOkPopupMessage(_menuContext.message.statusMenuMessage.GetMessage(14020), _menuContext.message.statusMenuMessage.GetMessage(14021));	// この装備テンプレートにはロストアイテムがあるよ文言
			}
			// One OK popup per flagged member, in characterDatas order, after the lost-item popup.
			int count = equipOthers.Length;
			for( int i = 0; i < count; i++ )
			{
				if( equipOthers[i] == true )
				{
					CharacterData data = _menuContext.saveData.characterDatas[i];
					string title = _menuContext.message.statusMenuMessage.GetMessage(14020);
					string msg = TextUtil.Replace(_menuContext.message.statusMenuMessage.GetMessage(14022), data.name);
					AddOkPopupMessage(title, msg);
				}
			}

			if( invalidDualWeaponRelease )
			{
				AddOkPopupMessage(_menuContext.message.statusMenuMessage.GetMessage(14020), _menuContext.message.statusMenuMessage.GetMessage(14023));
			}

			// 装備のない武器枠のアバターを外す
			RemoveAvatarData(currentStatus, EquipsIndex.MainWeapon);
			RemoveAvatarData(currentStatus, EquipsIndex.SubWeapon);

			// フルパーティの武器や防具が変わる時もあるから更新しとく
			_menuMain.UpdatePrevEquipItemData(_menuMain.GetEquipData(currentStatus));

			// 装備を変更を通知
			_menuContext.fieldContext.sendBuffer.SendChangeEquipAll(currentCharacter.NetworkId, currentStatus.equipData, currentStatus.subEquipData, currentStatus.avatarData, _menuContext.authenticate.GetAuthToken(), _menuContext.gameConfigData);

			// UI更新
			_menuMain.UpdateStatus();
			_menuUi.uiEquipPartsMenu.SetData(currentStatus, currentCharacter);
			if( _menuUi.uiSubEquipMenu != null && _menuUi.uiSubEquipMenu.IsActive() )
			{
				_menuUi.uiSubEquipMenu.SetData(currentStatus, currentCharacter);
			}

			// 見た目変更コマンドを実行
			// ポップアップがある時は開いていたら閉じられてしまうので
			// 更新完了→ポップアップor終了と進行する
			_menuMain.CommandLoadCharacter( currentCharacter, true, LoadCharacterCallBack );
		}

		/// <summary>
		/// Shared tail of the v1 flow and ExecuteEquip. It runs after the character reload
		/// finishes. With queued OK popups it opens the first and defers UpdateItemListCallBack to
		/// the end of the chain; otherwise it refreshes at once.
		/// </summary>
		private void LoadCharacterCallBack()
		{
			_menuMain.TransitionUpdate();

			if( _okPopupParamList.Count > 0 )
			{
				// ポップアップを開く
				_menuUi.CreateOkPopup(_okPopupParamList[0].title, _okPopupParamList[0].msg);
				_okPopupParamList.RemoveAt(0);
				_okCallBack = UpdateItemListCallBack;
				SetState(StateId.WaitOkPopup);
				return;
			}

			UpdateItemListCallBack();
		}

		/// <summary>
		/// Returns to Update before refreshing, so input is re-enabled and the connecting icon
		/// hidden. It then clears the equip list selection and redraws the list.
		/// </summary>
		private void UpdateItemListCallBack()
		{
			SetState(StateId.Update);

			_menuUi.uiEquipItemListWindow.ClearSelectedItem();
			_menuUi.uiEquipItemListWindow.UpdateList(false);
		}

		/// <summary>
		/// For an add, the new entry's allIndex is the current count, which matches the slot index
		/// sent by AddEquipTemplateCallBack. The entry takes its name from _saveName, and the menu
		/// is redrawn.
		/// </summary>
		private void OnRecvSaveTemplate( EquipTemplateEvent packet )
		{
			// データがあるので上書き成功した
			bool bOverWrite = ( _selectTemplateData != null );
			if( bOverWrite )
			{
				// 既存のデータを更新するだけだから、表示は更新しない
				_menuUi.CreateOkPopup( _menuContext.message.statusMenuMessage.GetMessage(14009), _menuContext.message.statusMenuMessage.GetMessage(14011) );
				SetState(StateId.WaitOkPopup);
			}
			else
			{
				// データに登録して、テンプレートメニュー表示更新
				UIEquipTemplateMenuItemData data = new UIEquipTemplateMenuItemData();
				data.allIndex = _dataList.Count;
				data.name = _saveName;
				_dataList.Add(data);
				_menuUi.uiEquipTemplateMenu.UpdateItemList(_dataList);

				_menuUi.CreateOkPopup( _menuContext.message.statusMenuMessage.GetMessage(14009), _menuContext.message.statusMenuMessage.GetMessage(14010) );	// テンプレート保存しました。追加
				SetState(StateId.WaitOkPopup);
			}
		}

		/// <summary>
		/// Uses the selected entry's allIndex as its position in _dataList. For example, with
		/// entries 0 to 4, deleting allIndex 2 leaves four entries.
		/// </summary>
		private void OnRecvDeleteTemplate( EquipTemplateEvent packet )
		{
			// データから削除して、表示は更新する
			_dataList.RemoveAt(_selectTemplateData.allIndex);
			_menuUi.uiEquipTemplateMenu.UpdateItemList(_dataList);
			SetState(StateId.Update);
		}

		/// <summary>
		/// Only the selected entry's name changes, and only that item is redrawn instead of the
		/// whole list.
		/// </summary>
		private void OnRecvRenameTemplate( EquipTemplateEvent packet )
		{
			// 表示上の名称を変えるだけ
			_selectTemplateData.name = _saveName;
			_menuUi.uiEquipTemplateMenu.UpdateItemByData( _selectTemplateData );
			SetState(StateId.Update);
		}

		/// <summary>
		/// Nothing changes when the target equals the current index. For example, with 5 entries,
		/// moving index 1 to position 3 removes it, leaving 4 entries, and inserts it so it becomes
		/// the fourth.
		/// </summary>
		private void OnRecvMoveTemplate( EquipTemplateEvent packet )
		{
			if( _selectTemplateData.allIndex != _newPosition )
			{
				// データから削除して指定した位置に挿入し、表示は更新する
				_dataList.RemoveAt(_selectTemplateData.allIndex);
				_dataList.Insert(_newPosition, _selectTemplateData);
				_menuUi.uiEquipTemplateMenu.UpdateItemList(_dataList);
			}
			SetState(StateId.Update);
		}

		/// <summary>
		/// Empties every slot of the given set through ChangeEquip, so later application starts
		/// from a blank set.
		/// </summary>
		private void InitEquipData( EquipData equipData )
		{
			for( int i = 0; i < equipData.itemUniqueIds.Length; i++)
			{
				equipData.ChangeEquip( i, 0 );
			}
		}

		/// <summary>
		/// Returns the slot ids in template order. For each Dresser entry, it also builds the item
		/// from the packet data and registers it in the temporary dresser under that slot index.
		/// ExecuteEquip calls this before ApplyEquipTemplate.
		/// </summary>
		private long[] GetEquipIdsAndAddDresser( EquipTemplate2Parameter[] equipTempParam )
		{
			long[] ids = new long[ equipTempParam.Length ];
			for( int i = 0; i < equipTempParam.Length; ++i )
			{
				EquipTemplate2Parameter param = equipTempParam[ i ];
				ids[ i ] = param.itemUniqueId;
				if( param.inventType == EquipTemplate2Parameter.InventoryType.Dresser )
				{
					UniqueItemData uniqueItemData = new UniqueItemData();
					uniqueItemData.FromPacket( param.itemData );

					_menuContext.currentCharacterData.inventory.AddTemporaryDresser( (EquipsIndex) i, uniqueItemData );
				}
			}
			return ids;
		}

		/// <summary>
		/// Builds a header line for the type, followed by one line per flagged slot. It returns an
		/// empty string when nothing is flagged, and callers use that to skip a popup. Sub-equip
		/// lines substitute i + 1, so index 0 shows "1". Other types use message 101 + i, so index
		/// 2 uses message 103.
		/// </summary>
		private string GetConflictMessage( ItemEquipType equipType, bool[] equipFlag )
		{
			string prefix = string.Empty;
			string list = string.Empty;

			for(int i = 0; i < equipFlag.Length; i++)
			{
				if( equipFlag[i] )
				{
					// 盗賊副武器は包囲する用のメッセージを作る
					if( equipType == ItemEquipType.SubEquip )
					{
						string tmp = TextUtil.Replace(_menuContext.message.statusMenuMessage.GetMessage(14032), (i+1).ToString() );
						list += TextUtil.Replace(_menuContext.message.statusMenuMessage.GetMessage(14033), tmp) + "\n";
					}
					else
					{
						list += TextUtil.Replace(_menuContext.message.statusMenuMessage.GetMessage(14033), _menuContext.message.statusMenuMessage.GetMessage(101 + i)) + "\n";
					}
				}
			}

			if( list.Length > 0 )
			{
				switch(equipType)
				{
					case ItemEquipType.Equip:
						prefix += _menuContext.message.statusMenuMessage.GetMessage(14029) + "\n";
						break;
					case ItemEquipType.SubEquip:
						prefix += _menuContext.message.statusMenuMessage.GetMessage(14030) + "\n";
						break;
					case ItemEquipType.Avatar:
						prefix += _menuContext.message.statusMenuMessage.GetMessage(14031) + "\n";
						break;
				}

				prefix += list;
			}

			return prefix;
		}

		// テンプレートのアイテムが他メンバーもくしは存在しないアイテムかを確認する
		// 他メンバーもしくは存在しないアイテムは確認用のフラグを立てる
		private void CheckEquipTemplate( int characterId, ItemEquipType equipType, EquipTemplate2Parameter[] equipTemplate, ConfirmItemParam lostItem, ConfirmItemParam[] equipOther )
		{
			int count = equipTemplate.Length;
			for( int i = 0; i < count; i++ )
			{
				long itemUniqueId = equipTemplate[i].itemUniqueId;
				if( itemUniqueId == 0 )
				{
					// なんもはめられてない場合
					continue;
				}

				// 現在装備しているのかチェック
				EquipTemplate2Parameter.InventoryType _inventType = equipTemplate[i].inventType;
				if( _inventType != EquipTemplate2Parameter.InventoryType.Normal )
				{
					// 着せ替えの場合は判定不要
					continue;
				}

				UniqueItemData itemData = CharacterStatusUtil.GetEquipItem(itemUniqueId, (EquipsIndex)i, _menuContext.userData.inventory.bag, _menuContext.currentCharacterData.inventory);
				if( itemData == null )
				{
					// 自分の装備しているアイテムにないから失うだけ
					if( equipType == ItemEquipType.Equip )
					{
						lostItem.mainEquip[i] = true;
					}
					else if( equipType == ItemEquipType.Avatar )
					{
						lostItem.avatarEquip[i] = true;
					}
					else if( equipType == ItemEquipType.SubEquip )
					{
						lostItem.subEquip[i] = true;
					}

					// 何処かで失うならTrue
					lostItem.showConfirm = true;
					continue;
				}
				else
				{
					// アイテムがあった場合はメンバーが現在装備しているのかチェック
					ItemEquipType index;
					int subIndex;
					int characterIdOfTarget = _menuContext.saveData.GetEquipCharacterId(itemData.uniqueId, out index, out subIndex);
					if( characterIdOfTarget != 0 && characterIdOfTarget != characterId )
					{
						// ポリシー変更で今は奪い取る
						for(int j=0; j<_menuContext.saveData.characterDatas.Length; j++)
						{
							if( _menuContext.saveData.characterDatas[j].id == characterIdOfTarget)
							{
								if( equipType == ItemEquipType.Equip )
								{
									equipOther[j].mainEquip[i] = true;
								}
								else if( equipType == ItemEquipType.Avatar )
								{
									equipOther[j].avatarEquip[i] = true;
								}
								else if( equipType == ItemEquipType.SubEquip )
								{
									equipOther[j].subEquip[i] = true;
								}

								equipOther[j].showConfirm = true;
								break;
							}
						}
					}
					else
					{
						continue;
					}
				}
			}
		}

		/// <summary>
		/// Fills equipData slot by slot from a set that InitEquipData has already emptied. A
		/// missing item sets lostItem and leaves the slot empty. An item that GetEquipCharacterId
		/// reports as equipped flags that member and is not equipped. Otherwise the id is written
		/// into the slot.
		/// </summary>
		private void ApplyEquipTemplate( EquipData equipData, long[] equipTemplate, ref bool lostItem, ref bool[] equipOther )
		{
			int count = equipTemplate.Length;
			for( int i = 0; i < count; i++ )
			{
				// Stops when the template has more slots than the target set, so the extra
				// template entries are ignored.
				if( i >= equipData.itemUniqueIds.Length )
				{
					// 今は副武器のクルスで盗賊にした時がこうなるケース
					break;
				}

				long itemUniqueId = equipTemplate[i];
				if( itemUniqueId == 0 )
				{
					// なんもはめられてない場合
					continue;
				}

				UniqueItemData itemData = CharacterStatusUtil.GetEquipItem(itemUniqueId, (EquipsIndex)i, _menuContext.userData.inventory.bag, _menuContext.currentCharacterData.inventory);
				if( itemData == null )
				{
					// 自分の装備しているアイテムにないから失うだけ
					lostItem = true;
					// 外すだけでいいから、設定はしない
					continue;
				}
				else
				{
					// アイテムがあった場合はメンバーが現在装備しているのかチェック
					ItemEquipType index;
					int subIndex;
					int characterId = _menuContext.saveData.GetEquipCharacterId(itemData.uniqueId, out index, out subIndex);
					if( characterId != 0 )
					{
						// ポリシー変更で今は奪い取る
						for(int j=0; j<_menuContext.saveData.characterDatas.Length; j++)
						{
							if( _menuContext.saveData.characterDatas[j].id == characterId)
							{
								equipOther[j] = true;
								break;
							}
						}
					}
					else
					{
						equipData.ChangeEquip( i, itemUniqueId);
					}
				}
			}
		}

		/// <summary>
		/// Applies the checked v2 template held in _equipTemplateEvent, including ids cleared by
		/// OnRecvGetTemplate_v2. It follows the same clear, apply, strip, send and reload sequence
		/// as the v1 flow.
		/// </summary>
		private void ExecuteEquip()
		{
			Character currentCharacter = _menuContext.currentCharacter;
			CharacterStatus currentStatus = _menuContext.currentCharacterStatus;

			EquipTemplateEvent packet = _equipTemplateEvent;

			// 装備とアバターを全部外す
			InitEquipData(currentStatus.equipData);
			InitEquipData(currentStatus.subEquipData);
			InitEquipData(currentStatus.avatarData);
			
			// 通常装備の失敗確認
			bool lostItem = false;

			// サブ装備の失敗確認（メンバーIDで確認）
			bool[] equipOthers = new bool[_menuContext.saveData.characterDatas.Length];

			// 着せ替えインベントリを空にして、一時的に一キャラ分の着せ替え装備を作る
			_menuContext.currentCharacterData.inventory.ClearTemporaryDresser();

			// 実データから装備テンプレートを作り上げる
			// あらかじめ着せ替えワークスペースに登録しておく
			long[] mainTemps = GetEquipIdsAndAddDresser( packet.Template.MainEquips2 );
			long[] subTemps = GetEquipIdsAndAddDresser( packet.Template.SubEquips2 );
			long[] avatarTemps = GetEquipIdsAndAddDresser( packet.Template.AvatarEquips2 );

			ApplyEquipTemplate(currentStatus.equipData, mainTemps, ref lostItem, ref equipOthers);
			if( currentCharacter.IsMy )
			{
				ApplyEquipTemplate(currentStatus.subEquipData, subTemps, ref lostItem, ref equipOthers);
			}
			ApplyEquipTemplate(currentStatus.avatarData, avatarTemps, ref lostItem, ref equipOthers);

			// 装備のない武器枠のアバターを外す
			RemoveAvatarData(currentStatus, EquipsIndex.MainWeapon);
			RemoveAvatarData(currentStatus, EquipsIndex.SubWeapon);

			// フルパーティの武器や防具が変わる時もあるから更新しとく
			_menuMain.UpdatePrevEquipItemData(_menuMain.GetEquipData(currentStatus));

			// 装備を変更を通知
			_menuContext.fieldContext.sendBuffer.SendChangeEquipAll(currentCharacter.NetworkId, currentStatus.equipData, currentStatus.subEquipData, currentStatus.avatarData, _menuContext.authenticate.GetAuthToken(), _menuContext.gameConfigData);

			// UI更新
			_menuMain.UpdateStatus();
			_menuUi.uiEquipPartsMenu.SetData(currentStatus, currentCharacter);
			if( _menuUi.uiSubEquipMenu != null && _menuUi.uiSubEquipMenu.IsActive() )
			{
				_menuUi.uiSubEquipMenu.SetData(currentStatus, currentCharacter);
			}

			// 見た目変更コマンドを実行
			// ポップアップがある時は開いていたら閉じられてしまうので
			// 更新完了→ポップアップor終了と進行する
			_menuMain.CommandLoadCharacter( currentCharacter, true, LoadCharacterCallBack );
		}

		/// <summary>
		/// Returns Player when the current character IsMy and Partner otherwise; used by the add,
		/// equip and overwrite requests.
		/// </summary>
		private EquipTemplateSaveSource GetSaveSource()
		{
			EquipTemplateSaveSource saveSource;
			if( _menuContext.currentCharacter.IsMy )
			{
				saveSource = EquipTemplateSaveSource.Player;
			}
			else
			{
				saveSource = EquipTemplateSaveSource.Partner;
			}
			return saveSource;
		}

		private delegate void OKPopupCallBack();

		private class PopupParam
		{
			public string title = string.Empty;
			public string msg = string.Empty;
		}

		/// <summary>
		/// Flags for one target, either the current character's lost items or one party member's
		/// items. mainEquip and avatarEquip hold 8 slots each, while subEquip is empty until a
		/// caller sizes it. name appears only in member popups.
		/// </summary>
		private class ConfirmItemParam
		{
			public string name;
			public bool showConfirm = false;
			public bool[] mainEquip = new bool[8];
			public bool[] avatarEquip = new bool[8];
			public bool[] subEquip = new bool[0];
		}

		private void AddOkPopupMessage(string title, string msg)
		{
			// OKポップアップリストに追加する
			PopupParam param = new PopupParam();
			param.title = title;
			param.msg = msg;
			_okPopupParamList.Add(param);
		}

		private void AddConfirmPopupMessage(string title, string msg)
		{
			// 確認ポップアップリストに追加する
			PopupParam param = new PopupParam();
			param.title = title;
			param.msg = msg;
			_confirmPopupParamList.Add(param);
		}

		/// <summary>
		/// Example: an avatar item in MainWeapon with no weapon in that slot is removed, and an OK
		/// popup is queued.
		/// </summary>
		private void RemoveAvatarData( CharacterStatus status, EquipsIndex equipIndex )
		{
			// 装備がないのにアバターだけある場合はアバターを外す
			if(( status.avatarData.GetItemUniqueId( equipIndex ) != 0L )&& ( status.equipData.GetItemUniqueId( equipIndex ) == 0L ))
			{
				status.avatarData.ChangeEquip( (int)equipIndex, 0L );
				AddOkPopupMessage(_menuContext.message.statusMenuMessage.GetMessage(14020), _menuContext.message.statusMenuMessage.GetMessage(14023));
			}
		}

		/// <summary>
		/// Null is both the initial and the finished state. WaitRequest has no case in Update, so
		/// it ends only through a reply handler.
		/// </summary>
		private enum StateId
		{
			Null,
			Update,
			WaitConfirmEquipPopup,
			WaitOkPopup,
			Rename,
			Move,
			ConfirmDelete,
			WaitRequest,
		}
	}
}
