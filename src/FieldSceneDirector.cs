/*
 * Runs the field's modal scenes (tutorials, menus, mini-games and dialogs) as states on a shared
 * FieldMain. Most modes come as a pair. A Transition method enters the state, creates a scene
 * object in a _field.sceneList slot and starts it. A State method is called each frame while that
 * state is current; it updates the scene and, once IsFinished reports true, reads the scene's
 * results, clears the slot and leaves the state. Tutorials replace the state with SetState and
 * leave through WalkNormal. Menus use PushState/PopState through private helper pairs that switch
 * camera, UI, shadows and characters between the field view and a full-screen or lighter overlay.
 * Most State methods end with a shared per-frame tail (packets, network, state-error check,
 * character loading), unless they have already returned after starting another mode.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{
	//フィールドの各シーンを管理
	//現状はFieldMainオブジェクトのインスタンスを各シーンに渡して一部処理を行なっているが、ゆくゆくこういったクラスは消えFieldMainとの通信を各シーンで行うようになる
	public class FieldSceneDirector
	{
		/// <summary>
		/// The field object that owns the state stack, the scene slots, the UI and the managers;
		/// every method here reads and changes state through it, and this class keeps nothing else
		/// of its own.
		/// </summary>
		FieldMain _field;
		/// <summary>
		/// The reference is stored without a check, and every method later dereferences it, so the
		/// director must be built with a live FieldMain.
		/// </summary>
		public FieldSceneDirector(FieldMain field)
		{
			_field = field;
		}


		/// <summary>
		/// Enters the movement tutorial by replacing the current state with SetState rather than
		/// pushing, so it is never popped. StateMovementTutorialMode leaves it by setting
		/// WalkNormal or calling TransitionWalkNormal. WalkStart runs before the state is set, and
		/// the scene is created and started before the other characters are hidden.
		/// </summary>
		public void TransitionMovementTutorialMode()
		{
			_field.WalkStart();
			_field.SetState(FieldState.MovementTutorialMode);
			// A new tutorial scene replaces whatever the slot held; StateMovementTutorialMode
			// reads this same slot every frame, so it must be filled before that handler first
			// runs.
			_field.sceneList.movementTutorial = new MovementTutorialMain();
			_field.sceneList.movementTutorial.Start(_field.leaderInput, _field.fieldContext.canvasOrientation, _field.serverMessenger, _field.uiCommon.uiPopupMessageManager, _field.fieldContext.characterManager, _field.fade, _field, _field.masterDatas, _field.saveData);
			// Characters stay hidden for the whole tutorial and are shown again only in the finish
			// branch of StateMovementTutorialMode.
			_field.SetCharactersVisible(false);
		}

		/// <summary>
		/// Per-frame handler for the movement tutorial. Non-state-changing packets are handled
		/// first. The tutorial only advances on frames where MapScriptUpdate returns false, so a
		/// running map script or persistent effect pauses it without stopping the network and
		/// character updates further down.
		/// </summary>
		public void StateMovementTutorialMode()
		{
			_field.ReceivePacketNoStateChange();

			//マップスクリプト/永続エフェクトの実行
			if(_field.MapScriptUpdate() == false)
			{
				// When a received packet changes the state, the handler returns at once: the
				// tutorial is not updated, and UpdateNetwork, the state-error check and the
				// character and partner updates are all skipped for this frame.
				if(_field.ReceivePacketStateChange() == true)
					return;

				_field.sceneList.movementTutorial.Update();

				//移動チュートリアル終了演出終了
				if(_field.sceneList.movementTutorial.IsFinished() == true)
				{
					// The slot is cleared before the state changes, so no later frame in another
					// state sees the finished tutorial. The characters hidden at entry are shown
					// again.
					_field.sceneList.movementTutorial = null;
					_field.SetCharactersVisible(true);
					// A true result from the quest script sets WalkNormal directly; a false result
					// runs the full TransitionWalkNormal. Either way the tutorial state is left by
					// replacement, matching the SetState used on entry.
					if(_field.QuestScriptUpdate() == true) //クエストスクリプトを回す
					{
						_field.SetState(FieldState.WalkNormal);
					}
					else
					{
						_field.TransitionWalkNormal();
					}
				}
			}

			// Reached on every frame that did not return above, including frames where the map
			// script was busy or the tutorial has just finished.
			_field.UpdateNetwork();

			// A true result ends the frame before characters and the partner are updated, so those
			// two steps never run on a frame in which the state was changed by an error.
			if(_field.ChangeStateError() == true)
				return;

			_field.UpdateCharacterAndLoad();
			// The partner advances by the real frame delta, but only on frames that get this far.
			_field.partnerAction.Update(Time.deltaTime);
		}


		/// <summary>
		/// Harvest tutorial entry. Like the movement tutorial, but it also builds a Harvest-type
		/// FieldTutorialContext, stores it in _field.tutorialContext and hands the same object to
		/// the scene. The three ids are forwarded to the scene unchanged. Field controls are
		/// switched off, and StartTutorial is called last.
		/// </summary>
		public void TransitionHarvestTutorialMode(int tutorialId, int harvestItemId, int questRewardId)
		{
			_field.WalkStart();
			_field.SetState(FieldState.HarvestTutorialMode);
			_field.tutorialContext = new FieldTutorialContext(FieldTutorialContext.TutorialType.Harvest, _field.serverMessenger, _field.uiCommon.uiPopupMessageManager, _field.fieldContext.uiField, _field.fieldResource);
			// The context's sequence starts at 0. No tutorialId or arg1 is set here, unlike the
			// item synthesis and present tutorials.
			_field.tutorialContext.sequence = 0;

			_field.sceneList.harvestTutorial = new HarvestTutorialMain();
			_field.sceneList.harvestTutorial.Start(tutorialId, harvestItemId, questRewardId, _field.leaderInput, _field.serverMessenger, _field.uiCommon.uiPopupMessageManager, _field.fieldContext.actionPointManager, _field.fade, _field.fieldContext, _field, _field.masterDatas, _field.saveData, _field.tutorialContext);
			_field.SetCharactersVisible(false);
			// The controls switched off here are switched back on in the finish branch of
			// StateHarvestTutorialMode.
			_field.uiFieldControlEnabled = false;

			// Paired with RestoreTutorial in the finish branch; it runs only after the scene is
			// started and the UI is adjusted.
			_field.StartTutorial();
		}

		/// <summary>
		/// Same frame order as StateMovementTutorialMode, with two added steps after each tutorial
		/// update: leader input is fed the leader character, and story progress is sent.
		/// </summary>
		public void StateHarvestTutorialMode()
		{
			_field.ReceivePacketNoStateChange();

			//マップスクリプト/永続エフェクトの実行
			if( _field.MapScriptUpdate() == false )
			{
				if(_field.ReceivePacketStateChange() == true)
					return;

				_field.sceneList.harvestTutorial.Update();
				// Leader input is driven here, inside the branch, so it pauses whenever the map
				// script is busy or a state-changing packet ended the frame.
				_field.UpdateLeaderInput(_field.GetLeaderCharacter());
				_field.SendStoryProgressUpdate();

				//採取取得チュートリアル終了演出終了
				if(_field.sceneList.harvestTutorial.IsFinished() == true)
				{
					// The finish branch undoes each step of TransitionHarvestTutorialMode: the
					// scene and context are dropped, characters are shown, controls come back, the
					// target menu's tutorial hook is reset with null, and RestoreTutorial pairs
					// with the earlier StartTutorial.
					_field.sceneList.harvestTutorial = null;
					_field.tutorialContext = null;
					_field.SetCharactersVisible(true);
					_field.uiFieldControlEnabled = true;
					_field.fieldContext.uiField.uiFieldCharacterManager.uiFieldTargetMenu.setTutorial(null);
					_field.RestoreTutorial();

					if(_field.QuestScriptUpdate() == true) //クエストスクリプトを回す
					{
						_field.SetState(FieldState.WalkNormal);
					}
					else
					{
						_field.TransitionWalkNormal();
					}
				}
			}

			_field.UpdateNetwork();

			if(_field.ChangeStateError() == true)
				return;

			_field.UpdateCharacterAndLoad();
			_field.partnerAction.Update(Time.deltaTime);
		}


		/// <summary>
		/// Item synthesis tutorial entry. The ItemSynthesis context carries the tutorial id and the
		/// recipe id, and one object is shared by the scene and _field.tutorialContext. Instead of
		/// switching controls off, this entry hides the target menu.
		/// TransitionItemSynthesisMenuMode passes this running scene to the synthesis menu.
		/// </summary>
		public void TransitionItemSynthesisTutorialMode(int tutorialId, int recipeId)
		{
			_field.WalkStart();
			_field.SetState(FieldState.ItemSynthesisTutorialMode);
			_field.tutorialContext = new FieldTutorialContext(FieldTutorialContext.TutorialType.ItemSynthesis, _field.serverMessenger, _field.uiCommon.uiPopupMessageManager, _field.fieldContext.uiField, _field.fieldResource);
			_field.tutorialContext.sequence = 0;
			_field.tutorialContext.tutorialId = tutorialId;
			// arg1 is a general slot. Here it holds the recipe id; in the present tutorial it
			// holds the present item id, and in the avatar and gacha tutorials an item id.
			_field.tutorialContext.arg1 = recipeId;

			_field.sceneList.itemSynthesisTutorial = new ItemSynthesisTutorialMain();
			// The scene gets the leader input, the field, the save data and the shared context;
			// leader input is not fed per frame by the state handler.
			_field.sceneList.itemSynthesisTutorial.Start(_field.leaderInput, _field, _field.saveData, _field.tutorialContext);
			_field.SetCharactersVisible(false);

			_field.fieldContext.uiField.showTargetMenu(false);

			_field.StartTutorial();
		}

		/// <summary>
		/// Same frame order as the other tutorials. Story progress is sent after each tutorial
		/// update, and there is no leader input step.
		/// </summary>
		public void StateItemSynthesisTutorialMode()
		{
			_field.ReceivePacketNoStateChange();

			//マップスクリプト/永続エフェクトの実行
			if( _field.MapScriptUpdate() == false )
			{
				if(_field.ReceivePacketStateChange() == true)
					return;

				_field.sceneList.itemSynthesisTutorial.Update();
				_field.SendStoryProgressUpdate();

				//アイテム合成チュートリアル終了演出終了
				if(_field.sceneList.itemSynthesisTutorial.IsFinished() == true)
				{
					// Teardown shows the characters, sets uiFieldControlEnabled to true, shows the
					// target menu hidden at entry, and calls RestoreTutorial before the quest
					// script decides how to return to walking.
					_field.sceneList.itemSynthesisTutorial = null;
					_field.tutorialContext = null;
					_field.SetCharactersVisible(true);
					_field.uiFieldControlEnabled = true;
					_field.fieldContext.uiField.showTargetMenu(true);
					_field.RestoreTutorial();

					if(_field.QuestScriptUpdate() == true) //クエストスクリプトを回す
					{
						_field.SetState(FieldState.WalkNormal);
					}
					else
					{
						_field.TransitionWalkNormal();
					}
				}
			}

			_field.UpdateNetwork();

			if(_field.ChangeStateError() == true)
				return;

			_field.UpdateCharacterAndLoad();
			_field.partnerAction.Update(Time.deltaTime);
		}

		/// <summary>
		/// Quest menu tutorial entry. It builds its own QuestMenuTutorialContext inline instead of
		/// a FieldTutorialContext, so _field.tutorialContext is not replaced. While this scene sits
		/// in its slot, TransitionQuestMenuMode passes its context to any quest menu opened.
		/// </summary>
		public void TransitionQuestMenuTutorialMode()
		{
			_field.WalkStart();
			_field.SetState(FieldState.QuestMenuTutorialMode);

			_field.sceneList.questMenuTutorial = new QuestMenuTutorialMain();
			// The context object is created inline and is reachable afterwards only through the
			// scene's GetContext, which TransitionQuestMenuMode calls.
			_field.sceneList.questMenuTutorial.Start(_field.leaderInput, new QuestMenuTutorialContext(_field.serverMessenger, _field.uiCommon.uiPopupMessageManager, _field.fieldContext.uiField, _field.fieldResource));
			_field.SetCharactersVisible(false);

			_field.fieldContext.uiField.showTargetMenu(false);

			_field.StartTutorial();
		}
		
		/// <summary>
		/// Frame order matches the other tutorials, with no leader input or story progress step;
		/// the tutorial advances only when no map script is busy and no packet changed the state.
		/// </summary>
		public void StateQuestMenuTutorialMode()
		{
			_field.ReceivePacketNoStateChange();

			//マップスクリプト/永続エフェクトの実行
			if( _field.MapScriptUpdate() == false )
			{
				if(_field.ReceivePacketStateChange() == true)
					return;

				_field.sceneList.questMenuTutorial.Update();

				if(_field.sceneList.questMenuTutorial.IsFinished() == true)
				{
					// Clearing this slot also stops TransitionQuestMenuMode from handing the
					// tutorial context to later quest menus. _field.tutorialContext is set to null
					// as well.
					_field.sceneList.questMenuTutorial = null;
					_field.tutorialContext = null;
					_field.SetCharactersVisible(true);
					_field.fieldContext.uiField.showTargetMenu(true);
					_field.RestoreTutorial();

					if( _field.QuestScriptUpdate() == true ) //クエストスクリプトを回す
					{
						_field.SetState(FieldState.WalkNormal);
					}
					else
					{
						_field.TransitionWalkNormal();
					}
				}
			}

			_field.UpdateNetwork();

			if( _field.ChangeStateError() == true )
				return;

			_field.UpdateCharacterAndLoad();
			_field.partnerAction.Update(Time.deltaTime);
		}


		/// <summary>
		/// Present tutorial entry. The context carries the tutorial id and the present item id in
		/// arg1. TransitionPartnerPresentMenuMode passes _field.tutorialContext to the partner
		/// present menu, so a present menu opened during this tutorial receives this context.
		/// </summary>
		public void TransitionPresentTutorialMode(int tutorialId, int presentItemId)
		{
			_field.WalkStart();
			_field.SetState(FieldState.PresentTutorialMode);
			_field.tutorialContext = new FieldTutorialContext(FieldTutorialContext.TutorialType.Present, _field.serverMessenger, _field.uiCommon.uiPopupMessageManager, _field.fieldContext.uiField, _field.fieldResource);
			_field.tutorialContext.sequence = 0;
			_field.tutorialContext.tutorialId = tutorialId;
			_field.tutorialContext.arg1 = presentItemId;

			_field.sceneList.presentTutorial = new PresentTutorialMain();
			// The scene and the field share one context object, so sequence changes made by the
			// scene are visible to menus that read _field.tutorialContext.
			_field.sceneList.presentTutorial.Start(_field.leaderInput, _field, _field.saveData, _field.tutorialContext);
			_field.SetCharactersVisible(false);

			_field.fieldContext.uiField.showTargetMenu(false);

			_field.StartTutorial();
		}
		
		/// <summary>
		/// Same tutorial frame order. On finish the context is dropped, controls are enabled, the
		/// target menu hidden at entry is shown, and RestoreTutorial runs before the walk
		/// transition.
		/// </summary>
		public void StatePresentTutorialMode()
		{
			_field.ReceivePacketNoStateChange();

			//マップスクリプト/永続エフェクトの実行
			if( _field.MapScriptUpdate() == false )
			{
				if(_field.ReceivePacketStateChange() == true)
					return;

				_field.sceneList.presentTutorial.Update();

				if(_field.sceneList.presentTutorial.IsFinished() == true)
				{
					_field.sceneList.presentTutorial = null;
					_field.tutorialContext = null;
					_field.SetCharactersVisible(true);
					_field.uiFieldControlEnabled = true;
					_field.fieldContext.uiField.showTargetMenu(true);
					_field.RestoreTutorial();

					if(_field.QuestScriptUpdate() == true) //クエストスクリプトを回す
					{
						_field.SetState(FieldState.WalkNormal);
					}
					else
					{
						_field.TransitionWalkNormal();
					}
				}
			}

			_field.UpdateNetwork();

			if( _field.ChangeStateError() == true )
				return;

			_field.UpdateCharacterAndLoad();
			_field.partnerAction.Update(Time.deltaTime);
		}

		/// <summary>
		/// Friend tutorial entry: a Friend-type context with only its sequence set, shared by the
		/// scene and _field.tutorialContext. TransitionTargetOPCMenuMode and
		/// TransitionFriendRegistMode both pass _field.tutorialContext on, so the target menu and
		/// friend registration opened during this tutorial work with this same context.
		/// </summary>
		public void TransitionFriendTutorialMode(int friendTargetId)
		{
			//最初のTransition用
			_field.WalkStart ();
			//次のStateを設定する
			_field.SetState (FieldState.FriendTutorialMode);
			//チュートリアルコンテキストを設定する
			_field.tutorialContext = new FieldTutorialContext (FieldTutorialContext.TutorialType.Friend, _field.serverMessenger, _field.uiCommon.uiPopupMessageManager, _field.fieldContext.uiField, _field.fieldResource);
			_field.tutorialContext.sequence = 0;
			//次のシーン用
			_field.sceneList.friendTutorial = new FriendTutorialMain ();
			//はじめからチュートリアルを読み込む
			_field.sceneList.friendTutorial.Start (_field.leaderInput, _field, _field.saveData, _field.tutorialContext);
			// 表示のオフ
			// 他PCがいるときならあり
			_field.SetCharactersVisible (false);
			// 入力オフ
			_field.uiFieldControlEnabled = false;
			//チュートリアルスタート
			_field.StartTutorial ();
		}

		/// <summary>
		/// Tutorial frame order, with OpenTargetMenu called on every frame the tutorial advances;
		/// story progress is not sent here.
		/// </summary>
		public void StateFriendTutorialMode()
		{
			_field.ReceivePacketNoStateChange();

			//マップスクリプト/永続エフェクトの実行
			if( _field.MapScriptUpdate() == false )
			{
				if(_field.ReceivePacketStateChange() == true)
					return;

				_field.sceneList.friendTutorial.Update();
				_field.OpenTargetMenu();

				if(_field.sceneList.friendTutorial.IsFinished() == true)
				{
					// Teardown resets the target menu's tutorial hook with null before re-enabling
					// field controls, then RestoreTutorial, in the same order as the like
					// tutorial.
					_field.sceneList.friendTutorial = null;
					_field.tutorialContext = null;
					_field.SetCharactersVisible(true);
					_field.fieldContext.uiField.uiFieldCharacterManager.uiFieldTargetMenu.setTutorial(null);
					_field.uiFieldControlEnabled = true;
					_field.RestoreTutorial();

					if( _field.QuestScriptUpdate() == true ) //クエストスクリプトを回す
					{
						_field.SetState(FieldState.WalkNormal);
					}
					else
					{
						_field.TransitionWalkNormal();
					}
				}
			}

			_field.UpdateNetwork();

			if( _field.ChangeStateError() == true )
				return;

			_field.UpdateCharacterAndLoad();
			_field.partnerAction.Update(Time.deltaTime);
		}

		/// <summary>
		/// Like tutorial entry. It mirrors TransitionFriendTutorialMode step for step except that
		/// the context type is Like and the scene goes into the likeTutorial slot.
		/// </summary>
		public void TransitionLikeTutorialMode(int likeTargetId)
		{
			//最初のTransition用
			_field.WalkStart ();
			//次のStateを設定する
			_field.SetState (FieldState.LikeTutorialMode);
			//チュートリアルコンテキストを設定する
			_field.tutorialContext = new FieldTutorialContext (FieldTutorialContext.TutorialType.Like, _field.serverMessenger, _field.uiCommon.uiPopupMessageManager, _field.fieldContext.uiField, _field.fieldResource);
			_field.tutorialContext.sequence = 0;
			//次のシーン用
			_field.sceneList.likeTutorial = new LikeTutorialMain ();
			//はじめからチュートリアルを読み込む
			_field.sceneList.likeTutorial.Start (_field.leaderInput, _field, _field.saveData, _field.tutorialContext);
			// 表示のオフ
			// 他PCがいるときならあり
			_field.SetCharactersVisible (false);
			// 入力オフ
			_field.uiFieldControlEnabled = false;
			//チュートリアルスタート
			_field.StartTutorial ();
		}

		/// <summary>
		/// Mirrors StateFriendTutorialMode: the target menu is opened on each advancing frame, and
		/// on finish the hook is reset, controls are enabled and RestoreTutorial runs.
		/// </summary>
		public void StateLikeTutorialMode()
		{
			_field.ReceivePacketNoStateChange();

			//マップスクリプト/永続エフェクトの実行
			if( _field.MapScriptUpdate() == false )
			{
				if(_field.ReceivePacketStateChange() == true)
					return;

				_field.sceneList.likeTutorial.Update();
				_field.OpenTargetMenu();

				if(_field.sceneList.likeTutorial.IsFinished() == true)
				{
					_field.sceneList.likeTutorial = null;
					_field.tutorialContext = null;
					_field.SetCharactersVisible(true);
					_field.fieldContext.uiField.uiFieldCharacterManager.uiFieldTargetMenu.setTutorial(null);
					_field.uiFieldControlEnabled = true;
					_field.RestoreTutorial();

					if( _field.QuestScriptUpdate() == true ) //クエストスクリプトを回す
					{
						_field.SetState(FieldState.WalkNormal);
					}
					else
					{
						_field.TransitionWalkNormal();
					}
				}
			}

			_field.UpdateNetwork();

			if( _field.ChangeStateError() == true )
				return;

			_field.UpdateCharacterAndLoad();
			_field.partnerAction.Update(Time.deltaTime);
		}

		/// <summary>
		/// Avatar equip tutorial entry. The item id goes into arg1 of an AvaterEquip context.
		/// Unlike the other tutorials, the scene is started without leader input. The scene stays
		/// in sceneList.avatarTutorial, and TransitionStatusMenuMode passes that slot to the status
		/// menu.
		/// </summary>
		public void TransitionAvatarTutorialMode(int itemId)
		{
			//最初のTransition用
			_field.WalkStart ();
			//次のStateを設定する
			_field.SetState (FieldState.AvatarTutorialMode);
			//チュートリアルコンテキストを設定する
			_field.tutorialContext = new FieldTutorialContext (FieldTutorialContext.TutorialType.AvaterEquip, _field.serverMessenger, _field.uiCommon.uiPopupMessageManager, _field.fieldContext.uiField, _field.fieldResource);
			_field.tutorialContext.sequence = 0;
			_field.tutorialContext.arg1 = itemId;
			//次のシーン用
			_field.sceneList.avatarTutorial = new AvatarTutorialFieldMain ();
			//はじめからチュートリアルを読み込む
			_field.sceneList.avatarTutorial.Start (_field, _field.saveData, _field.tutorialContext);
			// 表示のオフ
			// 他PCがいるときならあり
			_field.SetCharactersVisible (false);

			_field.fieldContext.uiField.showTargetMenu(false);

			//チュートリアルスタート
			_field.StartTutorial ();
		}

		/// <summary>
		/// Tutorial frame order with story progress sent after each update. On finish, controls and
		/// the target menu come back and the shop banner's close animation is started before
		/// RestoreTutorial.
		/// </summary>
		public void StateAvatarTutorialMode()
		{
			_field.ReceivePacketNoStateChange();

			//マップスクリプト/永続エフェクトの実行
			if( _field.MapScriptUpdate() == false )
			{
				if(_field.ReceivePacketStateChange() == true)
					return;

				_field.sceneList.avatarTutorial.Update ();
				_field.SendStoryProgressUpdate();

				if(_field.sceneList.avatarTutorial.IsFinished() == true)
				{
					_field.sceneList.avatarTutorial = null;
					_field.tutorialContext = null;
					_field.SetCharactersVisible(true);

					_field.uiFieldControlEnabled = true;
					_field.fieldContext.uiField.showTargetMenu(true);
					// The avatar and gacha tutorials both close the shop banner in their finish
					// branch.
					_field.fieldContext.uiField.uiShopBanner.StartCloseAnimation();
					_field.RestoreTutorial();

					if( _field.QuestScriptUpdate() == true ) //クエストスクリプトを回す
					{
						_field.SetState(FieldState.WalkNormal);
					}
					else
					{
						_field.TransitionWalkNormal();
					}
				}
			}

			_field.UpdateNetwork();

			if( _field.ChangeStateError() == true )
				return;

			_field.UpdateCharacterAndLoad();
			_field.partnerAction.Update(Time.deltaTime);
		}

		/// <summary>
		/// Gacha tutorial entry. It has the same shape as the avatar tutorial, with a Gacha context
		/// holding the item id in arg1 and the scene in the gachaTutorial slot.
		/// </summary>
		public void TransitionGachaTutorialMode(int itemId)
		{
			//最初のTransition用
			_field.WalkStart ();
			//次のStateを設定する
			_field.SetState (FieldState.GachaTutorialMode);
			//チュートリアルコンテキストを設定する
			_field.tutorialContext = new FieldTutorialContext (FieldTutorialContext.TutorialType.Gacha, _field.serverMessenger, _field.uiCommon.uiPopupMessageManager, _field.fieldContext.uiField, _field.fieldResource);
			_field.tutorialContext.sequence = 0;
			_field.tutorialContext.arg1 = itemId;
			//次のシーン用
			_field.sceneList.gachaTutorial = new GachaTutorialFieldMain ();
			//はじめからチュートリアルを読み込む
			_field.sceneList.gachaTutorial.Start (_field, _field.saveData, _field.tutorialContext);
			// 表示のオフ
			// 他PCがいるときならあり
			_field.SetCharactersVisible (false);

			_field.fieldContext.uiField.showTargetMenu(false);

			//チュートリアルスタート
			_field.StartTutorial ();
		}

		/// <summary>
		/// Same as StateAvatarTutorialMode, except that the shop banner is updated as part of the
		/// early-exit check.
		/// </summary>
		public void StateGachaTutorialMode()
		{
			_field.ReceivePacketNoStateChange();

			//マップスクリプト/永続エフェクトの実行
			if( _field.MapScriptUpdate() == false )
			{
				// The || short-circuits: UpdateShopBanner runs only when no packet changed the
				// state, and a true result from either call ends the frame before the tutorial,
				// the network and the characters are updated.
				if(_field.ReceivePacketStateChange() == true || _field.UpdateShopBanner() == true)
					return;

				_field.sceneList.gachaTutorial.Update ();
				_field.SendStoryProgressUpdate();

				if(_field.sceneList.gachaTutorial.IsFinished() == true)
				{
					_field.sceneList.gachaTutorial = null;
					_field.tutorialContext = null;
					_field.SetCharactersVisible(true);

					_field.uiFieldControlEnabled = true;
					_field.fieldContext.uiField.showTargetMenu(true);
					_field.fieldContext.uiField.uiShopBanner.StartCloseAnimation();
					_field.RestoreTutorial();

					if( _field.QuestScriptUpdate() == true ) //クエストスクリプトを回す
					{
						_field.SetState(FieldState.WalkNormal);
					}
					else
					{
						_field.TransitionWalkNormal();
					}
				}
			}

			_field.UpdateNetwork();

			if( _field.ChangeStateError() == true )
				return;

			_field.UpdateCharacterAndLoad();
			_field.partnerAction.Update(Time.deltaTime);
		}

		/// <summary>
		/// Opens a script choice list as a simple overlay pushed on the state stack. The side panel
		/// is disabled and emptied first; StateSelectListMode enables it again when the choice
		/// finishes, while the number and choice variants leave the side panel alone.
		/// </summary>
		public void TransitionSelectListMode(UIScriptChoices uiScriptChoices)
		{
			//選択肢リスト表示開始
			_field.fieldContext.uiField.uiImproveSidePanel.SetEnableControl(false);
			_field.fieldContext.uiField.uiImproveSidePanel.PopAll();
			// The push comes before the scene is created, so the overlay view is set up before the
			// choices menu exists.
			TransitionPushStateBySimpleScreenMenuMode(FieldState.SelectListMode);
			_field.sceneList.scriptChoicesMenu = new ScriptChoicesMenuMain();
			_field.sceneList.scriptChoicesMenu.Start(uiScriptChoices);
		}

		/// <summary>
		/// Per-frame handler for a choice list. The field script and the actor script keep running
		/// under the menu and story progress is sent; then the choices menu updates and, once
		/// finished, the overlay is popped. UpdateSimpleScreenMenu runs on every frame, the finish
		/// frame included.
		/// </summary>
		public void StateSelectListMode()
		{
			_field.ScriptUpdate();
			_field.sceneList.actorScriptPlayer.Update();
			_field.SendStoryProgressUpdate();

			_field.sceneList.scriptChoicesMenu.Update();

			if(_field.sceneList.scriptChoicesMenu.IsFinished() == true)
			{
				// The side panel disabled at entry is enabled again only on this path, before the
				// pop restores the view.
				_field.sceneList.scriptChoicesMenu = null;
				_field.fieldContext.uiField.uiImproveSidePanel.SetEnableControl(true);
				TransitionPopStateBySimpleScreenMenuMode();
			}

			UpdateSimpleScreenMenu();
		}

		public void TransitionSelectNumberMode(UIScriptChoices uiScriptChoices)
		{
			//数値入力表示開始

			TransitionPushStateBySimpleScreenMenuMode(FieldState.SelectNumberMode);
			// Number input uses the same ScriptChoicesMenuMain as the list and choice modes; only
			// the pushed state differs, which selects the per-frame handler.
			_field.sceneList.scriptChoicesMenu = new ScriptChoicesMenuMain();
			_field.sceneList.scriptChoicesMenu.Start(uiScriptChoices);
		}

		/// <summary>
		/// Same as StateSelectListMode without the side panel step: scripts run, the menu updates,
		/// and the overlay is popped on finish.
		/// </summary>
		public	void	StateSelectNumberMode()
		{
			_field.ScriptUpdate();
			_field.sceneList.actorScriptPlayer.Update();
			_field.SendStoryProgressUpdate();

			_field.sceneList.scriptChoicesMenu.Update();

			if(_field.sceneList.scriptChoicesMenu.IsFinished() == true)
			{
				_field.sceneList.scriptChoicesMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}

			UpdateSimpleScreenMenu();

		}

		/// <summary>
		/// Choice mode entry. It has the same shape as the number input, with SelectChoiceMode as
		/// the pushed state.
		/// </summary>
		public void TransitionSelectChoiceMode(UIScriptChoices uiScriptChoices)
		{
			//選択肢リスト表示開始

			TransitionPushStateBySimpleScreenMenuMode(FieldState.SelectChoiceMode);
			_field.sceneList.scriptChoicesMenu = new ScriptChoicesMenuMain();
			_field.sceneList.scriptChoicesMenu.Start(uiScriptChoices);
		}

		/// <summary>
		/// Same per-frame order as the other two selection handlers.
		/// </summary>
		public void StateSelectChoiceMode()
		{
			_field.ScriptUpdate();
			_field.sceneList.actorScriptPlayer.Update();
			_field.SendStoryProgressUpdate();

			_field.sceneList.scriptChoicesMenu.Update();

			if(_field.sceneList.scriptChoicesMenu.IsFinished() == true)
			{
				_field.sceneList.scriptChoicesMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}

			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// キャラクリメニューへ遷移
		/// </summary>
		public void TransitionCharacterCreateMode(CharacterCreateType type, bool oddEyeMode)
		{
			// Pushes the creation state directly, not through the overlay helpers, and clears the
			// field further than a menu does: camera manager off, VR off, log window, screenshot
			// button, leader input and trigger effects off, and both UI roots suspended at once.
			// The field is restored over StateCharacterCreateMode and
			// StateCharacterCreateRestoreMapMode.
			_field.PushState(FieldState.CharacterCreateMode);

			//　カメラスナップ表示の解除
			_field.fieldContext.uiField.CloseCameraSnapMenu ();

            CameraManager.active = false;
			_field.ChangeVRMode(FieldStereoCameraType.None);

			_field.fieldContext.uiLogWindowController.Show(false);
			_field.uiCommon.screenShotButton.SetActive(false);
			_field.leaderInput.SetEnabled(false);
			_field.fieldContext.triggerManager.SetEffectVisibleAll(false);
			_field.uiCommon.setSuspendImmediately();
			_field.fieldContext.uiField.setSuspendImmediately();

			// Characters other than the leader have their models destroyed. The leader is only
			// deactivated, and StateCharacterCreateRestoreMapMode activates it again. The count is
			// read again on each loop pass.
			for(int i = 0; i < _field.fieldContext.characterManager.GetCharacterCount(); i++)
			{
				Character chara = _field.fieldContext.characterManager.GetCharacterByIndex(i);
				if(chara.IsLeader == false)
				{
					chara.DestroyModel();
				}
				else{
					chara.SetActive(false);
				}
			}

			_field.SetCharactersVisible(false);

			if(_field.questEventPanel != null)
			{
				_field.questEventPanel.Hide();
			}

			// Loads still running in the character loader are stopped before the creation scene
			// starts.
			_field.fieldContext.characterLoader.StopAll ();
			_field.sceneList.characterCreate = new CharacterCreateMain();
			// The oddEyeMode flag comes from the caller; StateItemMenuMode passes true only for
			// the two odd-eye beauty salon results.
			_field.sceneList.characterCreate.Start(type, oddEyeMode, _field.fieldContext.canvasOrientation, _field.fieldContext.mapManager, null , _field.uiCommon.uiLoadingScreen, true, _field.masterDatas, _field.saveData, _field.userData, _field.fieldContext.messageResource.commonMessage, _field.uiCreator);
			_field.fade.ForceFadeIn();
		}

		/// <summary>
		/// Updates the creation scene. On finish it pops the creation state, sends the changed data
		/// to the server according to the boot type, may push a warp state, then pushes the
		/// map-restore state and starts reloading the current map. Packets and the network are
		/// updated on every frame, the finish frame included.
		/// </summary>
		public void StateCharacterCreateMode()
		{
			_field.sceneList.characterCreate.Update();

			if( _field.sceneList.characterCreate.IsFinished() == true )
			{
				// The boot type is read before the slot is cleared, since both switches below
				// depend on it.
				CharacterCreateType type = _field.sceneList.characterCreate.GetBootType();
				_field.sceneList.characterCreate = null;

				// After this pop, the states are pushed in a fixed order: the warp state (when
				// pushed) and then the map-restore state. StateCharacterCreateRestoreMapMode runs
				// first and pops itself once the map is ready; StateCharacterCreateAfterWarpMode
				// then pops itself and warps.
				_field.PopState();
				// This switch sends what the creation scene changed. Appearance changes send the
				// human avatar and refresh the local model, renames send only the name, and
				// DefaultPartner sends both. Boot types not listed send nothing.
				switch (type)
				{
				case CharacterCreateType.PartnerCoordinate:
				case CharacterCreateType.BeautySalonForPartner:
					CharacterData partner = _field.saveData.GetPartner();
					_field.fieldContext.sendBuffer.SendAvatarHuman(partner.id, partner.humanAvatar, _field.gameConfigData);
					_field.updateAvatar.UpdateHumanAvatarByCharacterId(partner.id, _field.masterDatas, _field.saveData, _field.userData);
					break;
				case CharacterCreateType.PartnerName:
				case CharacterCreateType.PartnerRename:
					CharacterData partnerName = _field.saveData.GetPartner();
					_field.fieldContext.sendBuffer.SendNameChange(partnerName.id, partnerName.name);
					break;
				case CharacterCreateType.PlayerRename:
					CharacterData player = _field.saveData.GetPlayer();
					_field.fieldContext.sendBuffer.SendNameChange(player.id, player.name);
					break;
				case CharacterCreateType.BeautySalonForPlayer:
					CharacterData playerBeauty = _field.saveData.GetPlayer();
					_field.fieldContext.sendBuffer.SendAvatarHuman(playerBeauty.id, playerBeauty.humanAvatar, _field.gameConfigData);
					_field.updateAvatar.UpdateHumanAvatarByCharacterId(playerBeauty.id, _field.masterDatas, _field.saveData, _field.userData);
					break;
				case CharacterCreateType.DefaultPartner:
					CharacterData summoningPartner = _field.saveData.GetPartner();
					_field.fieldContext.sendBuffer.SendAvatarHuman(summoningPartner.id, summoningPartner.humanAvatar, _field.gameConfigData);
					_field.fieldContext.sendBuffer.SendNameChange(summoningPartner.id, summoningPartner.name);
					_field.updateAvatar.UpdateHumanAvatarByCharacterId(summoningPartner.id, _field.masterDatas, _field.saveData, _field.userData);
					break;
				}

				// This switch settles the item that opened the creation scene, kept in
				// itemMenuResult.noUseItem by StateItemMenuMode. For a beauty salon with the
				// Fashion course, the item is dropped without a use request but the warp is still
				// pushed. Otherwise a present item is reported as used, its item id is queued and
				// the warp is pushed. With no item and no Fashion course, no warp follows.
				switch (type)
				{
				case CharacterCreateType.BeautySalonForPlayer:
				case CharacterCreateType.BeautySalonForPartner:
					if(_field.userData.courseManager.IsCourse(CourseType.Fashion) == true)
					{
						_field.itemMenuResult.noUseItem = null;
						_field.PushState(FieldState.CharacterCreateAfterWarpMode);
						_field.fieldContext.uiField.uiImproveSidePanel.SetEnableControlMenuButton(true);
					}
					else
					{
						if(_field.itemMenuResult.noUseItem != null)
						{
							// The use request names the leader and the item's unique id, while
							// inventoryRequests records the item id. Clearing noUseItem afterwards
							// keeps the item from being settled twice.
							_field.fieldContext.sendBuffer.SendItemUseInventoryForItem(_field.saveData.GetLeader().id, _field.itemMenuResult.noUseItem.uniqueId);
							_field.inventoryRequests.Add(_field.itemMenuResult.noUseItem.itemId);
							_field.itemMenuResult.noUseItem = null;
							_field.PushState(FieldState.CharacterCreateAfterWarpMode);
						}
					}
					break;
				case CharacterCreateType.PlayerRename:
				case CharacterCreateType.PartnerRename:
					if(_field.itemMenuResult.noUseItem != null)
					{
						_field.fieldContext.sendBuffer.SendItemUseInventoryForItem(_field.saveData.GetLeader().id, _field.itemMenuResult.noUseItem.uniqueId);
						_field.inventoryRequests.Add(_field.itemMenuResult.noUseItem.itemId);
						_field.itemMenuResult.noUseItem = null;
						_field.PushState(FieldState.CharacterCreateAfterWarpMode);
					}
					break;
				}

				//マップ復帰
				_field.PushState(FieldState.CharacterCreateRestoreMapMode);

				// 戻ること確定しているのでここ
				_field.fieldContext.mapManager.Load(_field.fieldContext.mapManager.mapId, _field.masterDatas);
			}

			// Runs on every frame; on the finish frame it runs after the new states have been
			// pushed and the map reload has started.
			_field.ReceivePacketNoStateChange();

			_field.UpdateNetwork();
		}


		/// <summary>
		/// Waits, frame by frame, for the map reload started in StateCharacterCreateMode; until
		/// IsReady returns true, only packets, the network and the state-error check run. Once
		/// ready, it undoes TransitionCharacterCreateMode (render settings, log window, leader
		/// input, trigger effects, common UI, fade, leader, character visibility, camera and
		/// culling mask) and then pops itself.
		/// </summary>
		public void StateCharacterCreateRestoreMapMode()
		{
			if(_field.fieldContext.mapManager.IsReady())
			{
				_field.fieldContext.mapManager.ApplyRenderSetting();
				_field.fieldContext.mapManager.DestroyMap();
				_field.fieldContext.uiLogWindowController.Show(true);
				_field.leaderInput.SetEnabled(true);
				_field.fieldContext.triggerManager.SetEffectVisibleAll(true);
				_field.uiCommon.resume();
				_field.fade.ForceFadeOut();

				// Only the leader is activated again here, since the models of the other
				// characters were destroyed on entry.
				Character character = _field.GetLeaderCharacter();
				character.SetActive(true);
				_field.SetCharactersVisible(true);

				CameraManager.active = true;
				_field.SetCullingMask();

				_field.PopState();
			}

			_field.ReceivePacketNoStateChange();

			_field.UpdateNetwork();

			// The return value is not needed because the method ends here either way.
			_field.ChangeStateError();
		}

		/// <summary>
		/// Pops itself at once and requests a map change to the saved map id at the leader's
		/// current position and facing, so the field reloads where the leader stands.
		/// </summary>
		public void StateCharacterCreateAfterWarpMode()
		{
			_field.PopState();

			Character character = _field.GetLeaderCharacter();
			_field.MapChangeForEvent (_field.saveData.fieldData.mapId, character.Position, character.GetRotationY());
		}

		/// <summary>
		/// Pops itself, then moves into the quest event's map. Map, position and rotation come from
		/// the master quest event data for the current event id; if that lookup returns null, the
		/// saved respawn map, position and rotation are used instead.
		/// </summary>
		public void StateDepertureQuestEvent()
		{
			_field.PopState();

			int questEventId = _field.fieldContext.questEventManager.EventData.questEventId;
			QuestEventData eventData = _field.masterDatas.masterQuestEventData.GetById(questEventId);
			if(eventData != null)
			{
				_field.MapChangeForQuestEvent(eventData.mapId, eventData.position, eventData.rotationY);
			}
			else
			{
				FieldData fieldData = _field.saveData.fieldData; 
				_field.MapChangeForQuestEvent(fieldData.respawnMapId, fieldData.respawnPosition, fieldData.respawnRotationY);
			}

			// Quest event states share UpdateOverlapMenu as their per-frame tail, which updates
			// characters only when the state-error check passes.
			UpdateOverlapMenu();
		}
		
		/// <summary>
		/// Pops itself and leaves the dungeon through the quest-event exit path.
		/// StateQuestRewardMode pushes this state once the event's reward has been received.
		/// </summary>
		public void StateEndQuestEvent()
		{
			_field.PopState();

			_field.exitDungeonFromQuestEvent();

			UpdateOverlapMenu();
		}

		/// <summary>
		/// Polls the timeout alert each frame, where -1 means no answer yet. Any other value,
		/// whichever button it stands for, suspends the alert, pops the state and exits the quest
		/// event.
		/// </summary>
		public void StateQuestEventTimeOutMenu()
		{
			int result = _field.questEventTimeOutAlert.getResult();
			if(result != -1)
			{
				_field.questEventTimeOutAlert.setSuspendImmediately();

				_field.PopState();
				_field.ExitQuestEvent();
			}

			UpdateOverlapMenu();
		}

		/// <summary>
		/// When the clear title finishes, it is destroyed and a reward screen opens with
		/// noCancellation set to true. The reward id comes from the event's master data:
		/// comfortableCourseRewardId when the user has the Comfortable course, rewardId otherwise.
		/// This state is not popped here; StateQuestRewardMode pops it when it finds
		/// QuestEventClearMenu current after the reward closes.
		/// </summary>
		public void StateQuestEventClearMenu()
		{
			if(_field.questEventClearTitle.IsFinished())
			{
				if(_field.questEventClearTitle != null)
				{
					_field.questEventClearTitle.setDestroyImmediately();
					_field.questEventClearTitle = null;
				}

				int questRewardId = 0;
				if(_field.userData.courseManager.IsCourse(CourseType.Comfortable))
				{
					questRewardId = _field.fieldContext.questEventManager.EventData.masterData.comfortableCourseRewardId;
				}
				else
				{
					questRewardId = _field.fieldContext.questEventManager.EventData.masterData.rewardId;
				}

				TransitionQuestRewardMode(questRewardId, true);
			}

			UpdateOverlapMenu();
		}

		/// <summary>
		/// Opens the status screen through the full-screen helper with the side menu, so the
		/// camera, bloom, shadows and characters are switched off. Hardware info is hidden before
		/// the push and shown again in StateStatusMenuMode. The avatar tutorial slot is passed as
		/// it stands.
		/// </summary>
		public void TransitionStatusMenuMode(bool bootSystemMenu)
		{
			// 　ハードウェア情報の消去
			_field.uiCommon.uiHardwareInfo.SetActive (false);
			TransitionPushStateByFullScreenAndSideMenuMode(FieldState.StatusMenuMode);
			_field.sceneList.statusMenu = new StatusMenuMain();
			// 常にavatarTutorialは作ってあるので参照しても大丈夫
			_field.sceneList.statusMenu.Start(bootSystemMenu, _field.authenticate, _field.fieldContext.characterLoader, _field.updateAvatar, _field.fieldContext.characterManager, _field.fieldContext.mapManager, _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData, _field.fieldContext, _field.sceneList.avatarTutorial, _field.uiCreator);
		}
		/// <summary>
		/// On finish, all three flags are read before the scene is dropped. bootSystemMenu chooses
		/// between the side-menu and plain full-screen pops. A course transition takes priority
		/// over the web shop. Either one opens the web shop right after the pop and returns,
		/// skipping UpdateFullScreenMenu for that frame.
		/// </summary>
		public void StateStatusMenuMode()
		{
			_field.sceneList.statusMenu.Update();

			if(_field.sceneList.statusMenu.IsFinished() == true)
			{
				bool bootSystemMenu = _field.sceneList.statusMenu.IsBootSystemMenu();
				// 死ぬ前に知るコース画面への遷移フラグを知る
				bool transitionWebShop = _field.sceneList.statusMenu.IsTransitionWebShop();
				bool transitionCourse = _field.sceneList.statusMenu.IsTransitionCourse ();
				_field.sceneList.statusMenu = null;

				if(bootSystemMenu == true)
				{
					TransitionPopStateByFullScreenAndSideMenuMode();
				}
				else
				{
					TransitionPopStateByFullScreenMenuMode();
				}
				// Shown again after the full-screen pop and before any web shop transition,
				// matching the hide done at entry.
				_field.uiCommon.uiHardwareInfo.SetActive (true);
				if ( transitionCourse == true ) {
					TransitionWebShopMode( true, WebShopBootType.CourseShop, 0 );
					return;
				} else if ( transitionWebShop == true ) {
					// なんかGemShopにしないとおかしくなる。
					TransitionWebShopMode( true, WebShopBootType.GemShop, 0 );
					return;
				}
			}

			UpdateFullScreenMenu();
		}

		/// <summary>
		/// Skill menu in the full-screen view with the side menu; the matching handler always pops
		/// with the side-menu variant.
		/// </summary>
		public void TransitionSkillMenuMode()
		{
			TransitionPushStateByFullScreenAndSideMenuMode(FieldState.SkillMenuMode);
			_field.sceneList.skillMenu = new SkillMenuMain();
			_field.sceneList.skillMenu.Start(_field.fieldContext, _field.fieldResource, _field.saveData, _field.userData, _field.fieldContext.characterManager, _field.uiCreator, _field.masterDatas);
		}

		/// <summary>
		/// Story progress is sent on every frame while the skill menu runs, not only when it
		/// closes.
		/// </summary>
		public void StateSkillMenuMode()
		{
			_field.sceneList.skillMenu.Update();
			_field.SendStoryProgressUpdate();

			if(_field.sceneList.skillMenu.IsFinished() == true)
			{
				_field.sceneList.skillMenu = null;
				TransitionPopStateByFullScreenAndSideMenuMode();
			}

			UpdateFullScreenMenu();
		}
		
		/// <summary>
		/// Partner build-up in the full-screen view with the side menu; the present effect resource
		/// is passed for its effects.
		/// </summary>
		public void TransitionPartnerBuildUpMode()
		{
			TransitionPushStateByFullScreenAndSideMenuMode (FieldState.PartnerBuildup);
			_field.sceneList.partnerBuildupMenu = new PartnerBuildUpMenuMain ();
			_field.sceneList.partnerBuildupMenu.Start (_field.fieldContext.characterLoader, _field.fieldContext.characterManager, _field.fieldResource.presentEffectResource, _field.fieldContext, _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData, _field.uiCreator);
		}

		/// <summary>
		/// Same pattern as the skill menu: update, story progress, and on finish the side-menu
		/// full-screen pop.
		/// </summary>
		public void StatePartnerBuildupMode()
		{
			_field.sceneList.partnerBuildupMenu.Update ();
			_field.SendStoryProgressUpdate();

			if(_field.sceneList.partnerBuildupMenu.IsFinished() == true)
			{
				_field.sceneList.partnerBuildupMenu = null;
				TransitionPopStateByFullScreenAndSideMenuMode();
			}

			UpdateFullScreenMenu();
		}

		/// <summary>
		/// Item synthesis menu. The item synthesis tutorial slot is passed, so a menu opened while
		/// that tutorial runs receives the running tutorial scene.
		/// </summary>
		public void TransitionItemSynthesisMenuMode()
		{
			TransitionPushStateByFullScreenAndSideMenuMode(FieldState.ItemSynthesisMenuMode);
			_field.sceneList.itemSynthesisMenu = new ItemSynthesisMenuMain();
			_field.sceneList.itemSynthesisMenu.Start(_field.fieldContext,
				_field.authenticate, _field.sceneList.itemSynthesisTutorial, _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData, _field.uiCreator);
		}

		/// <summary>
		/// A course transition flag is read before the scene is dropped; when set, the web shop
		/// opens on the course page after the pop and the frame returns before
		/// UpdateFullScreenMenu.
		/// </summary>
		public void StateItemSynthesisMenuMode()
		{
			_field.sceneList.itemSynthesisMenu.Update();
			_field.SendStoryProgressUpdate();

			if(_field.sceneList.itemSynthesisMenu.IsFinished() == true)
			{
				bool transitionCourse = _field.sceneList.itemSynthesisMenu.IsTransitionCourse ();
				_field.sceneList.itemSynthesisMenu = null;
				TransitionPopStateByFullScreenAndSideMenuMode();
				if ( transitionCourse == true ) {
					TransitionWebShopMode( true, WebShopBootType.CourseShop, 0 );
					return;
				}
			}

			UpdateFullScreenMenu();
		}

		/// <summary>
		/// goalMapId is the navigation goal map while navigation is active, otherwise -1. For
		/// example, navigating toward map 12 opens the map with 12 as its goal, and with no
		/// navigation it gets -1. The world map is started in Default mode.
		/// </summary>
		public void TransitionWorldMapMenuMode(bool bootSystemMenu)
		{
			TransitionPushStateByFullScreenAndSideMenuMode(FieldState.WorldMapMenuMode);

			int goalMapId;
			if(_field.fieldContext.navigateManager.isNavigate == true)
			{
				goalMapId = _field.fieldContext.navigateManager.GetGoalMapID();
			}
			else
			{
				goalMapId = -1;
			}

			_field.sceneList.worldMapMenu = new WorldMapMenuMain();
			_field.sceneList.worldMapMenu.Start(bootSystemMenu, WorldMapType.Default, _field, _field.fieldContext, _field.fieldContext.mapManager, goalMapId, _field.masterDatas, _field.saveData, _field.userData, _field.uiCreator);
		}

		/// <summary>
		/// pushedAutoRun comes through an out parameter and is read before the scene is dropped.
		/// When true, the auto-run button handler runs once after the pop, and CheckAutoButtonView
		/// then refreshes the auto button either way.
		/// </summary>
		public void StateWorldMapMenuMode()
		{
			_field.sceneList.worldMapMenu.Update();

			if(_field.sceneList.worldMapMenu.IsFinished() == true)
			{
				bool bootSystemMenu = _field.sceneList.worldMapMenu.IsBootSystemMenu();
				bool pushedAutoRun;
				_field.sceneList.worldMapMenu.GetResultMapNavigation(out pushedAutoRun);
				_field.sceneList.worldMapMenu = null;

				if(bootSystemMenu == true)
				{
					TransitionPopStateByFullScreenAndSideMenuMode();
				}
				else
				{
					TransitionPopStateByFullScreenMenuMode();
				}

				//自動走行閉じる時に勝手に移動するのを止める
				if(pushedAutoRun == true)
				{
					_field.leaderInput.OnPushedAutoRunButton();
				}

				_field.CheckAutoButtonView();
			}

			UpdateFullScreenMenu();
		}

		/// <summary>
		/// Same body as TransitionWarpMenuMode: WarpMenuMode state, the Warp map type and the same
		/// goal map rule, so StateWarpMenuMode handles both.
		/// </summary>
		public void TransitionFreeWarpMenuMode(bool bootSystemMenu){
			TransitionPushStateByFullScreenAndSideMenuMode(FieldState.WarpMenuMode);

			int goalMapId;
			if(_field.fieldContext.navigateManager.isNavigate == true)
			{
				goalMapId = _field.fieldContext.navigateManager.GetGoalMapID();
			}
			else
			{
				goalMapId = -1;
			}

			_field.sceneList.worldMapMenu = new WorldMapMenuMain();
			_field.sceneList.worldMapMenu.Start(bootSystemMenu, WorldMapType.Warp, _field, _field.fieldContext, _field.fieldContext.mapManager, goalMapId, _field.masterDatas, _field.saveData, _field.userData, _field.uiCreator);

		}

		/// <summary>
		/// Opens the world map in Warp mode; goalMapId follows the same rule as
		/// TransitionWorldMapMenuMode, so -1 means no navigation goal.
		/// </summary>
		public void TransitionWarpMenuMode(bool bootSystemMenu)
		{
			TransitionPushStateByFullScreenAndSideMenuMode(FieldState.WarpMenuMode);

			int goalMapId;
			if(_field.fieldContext.navigateManager.isNavigate == true)
			{
				goalMapId = _field.fieldContext.navigateManager.GetGoalMapID();
			}
			else
			{
				goalMapId = -1;
			}

			_field.sceneList.worldMapMenu = new WorldMapMenuMain();
			_field.sceneList.worldMapMenu.Start(bootSystemMenu, WorldMapType.Warp, _field, _field.fieldContext, _field.fieldContext.mapManager, goalMapId, _field.masterDatas, _field.saveData, _field.userData, _field.uiCreator);
		}

		/// <summary>
		/// A null WarpData means no destination was picked. Otherwise the map change runs after the
		/// pop has restored the field view.
		/// </summary>
		public void StateWarpMenuMode()
		{
			_field.sceneList.worldMapMenu.Update();

			if(_field.sceneList.worldMapMenu.IsFinished() == true)
			{
				bool bootSystemMenu = _field.sceneList.worldMapMenu.IsBootSystemMenu();
				WarpData result;
				_field.sceneList.worldMapMenu.GetResult(out result);
				_field.sceneList.worldMapMenu = null;

				if(bootSystemMenu == true)
				{
					TransitionPopStateByFullScreenAndSideMenuMode();
				}
				else
				{
					TransitionPopStateByFullScreenMenuMode();
				}

				if (result != null)
				{
					_field.MapChangeForWarp(result);
				}
			}

			UpdateFullScreenMenu();
		}

		/// <summary>
		/// Market overlay with the side menu; the npc id and country message id are forwarded to
		/// the market scene.
		/// </summary>
		public void TransitionMarketMode(int npcId, int countryMessageId)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.MarketMode);
			_field.sceneList.marketMenu = new MarketMenuMain();
			_field.sceneList.marketMenu.Start(npcId, countryMessageId, _field.fieldContext, _field.fieldContext.characterManager, _field, _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData, _field.uiCreator);
		}

		/// <summary>
		/// Simple update and finish: the slot is cleared and the overlay popped with the non-side
		/// variant.
		/// </summary>
		public void StateMarketMode()
		{
			_field.sceneList.marketMenu.Update();
			
			if(_field.sceneList.marketMenu.IsFinished() == true)
			{
				_field.sceneList.marketMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}
		/// <summary>
		/// The warehouse begins with Show rather than Start and receives only the field context,
		/// master, save and user data, and the UI creator.
		/// </summary>
		public void TransitionWarehouseMode(bool bootSystemMenu, int npcId, int countryMessageId)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.Warehouse);
			_field.sceneList.warehouseMenu = new WarehouseMenu();
			_field.sceneList.warehouseMenu.Show(_field.fieldContext, _field.masterDatas, _field.saveData, _field.userData, _field.uiCreator);
		}
		
		/// <summary>
		/// After the pop, a nextWebShop flag left on the warehouse manager opens the shop; the flag
		/// is cleared first, so it fires once per request.
		/// </summary>
		public void StateWarehouseMode()
		{
			_field.sceneList.warehouseMenu.Update();
			
			if(_field.sceneList.warehouseMenu.IsFinished() == true)
			{
				_field.sceneList.warehouseMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();
				if (_field.fieldContext.warehouseManager.nextWebShop)
				{
					_field.fieldContext.warehouseManager.nextWebShop = false;
					TransitionWebShopMode(false, WebShopBootType.Shop, 0);
				}
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Blacksmith overlay with the side menu; firstPage decides which page the scene opens on,
		/// and bootSystemMenu is kept by the scene for the pop choice.
		/// </summary>
		public void TransitionBlacksmithMode(bool bootSystemMenu, int blacksmithId, int blacksmithTitleId, BlackSmithBootType firstPage)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.BlacksmithMode);
			_field.sceneList.blackSmith = new BlackSmithMenuMain();
			_field.sceneList.blackSmith.Start(bootSystemMenu, _field.fieldContext, _field.fieldContext.characterManager, _field.updateAvatar, _field.fieldResource, _field.uiCreator, firstPage, _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData);
		}

		/// <summary>
		/// Story progress is sent every frame; on finish, the boot flag picks the side-menu or
		/// plain simple pop.
		/// </summary>
		public void StateBlacksmithMode()
		{
			_field.sceneList.blackSmith.Update();
			_field.SendStoryProgressUpdate();

			if(_field.sceneList.blackSmith.IsFinished() == true)
			{
				bool bootSystemMenu = _field.sceneList.blackSmith.IsBootSystemMenu();
				_field.sceneList.blackSmith = null;

				if(bootSystemMenu == true)
				{
					TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
				}
				else
				{
					TransitionPopStateBySimpleScreenMenuMode();
				}
			}
			
			UpdateSimpleScreenMenu();

		}

		/// <summary>
		/// The job change menus differ only in the trailing true passed to Start by the anywhere
		/// variant; both push JobChangeMenuMode, so StateJobChangeMenuMode handles both.
		/// </summary>
		public void TransitionJobChangeMenuMode()
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.JobChangeMenuMode);
			_field.sceneList.jobChangeMenu = new JobChangeMenuMain();
			_field.sceneList.jobChangeMenu.Start(_field.questManager, _field.fieldContext, _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData, _field.authenticate, _field.uiCreator);
		}

		public void TransitionJobChangeAnywhereMenuMode()
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.JobChangeMenuMode);
			_field.sceneList.jobChangeMenu = new JobChangeMenuMain();
			_field.sceneList.jobChangeMenu.Start(_field.questManager, _field.fieldContext, _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData, _field.authenticate, _field.uiCreator, true);
		}

		/// <summary>
		/// Sends story progress each frame and pops with the non-side variant on finish.
		/// </summary>
		public void StateJobChangeMenuMode()
		{
			_field.sceneList.jobChangeMenu.Update();
			_field.SendStoryProgressUpdate();

			if(_field.sceneList.jobChangeMenu.IsFinished() == true)
			{
				_field.sceneList.jobChangeMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}

			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Notice board overlay for the given board id.
		/// </summary>
		public void TransitionNoticeBoardMode(int noticeBoardId)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.NoticeBoard);
			_field.sceneList.noticeBoard = new NoticeBoardMain();
			_field.sceneList.noticeBoard.Start( noticeBoardId, _field.fieldContext, _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData, _field.uiCreator );
		}

		/// <summary>
		/// Unlike most handlers, the scene is read after the pop to check nextWebShop and only then
		/// dropped, so the slot stays filled until after any web shop transition. The flag is
		/// cleared before the shop opens.
		/// </summary>
		public void StateNoticeBoard()
		{
			_field.sceneList.noticeBoard.Update();
			
			if(_field.sceneList.noticeBoard.IsFinished() == true)
			{
				TransitionPopStateBySimpleScreenMenuMode();
				if (_field.sceneList.noticeBoard.nextWebShop)
				{
					_field.sceneList.noticeBoard.nextWebShop = false;
					TransitionWebShopMode(false, WebShopBootType.Shop, 0);
				}

				_field.sceneList.noticeBoard = null;
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// NPC shop overlay; bootSystemMenu and shopId go to the scene, and the boot flag is read
		/// back on finish.
		/// </summary>
		public void TransitionNpcShopMode(bool bootSystemMenu, int shopId)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.NpcShopMode);
			_field.sceneList.npcShopMenu = new NpcShopMain();
			_field.sceneList.npcShopMenu.Start(bootSystemMenu, shopId, _field.fieldContext, _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData, _field.uiCreator);
		}
		
		/// <summary>
		/// The boot flag read from the finished shop chooses between the side-menu and plain simple
		/// pops.
		/// </summary>
		public void StateNpcShopMenuMode()
		{
			_field.sceneList.npcShopMenu.Update();
			
			if(_field.sceneList.npcShopMenu.IsFinished() == true)
			{
				bool bootSystemMenu = _field.sceneList.npcShopMenu.IsBootSystemMenu();
				_field.sceneList.npcShopMenu = null;
				
				if(bootSystemMenu == true)
				{
					TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
				}
				else
				{
					TransitionPopStateBySimpleScreenMenuMode();
				}
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Help overlay for the given help type; the handler always pops with the side-menu
		/// variant.
		/// </summary>
		public void TransitionHelpMenuMode(HelpType type)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.HelpMenuMode);
			_field.sceneList.helpMenu = new HelpMenuMain();
			_field.sceneList.helpMenu.Start(type, _field.fieldContext, _field.authenticate, _field.gameConfigData);
		}

		public void StateHelpMenuMode()
		{
			_field.sceneList.helpMenu.Update();

			if(_field.sceneList.helpMenu.IsFinished() == true)
			{
				_field.sceneList.helpMenu = null;

				TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
			}

			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// System menu overlay; it gets the field itself along with authentication and user data.
		/// </summary>
		public void TransitionSystemMenuMode()
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.SystemMenuMode);
			_field.sceneList.systemMenu = new SystemMenuMain();
			_field.sceneList.systemMenu.Start(_field, _field.fieldContext, _field.authenticate, _field.saveData, _field.userData, _field.gameConfigData, _field.uiCreator);
		}

		/// <summary>
		/// The change-mode result maps one to one onto SendSoloMode (Multi, Solo, Bond), and any
		/// other value sends nothing. The send happens after the pop.
		/// </summary>
		public void StateSystemMenuMode()
		{
			_field.sceneList.systemMenu.Update();

			if(_field.sceneList.systemMenu.IsFinished() == true)
			{
				SystemMenuMain.ChangeModeResult result = _field.sceneList.systemMenu.GetChangeModeResult();
				_field.sceneList.systemMenu = null;
				
				TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
				
				switch(result)
				{
				case SystemMenuMain.ChangeModeResult.Multi:
					_field.SendSoloMode(SoloMode.Multi);
					break;
				case SystemMenuMain.ChangeModeResult.Solo:
					_field.SendSoloMode(SoloMode.Solo);
					break;
				case SystemMenuMain.ChangeModeResult.Bond:
					_field.SendSoloMode(SoloMode.Bond);
					break;
				}
			}

			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Overload that opens the community menu with ItemType.None as its initial menu.
		/// </summary>
		public void TransitionCommunityMenuMode()
		{
			TransitionCommunityMenuMode( UICommunityMenu.ItemType.None );
		}

		/// <summary>
		/// SetTransitionMenu and SetFollowTargetList are called between construction and Start, so
		/// the scene has both when it starts.
		/// </summary>
		public void TransitionCommunityMenuMode(UICommunityMenu.ItemType menuMode)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.CommunityMenuMode);
			_field.sceneList.communityMenu = new CommunityMenuMain();
			_field.sceneList.communityMenu.SetTransitionMenu(menuMode);
			_field.sceneList.communityMenu.SetFollowTargetList(_field.followTargetList);
			_field.sceneList.communityMenu.Start(_field, _field.fieldContext, _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData, _field.uiCreator);
		}

		public void StateCommunityMenuMode()
		{
			_field.sceneList.communityMenu.Update();

			if(_field.sceneList.communityMenu.IsFinished() == true)
			{
				_field.sceneList.communityMenu = null;
				TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
			}

			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Follower confirmation overlay without the side menu, started for the given follower
		/// info.
		/// </summary>
		public void TransitionCommunityComfirmFollower( CommunityFollowerInfo info )
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.CommunityConfirmMode);
			_field.sceneList.communityComfirm = new CommunityConfirm();
			_field.sceneList.communityComfirm.StartForFollower( _field.fieldContext.messageResource, info );
		}
		
		public void StateCommunityComfirmMode()
		{
			_field.sceneList.communityComfirm.Update();
			
			if(_field.sceneList.communityComfirm.IsFinished() == true)
			{
				_field.sceneList.communityComfirm = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// isHousingMode is worked out from the current map id before the config scene starts and
		/// is passed in, so the config menu knows whether a housing map is active.
		/// </summary>
		public void TransitionConfigMenuMode()
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.ConfigMenuMode);
			//　ハウジングマップの状態を知る
			bool isHousingMode = _field.fieldContext.housingManager.IsActiveHousingMap( _field.fieldContext.mapManager.mapId );
			_field.sceneList.configMenu = new ConfigMenuMain();
			_field.sceneList.configMenu.Start(_field.fieldContext.uiField, _field.uiCommon.uiLogWindowController, _field.fieldContext.characterLoader, _field.fieldContext.characterManager, _field.fieldContext.mapManager, _field.fieldContext.messageResource, _field.fieldResource, isHousingMode, _field.saveData, _field.gameConfigData , _field.uiCreator );
		}

		public void StateConfigMenuMode()
		{
			_field.sceneList.configMenu.Update();

			if(_field.sceneList.configMenu.IsFinished() == true)
			{
				_field.sceneList.configMenu = null;
				TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
			}

			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Partner present overlay; _field.tutorialContext is passed as it stands and is non-null
		/// while a present or other context-building tutorial is running.
		/// </summary>
		public void TransitionPartnerPresentMenuMode()
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.PartnerPresent);
			_field.sceneList.partnerPresentMenu = new PartnerPresentMenuMain();
			_field.sceneList.partnerPresentMenu.Start(_field.fieldContext, _field, _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData, _field.tutorialContext, _field.uiCreator);
		}
		
		/// <summary>
		/// Story progress is sent each frame; the side-menu pop runs on finish.
		/// </summary>
		public void StatePartnerPresentMenuMode()
		{
			_field.sceneList.partnerPresentMenu.Update();
			_field.SendStoryProgressUpdate();
			
			if(_field.sceneList.partnerPresentMenu.IsFinished() == true)
			{
				_field.sceneList.partnerPresentMenu = null;
				TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Friend list overlay; bootSystemMenu decides the pop variant later.
		/// </summary>
		public void TransitionFriendListMode(bool bootSystemMenu)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.FriendListMode);
			_field.sceneList.friendListMenu = new FriendListMain();
			_field.sceneList.friendListMenu.Start(bootSystemMenu, _field.fieldContext, _field, _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData, _field.uiCreator);
		}

		/// <summary>
		/// Opens the friend list, then points it at one friend's talk view. This depends on
		/// TransitionFriendListMode having just put the new scene in the slot.
		/// </summary>
		public void TransitionFriendListTalkMode( bool bootSystemMenu,int friendId )
		{
			TransitionFriendListMode(bootSystemMenu);
			_field.sceneList.friendListMenu.SetTransitionFriendTalk (friendId);
		}

		public void StateFriendListMode()
		{
			_field.sceneList.friendListMenu.Update();

			if(_field.sceneList.friendListMenu.IsFinished() == true)
			{
				bool bootSystemMenu = _field.sceneList.friendListMenu.IsBootSystemMenu();
				_field.sceneList.friendListMenu = null;
				
				if(bootSystemMenu == true)
				{
					TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
				}
				else
				{
					TransitionPopStateBySimpleScreenMenuMode();
				}
			}

			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Present box overlay; StateRaidRewardMenuMode also opens it after a raid reward.
		/// </summary>
		public void TransitionPresentBoxMenuMode(bool bootSystemMenu)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.PresentBoxMenuMode);
			_field.sceneList.presentBoxMenu = new PresentBoxMenuMain();
			_field.sceneList.presentBoxMenu.Start(bootSystemMenu, _field.fieldContext, _field.uiCreator, _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData );
		}
		
		public void StatePresentBoxMenuMode()
		{
			_field.sceneList.presentBoxMenu.Update();
			
			if(_field.sceneList.presentBoxMenu.IsFinished() == true)
			{
				bool bootSystemMenu = _field.sceneList.presentBoxMenu.IsBootSystemMenu();
				_field.sceneList.presentBoxMenu = null;
				
				if(bootSystemMenu == true)
				{
					TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
				}
				else
				{
					TransitionPopStateBySimpleScreenMenuMode();
				}
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// VR select overlay with the side menu.
		/// </summary>
		public void TransitionVRSelectMode(bool bootSystemMenu)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode (FieldState.VRSelect);
			_field.sceneList.vrSelectMenu = new VRSelectMenuMain ();
			_field.sceneList.vrSelectMenu.Start (bootSystemMenu, _field.fieldContext, _field.saveData, _field.uiCreator );

		}
		/// <summary>
		/// The chosen VRType is saved to saveData.vrButtonType whatever it is, and only VRType2D
		/// also switches the camera manager and the field out of VR. The pop runs before these
		/// steps.
		/// </summary>
		public void StateVRSelectMode()
		{
			_field.sceneList.vrSelectMenu.Update ();

			if (_field.sceneList.vrSelectMenu.IsFinished () == true) 
			{
				bool bootSystemMenu = _field.sceneList.vrSelectMenu.IsBootSystemMenu ();
				VRType result = _field.sceneList.vrSelectMenu.result;
				_field.sceneList.vrSelectMenu = null;

				if (bootSystemMenu == true) {
					TransitionPopStateBySimpleScreenMenuAndSideMenuMode ();
				}else{
					TransitionPopStateBySimpleScreenMenuMode ();
				}

				_field.saveData.vrButtonType = result;
				if (result == VRType.VRType2D) {
					CameraManager.ChangeVRMode(false, false);
					_field.ChangeVRMode(FieldStereoCameraType.None);
				}
			} 
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Dictionary selection in the full-screen view with the side menu; its handler uses
		/// UpdateFullScreenMenu.
		/// </summary>
		public void TransitionDictionarySelectMode(bool bootSystemMenu)
		{
			TransitionPushStateByFullScreenAndSideMenuMode (FieldState.DictionarySelect);
			_field.sceneList.dictionarySelectMain = new DictionarySelectMain ();
			_field.sceneList.dictionarySelectMain.Start (_field.fieldContext, _field.fieldContext.characterManager, _field.fieldContext.characterLoader, _field.masterDatas, _field.saveData, _field.uiCreator);
		}

		public void StateDictionarySelectMode()
		{
			_field.sceneList.dictionarySelectMain.Update ();
			if (_field.sceneList.dictionarySelectMain.IsFinished () == true) 
			{
				_field.sceneList.dictionarySelectMain = null;
				TransitionPopStateByFullScreenAndSideMenuMode ();
			}
			UpdateFullScreenMenu ();
		}
			
		
		/// <summary>
		/// Item menu overlay with the side menu.
		/// </summary>
		public void TransitionItemMenuMode()
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.ItemMenuMode);
			_field.sceneList.itemMenu = new ItemMenuMain();
			_field.sceneList.itemMenu.Start(_field.fieldContext, _field, _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData, _field.uiCreator);
		}
		
		/// <summary>
		/// The result is written straight into _field.itemMenuResult so that it outlives the menu;
		/// StateCharacterCreateMode later reads its noUseItem to settle the item that was used.
		/// Each result is acted on after the side-menu pop.
		/// </summary>
		public void StateItemMenuMode()
		{
			_field.sceneList.itemMenu.Update();
			_field.SendStoryProgressUpdate();

			if(_field.sceneList.itemMenu.IsFinished() == true)
			{
				// 再利用のためクラス変数に格納するよう方針変更
				_field.sceneList.itemMenu.GetResult(out _field.itemMenuResult);
				_field.sceneList.itemMenu = null;
				
				TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
				
				switch(_field.itemMenuResult.menuResult)
				{
				// Status returns early after UpdateFullScreenMenu, because the status menu has
				// just pushed a full-screen state; the other cases fall through to
				// UpdateSimpleScreenMenu.
				case ItemMenuMain.MenuResult.Status:
					TransitionStatusMenuMode(true);
					UpdateFullScreenMenu();
					return;
				// Teleport looks up the current map's warp position id in master map data, then
				// takes the target map, position and rotation from the master map position data.
				case ItemMenuMain.MenuResult.Teleport:
					MapData mapData = _field.masterDatas.masterMapData.GetById(_field.fieldContext.mapManager.mapId);
					MapPosData backMapPosData = _field.masterDatas.masterMapPosData.GetById(mapData.warpMapPosId);
					_field.MapChangeForEvent(backMapPosData.warpMapId, backMapPosData.warpPosition, backMapPosData.warpRotationY);
					break;
				case ItemMenuMain.MenuResult.BeautySalonForPlayer:
					TransitionCharacterCreateMode(CharacterCreateType.BeautySalonForPlayer, false);
					break;
				case ItemMenuMain.MenuResult.BeautySalonForPartner:
					TransitionCharacterCreateMode(CharacterCreateType.BeautySalonForPartner, false);
					break;
				case ItemMenuMain.MenuResult.PlayerRename:
					TransitionCharacterCreateMode(CharacterCreateType.PlayerRename, false);
					break;
				case ItemMenuMain.MenuResult.PartnerRename:
					TransitionCharacterCreateMode(CharacterCreateType.PartnerRename, false);
					break;
				// The odd-eye results reuse the beauty salon creation types with oddEyeMode set to
				// true.
				case ItemMenuMain.MenuResult.OddEyeBeautySalonForPlayer:
					TransitionCharacterCreateMode(CharacterCreateType.BeautySalonForPlayer, true);
					break;
				case ItemMenuMain.MenuResult.OddEyeBeautySalonForPartner:
					TransitionCharacterCreateMode(CharacterCreateType.BeautySalonForPartner, true);
					break;
				case ItemMenuMain.MenuResult.WebShop:
					TransitionWebShopMode(false, WebShopBootType.Shop, 0);
					break;
				}
			}
			
			UpdateSimpleScreenMenu();
		}
		
		/// <summary>
		/// Quest menu overlay with the side menu. At most one tutorial context is passed: the quest
		/// menu tutorial's if that scene exists, otherwise the auto-run tutorial's, otherwise
		/// neither.
		/// </summary>
		public void TransitionQuestMenuMode(bool bootSystemMenu)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.QuestMenuMode);
			
			QuestMenuTutorialContext questMenuTutorialContext = null;
			QuestAutoRunTutorialContext questAutoRunTutorialContext = null;
			if(_field.sceneList.questMenuTutorial != null)
			{
				questMenuTutorialContext = _field.sceneList.questMenuTutorial.GetContext();
			}
			else if(_field.questAutoRunTutorial != null)
			{
				questAutoRunTutorialContext = _field.questAutoRunTutorial.GetContext();
			}

			// True only when the current map id appears in the quest event master data and the
			// event manager reports an active quest event; the && skips the second check when the
			// first is false.
			bool isTransitionQuestEvent = _field.masterDatas.masterQuestEventData.ExistQuestEventId(_field.fieldContext.mapManager.mapData.id) && _field.fieldContext.questEventManager.EventData.isQuestEvent;

			// Popups are cleared on entry, and StateQuestMenuMode clears them again after the pop.
			_field.uiCommon.uiPopupMessageManager.deleteAll();
			_field.sceneList.questMenu = new QuestMenuMain();
			_field.sceneList.questMenu.Start(bootSystemMenu, _field.questManager, _field.fieldContext.characterManager, _field.fieldContext.mapManager, _field.fieldContext.achievementInfoList, _field.fieldContext, _field,
			_field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData, _field.uiCreator, questMenuTutorialContext, questAutoRunTutorialContext, isTransitionQuestEvent);
		}

		/// <summary>
		/// The achievement, mission and group finder entries all open the same quest menu and then
		/// select a tab on the scene just stored in the slot.
		/// </summary>
		public void TransitionAchieveMenuMode(bool bootSystemMenu)
		{
			TransitionQuestMenuMode(bootSystemMenu);
			
			_field.sceneList.questMenu.StartAchieve();
		}

		public void TransitionMissionMenuMode(bool bootSystemMenu)
		{
			TransitionQuestMenuMode(bootSystemMenu);
			
			_field.sceneList.questMenu.StartMission();
		}

		public void TransitionGroupFinderMenuMode (bool bootSystemMenu)
		{
			TransitionQuestMenuMode (bootSystemMenu);

			_field.sceneList.questMenu.StartGroupFinder ();
		}
		
		/// <summary>
		/// Reads five results before dropping the scene: boot flag, auto-run flag, warp, quest
		/// event result and group finder result. After the pop, the order is auto-run reset, popup
		/// clear, warp, group finder matching, auto button refresh, quest event. The partner talk
		/// interval and partner action use one delta every frame.
		/// </summary>
		public void StateQuestMenuMode()
		{
			_field.sceneList.questMenu.Update();
			_field.SendStoryProgressUpdate();
			
			if(_field.sceneList.questMenu.IsFinished() == true)
			{
				bool bootSystemMenu = _field.sceneList.questMenu.IsBootSystemMenu();
				bool pushedAutoRun = _field.sceneList.questMenu.pushedAutoRun;

				WarpData warpData;
				_field.sceneList.questMenu.GetResult(out warpData);
				
				QuestMenuMain.QuestEventResultType resultEventType;
				_field.sceneList.questMenu.GetResultQuestEvent(out resultEventType);

				GroupFinderMenuResult groupFinderResult;
				_field.sceneList.questMenu.GetResultGroupFinder(out groupFinderResult);

				_field.sceneList.questMenu = null;
				
				if(bootSystemMenu == true)
				{
					TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
				}
				else
				{
					TransitionPopStateBySimpleScreenMenuMode();
				}
				
				//自動走行閉じる時に勝手に移動するのを止める
				if(pushedAutoRun == true)
				{
					_field.leaderInput.OnPushedAutoRunButton();
				}


				_field.uiCommon.uiPopupMessageManager.deleteAll();
				if(warpData != null)
				{
					_field.MapChangeForWarp(warpData);
				}

				// When matching starts and the group is already fixed, the attend confirmation
				// opens at once and the frame returns. That skips the auto button refresh, the
				// quest event switch and the partner updates.
				if (groupFinderResult == GroupFinderMenuResult.MatchingStart) {
					_field.matchingInfo.MatchingStart (MatchingType.BossMatching);

					if (_field.groupFinderInfoList.IsFixGroupState ()) {
						TransitionGroupAttendConfirmMode (_field.groupFinderInfoList);
						return;
					}
				}

				_field.CheckAutoButtonView();

				switch(resultEventType)
				{
				case QuestMenuMain.QuestEventResultType.None:
					break;
				// Departure records the pre-departure data from the current map, leader and server
				// time, sends story progress, then pushes DepertureQuestEvent, whose handler
				// changes the map.
				case QuestMenuMain.QuestEventResultType.Deperture:
					_field.fieldContext.questEventManager.SetQuestEventDatasBeforeDeperture(_field.fieldContext.mapManager, _field.GetLeaderCharacter(),
					                                                                       _field.fieldContext.serverDateTime, _field.masterDatas, _field.saveData);
					//出発位置登録前相談必要
					_field.SendStoryProgressUpdate();
					_field.PushState(FieldState.DepertureQuestEvent);
					break;
				case QuestMenuMain.QuestEventResultType.Exit:
					_field.ExitQuestEvent();
					break;
				}
			}
			
			float deltaTime = Time.deltaTime;
			_field.UpdatePartnerTalkInterval(deltaTime);
			_field.partnerAction.Update(deltaTime);
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Bond menu overlay; isJumpBondMessage is forwarded for the scene to act on.
		/// </summary>
		public void TransitionBondMenuMode(bool bootSystemMenu,bool isJumpBondMessage)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.BondMenuMode);
			_field.sceneList.bondMenu = new BondMenuMain();
			_field.sceneList.bondMenu.Start(bootSystemMenu,isJumpBondMessage,_field.fieldContext, _field, _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData, _field.uiCreator);
		}
		
		/// <summary>
		/// Duel matching without an active bond forces channelType to Multi, then reloads the
		/// current map at the leader's position and facing. A friend id above 0 then opens the
		/// friend list on that friend's talk view; 0 or less does nothing.
		/// </summary>
		public void StateBondMenuMode()
		{
			_field.sceneList.bondMenu.Update();
			
			if(_field.sceneList.bondMenu.IsFinished() == true)
			{
				bool bootSystemMenu = _field.sceneList.bondMenu.IsBootSystemMenu();
				bool isDuelMatching;
				int transitionFriendID = _field.sceneList.bondMenu.GetTransitionFriendId();

				_field.sceneList.bondMenu.GetResult(out isDuelMatching);

				_field.sceneList.bondMenu = null;

				if(bootSystemMenu == true)
				{
					TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
				}
				else
				{
					TransitionPopStateBySimpleScreenMenuMode();
				}
				
				if(isDuelMatching == true)
				{
					if(_field.userData.activeBondData.IsActiveBond() == false)
					{
						_field.userData.channelType = SoloMode.Multi;
					}
					Character leaderCharacter = _field.GetLeaderCharacter();
					_field.MapChangeForEvent(_field.saveData.fieldData.mapId, leaderCharacter.Position, leaderCharacter.GetRotationY());
				}

				if ( transitionFriendID > 0 ) 
				{
					TransitionFriendListTalkMode ( bootSystemMenu, transitionFriendID);
				}

			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// webshop 遷移してから参照で.
		/// </summary>
		public void 	TransitionWebShopMode( bool bootSystemMenu,WebShopBootType type, int viewProductId )
		{
			// Besides the overlay push, every user character is deactivated and all characters are
			// hidden; StateWebShopMode reverses both. The count is read once, before the loop.
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.WebShopMode);

			for(int i = 0, cnt = _field.fieldContext.characterManager.GetCharacterCount(); i < cnt; i++)
			{
				Character chara = _field.fieldContext.characterManager.GetCharacterByIndex(i);
				if( chara.IsUser == true ) {
					chara.SetActive(false);
				}
			}
			_field.SetCharactersVisible(false);
			_field.sceneList.webShop = new WebShopMenu();
			_field.sceneList.webShop.Start(type, viewProductId, _field.fade, _field.fieldContext.characterManager, _field.authenticate, _field.purchaser, _field.trackingTool, _field.pushTool, _field.fieldContext, _field, _field.tutorialContext, _field.uiCreator, _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData );
		}

		/// <summary>
		/// After the characters are restored and the overlay popped, the wallet UI is refreshed,
		/// the free gacha counts in the icon menu and shop icon are set to 0, and
		/// StartGetFreeGachaNum is called.
		/// </summary>
		public void StateWebShopMode()
		{
			_field.sceneList.webShop.Update();
			
			if(_field.sceneList.webShop.IsFinished() == true)
			{
				_field.sceneList.webShop = null;

				for(int i = 0, cnt = _field.fieldContext.characterManager.GetCharacterCount(); i < cnt; i++)
				{
					Character chara = _field.fieldContext.characterManager.GetCharacterByIndex(i);
					if( chara.IsUser == true ) {
						chara.SetActive(true);
					}
				}
				_field.SetCharactersVisible(true);

				TransitionPopStateBySimpleScreenMenuAndSideMenuMode();

				_field.UpdateWalletUI();
				_field.fieldContext.uiField.uiIconMenu.SetFreeGachaCount(0, _field.fieldContext.messageResource);
				_field.fieldContext.uiField.uiShopIcon.SetFreeGachaCount(0, _field.fieldContext.messageResource);
				_field.StartGetFreeGachaNum ();
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Album overlay with the side menu; the camera type passed is always None, and popups are
		/// cleared before the scene starts.
		/// </summary>
		public void TransitionAlbumMode()
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.AlbumMode);

			FieldStereoCameraType cameraType = FieldStereoCameraType.None;

			_field.uiCommon.uiPopupMessageManager.deleteAll();
			_field.sceneList.albumMenu = new AlbumMain();
			_field.sceneList.albumMenu.Start(_field, _field.fieldContext, cameraType, _field.fieldContext.characterManager, _field.uiCreator, _field.masterDatas, _field.saveData);
		}
		
		/// <summary>
		/// ShowFieldUI(true) restores the field UI before the pop, and the popups are cleared again
		/// on the way out.
		/// </summary>
		public void StateAlbumMode()
		{
 			_field.sceneList.albumMenu.Update();
			
			if(_field.sceneList.albumMenu.IsFinished() == true)
			{
				_field.sceneList.albumMenu = null;
				_field.ShowFieldUI(true);
				_field.uiCommon.uiPopupMessageManager.deleteAll();

				TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Bond creation overlay; bootSystemMenu is kept by the scene for the pop choice.
		/// </summary>
		public void TransitionBondCreateMenuMode(bool bootSystemMenu)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.BondCreateMenuMode);
			_field.sceneList.bondCreateMenu = new BondCreateMenu();
			_field.sceneList.bondCreateMenu.Start(bootSystemMenu, _field.fieldContext, _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData, _field.uiCreator);
		}
		
		/// <summary>
		/// When a bond was created, the current map is reloaded at the leader's position and facing
		/// after the pop.
		/// </summary>
		public void StateBondCreateMenuMode()
		{
			_field.sceneList.bondCreateMenu.Update();
			_field.SendStoryProgressUpdate();
			
			if(_field.sceneList.bondCreateMenu.IsFinished() == true)
			{
				bool bootSystemMenu = _field.sceneList.bondCreateMenu.IsBootSystemMenu();
				bool bondCreatedFlag = _field.sceneList.bondCreateMenu.bondCreatedFlag;
				_field.sceneList.bondCreateMenu = null;

				if(bootSystemMenu == true)
				{
					TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
				}
				else
				{
					TransitionPopStateBySimpleScreenMenuMode();
				}

				if(bondCreatedFlag == true)
				{
					Character leaderCharacter = _field.GetLeaderCharacter();
					_field.MapChangeForEvent(_field.saveData.fieldData.mapId, leaderCharacter.Position, leaderCharacter.GetRotationY());
				}
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Trade overlay with another player; claiment and the other player's id and name are set
		/// after Start.
		/// </summary>
		public void	TransitionTradeOPCMenuMode( bool claiment,int opcId, string opcName )
		{
			TransitionPushStateBySimpleScreenMenuMode (FieldState.TradeWithOtherPlayer);
			_field.sceneList.tradeOPCMenuMain = new TradeOPCMenuMain ();
			_field.sceneList.tradeOPCMenuMain.Start(_field.netField.netDealing, _field.fieldContext, _field.masterDatas, _field.gameConfigData, _field.saveData, _field.userData, _field.gameConfigData, _field.uiCreator );
			_field.sceneList.tradeOPCMenuMain.SetClaiment (claiment);
			_field.sceneList.tradeOPCMenuMain.SetOPC( opcId, opcName);
		}

		/// <summary>
		/// Three steps in order: the dealing network update, the received-data updater, then the
		/// trade menu. On finish, the slot is cleared before the pop, and the explicit return adds
		/// nothing.
		/// </summary>
		public void	StateTradeWithOtherPlayer()
		{
			// ここで、API送受とデータ取得をする。
			NetworkControllerForDealing netDealing = _field.netField.netDealing;
			netDealing.update ();

			// receive dataの処理
			_field.netDealingUpdater.Update ();
			// 表示クラスの更新
			_field.sceneList.tradeOPCMenuMain.Update ();

			if (_field.sceneList.tradeOPCMenuMain.IsFinished () == true) {
				_field.sceneList.tradeOPCMenuMain = null;
				TransitionPopStateBySimpleScreenMenuMode ();
			}
			UpdateSimpleScreenMenu();
			return;
		}

		/// <summary>
		/// Raid reward overlay without the side menu for the given reward id, using the field's
		/// raid reward announce list.
		/// </summary>
		public void TransitionRaidRewardMenuMode( bool bootSystemMenu,long raidRewardId)
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.RaidRewardMenuMode);
			_field.sceneList.raidRewardMenu = new RaidRewardMenuMain();
			_field.sceneList.raidRewardMenu.Start(bootSystemMenu, raidRewardId, _field.fieldContext.raidRewardAnnounceList, _field.fieldContext , _field.masterDatas, _field.uiCreator);
		}
		
		/// <summary>
		/// A PresentBox result opens the present box with the same boot flag, after this overlay
		/// has been popped.
		/// </summary>
		public void StateRaidRewardMenuMode()
		{
			_field.sceneList.raidRewardMenu.Update();
			
			if(_field.sceneList.raidRewardMenu.IsFinished() == true)
			{
				bool bootSystemMenu = _field.sceneList.raidRewardMenu.IsBootSystemMenu();
				RaidRewardMenuMain.MenuResult menuResult;
				_field.sceneList.raidRewardMenu.GetResult(out menuResult);
				_field.sceneList.raidRewardMenu = null;

				if(bootSystemMenu == true)
				{
					TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
				}
				else
				{
					TransitionPopStateBySimpleScreenMenuMode();
				}


				if(menuResult == RaidRewardMenuMain.MenuResult.PresentBox)
				{
					TransitionPresentBoxMenuMode(bootSystemMenu);
				}
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Logout overlay; it gets the field and field context.
		/// </summary>
		public void TransitionLogoutMenuMode(bool bootSystemMenu)
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.LogoutMenuMode);
			_field.sceneList.logoutMenu = new LogoutMenuMain();
			_field.sceneList.logoutMenu.Start(bootSystemMenu, _field, _field.fieldContext);
		}
		public void StateLogoutMenuMode()
		{
			_field.sceneList.logoutMenu.Update();
			
			if(_field.sceneList.logoutMenu.IsFinished() == true)
			{
				bool bootSystemMenu = _field.sceneList.logoutMenu.IsBootSystemMenu();
				_field.sceneList.logoutMenu = null;

				if(bootSystemMenu == true)
				{
					TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
				}
				else
				{
					TransitionPopStateBySimpleScreenMenuMode();
				}
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Play mode overlay; only the field context and user data go to the scene.
		/// </summary>
		public void TransitionChangePlayModeMenuMode(bool bootSystemMenu)
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.ChangePlayModeMenuMode);
			_field.sceneList.changePlayModeMenu = new ChangePlayModeMenuMain();
			_field.sceneList.changePlayModeMenu.Start(bootSystemMenu, _field.fieldContext, _field.userData);
		}
		
		/// <summary>
		/// The result maps one to one onto SendSoloMode after the pop, as in StateSystemMenuMode;
		/// other values send nothing.
		/// </summary>
		public void StateChangePlayModeMenuMode()
		{
			_field.sceneList.changePlayModeMenu.Update();
			
			if(_field.sceneList.changePlayModeMenu.IsFinished() == true)
			{
				bool bootSystemMenu = _field.sceneList.changePlayModeMenu.IsBootSystemMenu();
				ChangePlayModeMenuMain.MenuResult result;
				_field.sceneList.changePlayModeMenu.GetResult(out result);
				_field.sceneList.changePlayModeMenu = null;
				
				if(bootSystemMenu == true)
				{
					TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
				}
				else
				{
					TransitionPopStateBySimpleScreenMenuMode();
				}

				switch(result)
				{
				case ChangePlayModeMenuMain.MenuResult.Multi:
					_field.SendSoloMode(SoloMode.Multi);
					break;
				case ChangePlayModeMenuMain.MenuResult.Solo:
					_field.SendSoloMode(SoloMode.Solo);
					break;
				case ChangePlayModeMenuMain.MenuResult.Bond:
					_field.SendSoloMode(SoloMode.Bond);
					break;
				}
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Live streaming overlay without the side menu.
		/// </summary>
		public void TransitionLiveStreamingMenuMode(bool bootSystemMenu)
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.LiveStreamingMenuMode);
			_field.sceneList.liveStreamingMenu = new LiveStreamingMenuMain();
			_field.sceneList.liveStreamingMenu.Start(bootSystemMenu, _field.fieldContext, _field.gameConfigData, _field.uiCreator);
		}
		
		/// <summary>
		/// Boot flag picks the pop variant; no other result is read.
		/// </summary>
		public void StateLiveStreamingMenuMode()
		{
			_field.sceneList.liveStreamingMenu.Update();
			
			if(_field.sceneList.liveStreamingMenu.IsFinished() == true)
			{
				bool bootSystemMenu = _field.sceneList.liveStreamingMenu.IsBootSystemMenu();
				_field.sceneList.liveStreamingMenu = null;
				
				if(bootSystemMenu == true)
				{
					TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
				}
				else
				{
					TransitionPopStateBySimpleScreenMenuMode();
				}
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Surprise item present overlay built from the field's pending present list.
		/// </summary>
		public void TransitionSurpriseItemPresentMenuMode()
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.SurpriseItemPresentMenuMode);
			_field.sceneList.surpriseItemPresentMenu = new SurpriseItemPresentMenuMain();
			_field.sceneList.surpriseItemPresentMenu.Start(_field.surpriseItemPresentList, _field.fieldContext, _field.masterDatas);
		}
		
		public void StateSurpriseItemPresentMenuMode()
		{
			_field.sceneList.surpriseItemPresentMenu.Update();
			
			if(_field.sceneList.surpriseItemPresentMenu.IsFinished() == true)
			{
				_field.sceneList.surpriseItemPresentMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Bond auto recruitment overlay; the scene receives only the field context.
		/// </summary>
		public void TransitionBondAutoRecruitmentMenuMode()
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.BondAutoRecruitmentMenuMode);
			_field.sceneList.bondAutoRecruitmentMenu = new BondAutoRecruitmentMenuMain();
			_field.sceneList.bondAutoRecruitmentMenu.Start(_field.fieldContext);
		}
		
		public void StateBondAutoRecruitmentMenuMode()
		{
			_field.sceneList.bondAutoRecruitmentMenu.Update();
			
			if(_field.sceneList.bondAutoRecruitmentMenu.IsFinished() == true)
			{
				_field.sceneList.bondAutoRecruitmentMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Box gacha overlay for the given gacha id, with the side menu.
		/// </summary>
		public void TransitionBoxGachaMenuMode(bool bootSystemMenu, int boxGachaId)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.BoxGachaMenuMode);
			_field.sceneList.boxGachaMenu = new BoxGachaMenuMain();
			_field.sceneList.boxGachaMenu.Start(bootSystemMenu, boxGachaId, _field.fieldContext, _field.masterDatas, _field.saveData, _field.userData, _field.uiCreator);
		}
		
		/// <summary>
		/// Boot flag decides between the side-menu and plain simple pops.
		/// </summary>
		public void StateBoxGachaMenuMode()
		{
			_field.sceneList.boxGachaMenu.Update();

			if(_field.sceneList.boxGachaMenu.IsFinished() == true)
			{
				bool bootSystemMenu = _field.sceneList.boxGachaMenu.IsBootSystemMenu();
				_field.sceneList.boxGachaMenu = null;
				
				if(bootSystemMenu == true)
				{
					TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
				}
				else
				{
					TransitionPopStateBySimpleScreenMenuMode();
				}
			}
			
			UpdateSimpleScreenMenu();
		}
		
		/// <summary>
		/// Lottery shop overlay for the given lottery id, with the side menu.
		/// </summary>
		public void TransitionLotteryShopMenuMode(bool bootSystemMenu, int lotteryId)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.LotteryShopMenuMode);
			_field.sceneList.lotteryShopMenu = new LotteryShopMenuMain();
			_field.sceneList.lotteryShopMenu.Start(bootSystemMenu, lotteryId, _field.fieldContext, _field.masterDatas, _field.saveData, _field.userData, _field.uiCreator);
		}

		public void StateLotteryShopMenuMode()
		{
			_field.sceneList.lotteryShopMenu.Update();
			
			if(_field.sceneList.lotteryShopMenu.IsFinished() == true)
			{
				bool bootSystemMenu = _field.sceneList.lotteryShopMenu.IsBootSystemMenu();
				_field.sceneList.lotteryShopMenu = null;
				
				if(bootSystemMenu == true)
				{
					TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
				}
				else
				{
					TransitionPopStateBySimpleScreenMenuMode();
				}
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Party menu overlay with the side menu.
		/// </summary>
		public void TransitionPartyMenuMode(bool bootSystemMenu)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.PartyMenuMode);
			_field.sceneList.partyMenu = new PartyMenuMain();
			_field.sceneList.partyMenu.Start(bootSystemMenu, _field.fieldContext, _field.masterDatas, _field.saveData, _field.uiCreator);

		}
		public void StatePartyMenuMode()
		{
			_field.sceneList.partyMenu.Update();
			
			if(_field.sceneList.partyMenu.IsFinished() == true)
			{
				bool bootSystemMenu = _field.sceneList.partyMenu.IsBootSystemMenu();
				_field.sceneList.partyMenu = null;
				
				if(bootSystemMenu == true)
				{
					TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
				}
				else
				{
					TransitionPopStateBySimpleScreenMenuMode();
				}
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Party invite overlay for one character id, without the side menu.
		/// </summary>
		public void TransitionPartyInviteMenuMode(int charaId)
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.PartyInviteMenuMode);
			_field.sceneList.partyInviteMenu = new PartyInviteMenuMain();
			_field.sceneList.partyInviteMenu.Start(charaId, _field.fieldContext);
		}

		public void StatePartyInviteMenuMode()
		{
			_field.sceneList.partyInviteMenu.Update();
			
			if(_field.sceneList.partyInviteMenu.IsFinished() == true)
			{
				_field.sceneList.partyInviteMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}
		/// <summary>
		/// Party join overlay showing the given name and party id.
		/// </summary>
		public void TransitionPartyJoinMenuMode(string name, int partyId)
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.PartyJoinMenuMode);
			_field.sceneList.partyJoinMenu = new PartyJoinMenuMain();
			_field.sceneList.partyJoinMenu.Start(name, partyId, _field.fieldContext);
		}
		
		public void StatePartyJoinMenuMode()
		{
			_field.sceneList.partyJoinMenu.Update();
			
			if(_field.sceneList.partyJoinMenu.IsFinished() == true)
			{
				_field.sceneList.partyJoinMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Channel change overlay without the side menu.
		/// </summary>
		public void TransitionChannelChanegeMenuMode()
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.ChannelChange);
			_field.sceneList.channelChangetMenu = new ChannelChengeMenu();
			_field.sceneList.channelChangetMenu.Start(_field.fieldContext, _field.userData);
		}
		
		/// <summary>
		/// The visibility-setting result takes priority: it reloads the current map at the leader's
		/// position, and no solo mode is sent even when a mode result exists. Otherwise a non-None
		/// mode result is sent, mapped one to one.
		/// </summary>
		public void StateChannelChangeMenuMode()
		{
			_field.sceneList.channelChangetMenu.Update();
			
			if(_field.sceneList.channelChangetMenu.IsFinished() == true)
			{
				bool isVisibleSetting;
				_field.sceneList.channelChangetMenu.GetResult(out isVisibleSetting);
				UIFieldChannelChange.ChangeModeResult result;
				_field.sceneList.channelChangetMenu.GetChangeModeResult(out result);
				_field.sceneList.channelChangetMenu = null;

				TransitionPopStateBySimpleScreenMenuMode();

				if(isVisibleSetting == true)
				{
					Character leaderCharacter = _field.GetLeaderCharacter();
					_field.MapChangeForEvent(_field.saveData.fieldData.mapId, leaderCharacter.Position, leaderCharacter.GetRotationY());
				}
				else if(result != UIFieldChannelChange.ChangeModeResult.None)
				{
					switch(result)
					{
					case UIFieldChannelChange.ChangeModeResult.Multi:
						_field.SendSoloMode(SoloMode.Multi);
						break;
					case UIFieldChannelChange.ChangeModeResult.Solo:
						_field.SendSoloMode(SoloMode.Solo);
						break;
					case UIFieldChannelChange.ChangeModeResult.Bond:
						_field.SendSoloMode(SoloMode.Bond);
						break;
					}
				}
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Dungeon exit overlay. It is told whether a quest event is running and gets the place
		/// name built from the current map data.
		/// </summary>
		public void TransitionDungeonExitMenuMode()
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.DungeonExitMenu);
			_field.sceneList.dungeonExitMenu = new DungeonExitMenuMain();
			_field.sceneList.dungeonExitMenu.Start(_field.fieldContext, _field.masterDatas, _field.saveData, _field.userData, _field.fieldContext.uiField.IsQuestEvent, TextUtil.GetPlaceName(_field.fieldContext.mapManager.mapData, _field.fieldContext.messageResource.placeNameMessage));
		}
		
		/// <summary>
		/// Inside a quest event, only result 1 exits, through the quest-event dungeon exit. Outside
		/// one, any non-zero result warps to the current map's warp destination, and 0 stays. So
		/// result 1 warps outside a quest event but abandons the event inside one.
		/// </summary>
		public void StateDungeonExitMenuMode()
		{
			_field.sceneList.dungeonExitMenu.Update();
			
			if(_field.sceneList.dungeonExitMenu.IsFinished() == true)
			{
				int result;
				_field.sceneList.dungeonExitMenu.GetResult(out result);
				_field.sceneList.dungeonExitMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();
				
				//クエスト演出中の場合
				if(_field.fieldContext.uiField.IsQuestEvent == true)
				{
					//クエスト演出放棄を選択した場合は放棄
					if(result == 1)
					{
						_field.exitDungeonFromQuestEvent();
					}
				}
				else if(result != 0)
				{
					MapData mapData = _field.masterDatas.masterMapData.GetById(_field.fieldContext.mapManager.mapId);
					MapPosData mapPosData = _field.masterDatas.masterMapPosData.GetById(mapData.warpMapPosId);
					_field.MapChangeForEvent(mapPosData.warpMapId, mapPosData.warpPosition, mapPosData.warpRotationY);
				}

			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Trade overlay started from the received trade packet, with the action point manager and
		/// partner action.
		/// </summary>
		public void TransitionTradeMenuMode(TradeEvent packet)
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.TradeMenuMode);
			_field.sceneList.tradeMenu = new TradeMenuMain();
			_field.sceneList.tradeMenu.Start(packet, _field.fieldContext.actionPointManager, _field.fieldContext, _field.partnerAction, _field.masterDatas);
		}
		
		/// <summary>
		/// PopTrade runs before the results are read. Each trade type then follows one pattern:
		/// clear the quest flag marker, let the quest manager and map script player react, send
		/// story progress, and if quest flags changed while in WalkNormal, restart walking.
		/// DropChest passes no result.
		/// </summary>
		public void StateTradeMenuMode()
		{
			_field.sceneList.tradeMenu.Update();

			if(_field.sceneList.tradeMenu.IsFinished() == true)
			{
				_field.PopTrade();

				int result;
				TradeType type;
				_field.sceneList.tradeMenu.GetResult(out result, out type);
				_field.sceneList.tradeMenu = null;

				TransitionPopStateBySimpleScreenMenuMode();

				switch(type)
				{
				case TradeType.DropChest:
					_field.questManager.ClearFlagChanged();
					_field.questManager.CallDropChestAfterResultRequest();
					_field.mapScriptPlayer.CallDropChestAfterResultRequest();

					_field.SendStoryProgressUpdate();

					//クエスト状態が変わっても状態ループを行う
					if(_field.questManager.HasFlagChanged() == true)
					{
						_field.questManager.ClearFlagChanged();
						if(_field.GetState() == FieldState.WalkNormal)
						{
							_field.TransitionWalkStart();
						}
					}
					break;
				case TradeType.Harvest:
					_field.questManager.ClearFlagChanged();
					_field.questManager.CallHarvestAfterResultRequest(result);
					_field.mapScriptPlayer.CallHarvestAfterResultRequest(result);
					_field.SendStoryProgressUpdate();
					if(_field.questManager.HasFlagChanged() == true)
					{
						_field.questManager.ClearFlagChanged();
						if(_field.GetState() == FieldState.WalkNormal)
						{
							_field.TransitionWalkStart();
						}
					}
					break;
				case TradeType.Treasure:
					_field.questManager.ClearFlagChanged();
					_field.questManager.CallTreasureAfterResultRequest(result);
					_field.mapScriptPlayer.CallTreasureAfterResultRequest(result);
					_field.SendStoryProgressUpdate();
					if( _field.questManager.HasFlagChanged() == true )
					{
						_field.questManager.ClearFlagChanged();
						if( _field.GetState() == FieldState.WalkNormal )
						{
							_field.TransitionWalkStart();
						}
					}
					break;
				}
			}
			UpdateSimpleScreenMenu();
		}
		/// <summary>
		/// Home point overlay; the start field id and the chosen home point id go to the scene.
		/// </summary>
		public void TransitionHomePointMode(int homePointId)
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.SetHomePoint);
			_field.sceneList.homePointMenu = new SetHomePointMenu();
			_field.sceneList.homePointMenu.Start(_field.startFieldId, homePointId, _field.fieldContext, _field.masterDatas, _field.saveData, _field.fieldContext.characterManager);
		}
		
		public void StateSetHomePointMenuMode()
		{
			_field.sceneList.homePointMenu.Update();
			
			if(_field.sceneList.homePointMenu.IsFinished() == true)
			{
				_field.sceneList.homePointMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}

			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Reward overlay for one reward id; noCancellation is forwarded, and
		/// StateQuestEventClearMenu passes true.
		/// </summary>
		public void TransitionQuestRewardMode(int questRewardId, bool noCancellation)
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.QuestRewardMode);
			_field.sceneList.questReward = new QuestRewardMain();
			_field.sceneList.questReward.Start (questRewardId, noCancellation, _field.fieldContext, _field.masterDatas, _field.userData);
		}
		/// <summary>
		/// The reward result is stored in scriptResult as a one-element array. If, after the pop,
		/// the current state is QuestEventClearMenu, that state is popped too. For an active quest
		/// event, progress is then counted, the reward is marked received and saved, a daily
		/// dungeon is marked complete, story progress is sent, and EndQuestEvent is pushed.
		/// </summary>
		public void StateQuestRewardMode()
		{
			_field.sceneList.questReward.Update ();
			
			if(_field.sceneList.questReward.IsFinished() == true)
			{
				int result;
				_field.sceneList.questReward.GetResult (out result);
				_field.sceneList.questReward = null;
				TransitionPopStateBySimpleScreenMenuMode();
				_field.scriptResult.Set(new object[]{result});
				
				if(_field.GetState () == FieldState.QuestEventClearMenu )
				{
					_field.PopState();

					//受け取りをやったら受け取り済みに
					if(_field.fieldContext.questEventManager.EventData.isQuestEvent == true)
					{
						_field.fieldContext.missionManager.CountProgress (MissionAchievementMissionCategory.QuestEvent, 1);
						_field.fieldContext.questEventManager.EventData.hasReceivedReward = true;
						_field.fieldContext.questEventManager.Save(_field.saveData);
						QuestEventData questEventData = _field.fieldContext.questEventManager.EventData.masterData;
						if (questEventData != null)
						{
							if (questEventData.questEventCategory == QuestEventCategory.DailyDungeon)
							{
								_field.fieldContext.questEventManager.offerQuestEventList.SetComplete (questEventData, _field.fieldContext.serverDateTime, _field.saveData);
							}
						}

						_field.SendStoryProgressUpdate();
						_field.PushState(FieldState.EndQuestEvent);
					}

				}				
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Comeback campaign overlay; the topic id and elapsed day count are forwarded.
		/// </summary>
		public void	TransitionComeback( Authenticate authenticate, int topicId, int elapsedDays )
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.Comeback);
			_field.sceneList.comebackCampain = new ComebackCampainMain ();
			_field.sceneList.comebackCampain.Start(_field.fieldContext , authenticate, _field.gameConfigData, _field.saveData, _field.uiCreator, topicId, elapsedDays );
		}

		/// <summary>
		/// On finish, the scene's result is copied to _field.comebackResult before the slot is
		/// cleared.
		/// </summary>
		public void StateComebackCampain()
		{
			_field.sceneList.comebackCampain.Update ();
			if(_field.sceneList.comebackCampain.IsFinished() == true)
			{
				AdvertisingResult result = _field.sceneList.comebackCampain.result;
				_field.comebackResult = result;

				_field.sceneList.comebackCampain = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Advertising overlay; the result is later copied to _field.advertisingResult.
		/// </summary>
		public void TransitionAdvertising( Authenticate authenticate )
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.Advertising);
			_field.sceneList.advertising = new AdvertisingMain ();
			_field.sceneList.advertising.Start(_field.fieldContext, authenticate, _field.gameConfigData, _field.saveData, _field.uiCreator);
		}
		
		public void StateAdvertising()
		{
			_field.sceneList.advertising.Update ();
			if(_field.sceneList.advertising.IsFinished() == true)
			{
				AdvertisingResult result = _field.sceneList.advertising.result;
				_field.advertisingResult = result;

				_field.sceneList.advertising = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// The partner is passed only when it is a party member, otherwise null. The player's
		/// facing toward the water is taken on the XZ plane and sent as a walk move at the current
		/// position. For example, a player at (0,0,0) with water at (1,0,1) gives the vector
		/// (1,0,1) and a yaw of 45 degrees.
		/// </summary>
		public void TransitionFishingMode(bool bootSystemMenu, int fishingPointId, Vector3 waterPosition, Vector3 encountPosition, FishingWaterEffectType waterEffectType)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.Fishing);
			Character partnerCharacter = null;
			if(_field.saveData.IsPartyMember(_field.saveData.GetPartner().id) == true)
			{
				partnerCharacter = _field.fieldContext.characterManager.GetUserById(_field.saveData.GetPartner().id);
			}
			_field.sceneList.fishing = new FishingMain();
			_field.sceneList.fishing.Start(bootSystemMenu, _field.fieldContext, _field.GetLeaderCharacter(), partnerCharacter, _field, fishingPointId, waterPosition, encountPosition, waterEffectType, _field.fieldContext.GetCurrentDayNightTime(), _field.masterDatas, _field.saveData, _field.userData, _field.gameConfigData, _field.uiCreator);

			Character userChtacter = _field.fieldContext.characterManager.GetUserById(_field.saveData.GetPlayer().id);
			Vector3 waterVector = new Vector3 (waterPosition.x - userChtacter.Position.x, 0.0f, waterPosition.z - userChtacter.Position.z);
			float rotationY = Quaternion.LookRotation(waterVector).eulerAngles.y;
			_field.netWalkUpdater.SendMove(userChtacter.Position, rotationY, MoveInterpolation.Walk);

			// The touch panel is given the fishing scene, and action points are switched off until
			// StateFishingMode sees the scene finish.
			_field.uiTouchPanel.fishing = _field.sceneList.fishing;
			_field.fieldContext.actionPointManager.SetActiveAll(false);
		}
		
		/// <summary>
		/// Reads enemy id, encounter position, boot flag and result before dropping the scene. A
		/// non-zero enemy id starts a battle at that fixed encounter position, restarts walking,
		/// and sets waitFishDrop with a timer of 10.0.
		/// </summary>
		public void StateFishingMode()
		{
			_field.sceneList.fishing.Update();

			if(_field.sceneList.fishing.IsFinished() == true)
			{
				_field.fieldContext.actionPointManager.SetActiveAll(true);
				int enemyId = _field.sceneList.fishing.enemyId;
				Vector3 enemyEncountPosition = _field.sceneList.fishing.enemyEncountPosition;
				bool bootSystemMenu = _field.sceneList.fishing.IsBootSystemMenu();
				int result;
				_field.sceneList.fishing.GetResult(out result);
				_field.sceneList.fishing = null;
				
				_field.uiTouchPanel.fishing = null;
				if(bootSystemMenu == true)
				{
					TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
				}
				else
				{
					TransitionPopStateBySimpleScreenMenuMode();
				}
				
				if(enemyId != 0)
				{
					_field.encountInfo.encountEnemyPosition = enemyEncountPosition;
					_field.encountInfo.encountFixedPositionFlag = true;
					_field.StartBattle(enemyId);
					_field.TransitionWalkStart();
					_field.waitFishDrop = true;
					_field.waitFishDropTimer = 10.0f;
				}

				_field.questManager.ClearFlagChanged();
				_field.questManager.CallFishingAfterResultRequest(result);
				_field.mapScriptPlayer.CallFishingAfterResultRequest(result);

				_field.SendStoryProgressUpdate();
				
				if(_field.questManager.HasFlagChanged() == true)
				{
					_field.questManager.ClearFlagChanged();
					// When a battle was started above, walking has already restarted, so the
					// restart on a flag change is skipped.
					if(enemyId == 0 && _field.GetState() == FieldState.WalkNormal)
					{
						_field.TransitionWalkStart();
					}
				}
			}

			UpdateSimpleScreenMenu();

			// Runs after the overlay update on every frame, whatever it returns.
			if(_field.UpdateScreenShot() == true)
			{
				return;
			}
		}

		/// <summary>
		/// Mining reuses the scene in its slot and creates one only when the slot is null. The
		/// partner is passed only when it is a party member.
		/// </summary>
		public void TransitionMiningMode(MapActionPoint _mapActionPoint, MiningData _miningData)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.Mining);
			Character leader = _field.GetLeaderCharacter();

			int partnerId = _field.saveData.GetPartner().id;
			Character partner = null;
			if(_field.saveData.IsPartyMember(partnerId) == true)
			{
				partner = _field.fieldContext.characterManager.GetUserById(partnerId);
			}

			if(_field.sceneList.mining == null)
			{
				_field.sceneList.mining = new MiningScene();
			}
			_field.sceneList.mining.Start(_field, UIGlobal.uiManager, _field.uiCreator, _field.fieldContext, 
				_field.masterDatas, _field.saveData, _field.gameConfigData, _field.leaderInput, leader, partner, _miningData, _field.userData.inventory);
		}

		/// <summary>
		/// Runs UpdateSimpleScreenMenu before the mining update. Each frame it also updates
		/// characters with a true flag, shadows and screenshots. On finish, the overlay is popped
		/// before the web shop may open, action points come back, and the scene is destroyed
		/// explicitly before the quest and map script react to the style result.
		/// </summary>
		public void StateMiningMode()
		{
			UpdateSimpleScreenMenu();

			_field.sceneList.mining.Update();

			// Mining中はキャラクター
			_field.fieldContext.characterManager.Update(_field.fieldContext.characterLoader, true);

			// 影
			_field.fieldContext.shadowManager.Update();

			// スクリーンショット
			_field.UpdateScreenShot();

			//採取演出終了
			if(_field.sceneList.mining.IsFinished() == true)
			{
				TransitionPopStateBySimpleScreenMenuMode();

				// Style or WebShopに移動しますか？
				if( _field.sceneList.mining.IsNextWebShop() == true ) {
					TransitionWebShopMode(false, WebShopBootType.Shop, 0);
				}
				_field.fieldContext.actionPointManager.SetActiveAll(true);
				int resultStyle;
				_field.sceneList.mining.GetResult( out resultStyle);
				_field.sceneList.mining.Destroy();
				_field.sceneList.mining = null;
				_field.uiTouchPanel.fishing = null;
				_field.questManager.ClearFlagChanged();
				_field.questManager.CallMiningAfterResultRequest(resultStyle);
				_field.mapScriptPlayer.CallMiningAfterResultRequest(resultStyle);
				_field.SendStoryProgressUpdate();
				
				if(_field.questManager.HasFlagChanged() == true)
				{
					_field.questManager.ClearFlagChanged();
					if(_field.GetState () == FieldState.WalkNormal )
					{
						_field.TransitionWalkStart();
					}
				}
			}
		}

		/// <summary>
		/// Login bonus overlay. User characters are deactivated and all characters hidden, and a
		/// controller is shared between the scene and the touch panel.
		/// </summary>
		public void TransitionLoginBonusMode(List<LoginBonusParameter> loginBonusList)
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.LoginBonus);

			for(int i = 0, cnt = _field.fieldContext.characterManager.GetCharacterCount(); i < cnt; i++)
			{
				Character chara = _field.fieldContext.characterManager.GetCharacterByIndex(i);
				if( chara.IsUser == true ) {
					chara.SetActive(false);
				}
			}
			_field.SetCharactersVisible(false);

			LoginBonusController controller = new LoginBonusController(_field.fieldContext.messageResource, _field.fieldContext.characterManager);
			_field.uiTouchPanel.loginBonusController = controller;

			_field.sceneList.loginBonus = new LoginBonusMain();
			_field.sceneList.loginBonus.Start(loginBonusList, controller, _field.fieldContext, _field, _field.masterDatas, _field.saveData);
		}

		/// <summary>
		/// On finish, the touch panel's controller is cleared and user characters are activated and
		/// shown again before the pop.
		/// </summary>
		public void StateLoginBonus()
		{
			_field.sceneList.loginBonus.Update();

			//ログインボーナス演出終了
			if(_field.sceneList.loginBonus.IsFinished() == true)
			{
				_field.sceneList.loginBonus = null;
				_field.uiTouchPanel.loginBonusController = null;

				for(int i = 0, cnt = _field.fieldContext.characterManager.GetCharacterCount(); i < cnt; i++)
				{
					Character chara = _field.fieldContext.characterManager.GetCharacterByIndex(i);
					if( chara.IsUser == true ) {
						chara.SetActive(true);
					}
				}
				_field.SetCharactersVisible(true);

				TransitionPopStateBySimpleScreenMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Assistant receive overlay for one tavern id.
		/// </summary>
		public void TransitionReceiveAssistantMode(int tavernId)
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.ReceiveAssistant);
			_field.sceneList.receiveAssistantMenu = new ReceiveAssistantMenu();
			_field.sceneList.receiveAssistantMenu.Start(_field.fieldContext, _field, _field.masterDatas, _field.userData, tavernId);
		}
		
		public void StateReceiveAssistantMenuMode()
		{
			_field.sceneList.receiveAssistantMenu.Update();
			_field.SendStoryProgressUpdate();
			
			if(_field.sceneList.receiveAssistantMenu.IsFinished() == true)
			{
				_field.sceneList.receiveAssistantMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Shows the target-finished popup with the isMove flag from requestAssistantState, clears
		/// that state right after reading it, and aborts any matching in progress.
		/// </summary>
		public void TransitionAssistantTargetFinishedMode()
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.AssistantTargetFinished);
			_field.fieldContext.uiField.uiAssistantPopWindow.ShowTargetBattleFinishedPopup(_field.requestAssistantState.isMove);
			_field.fieldContext.uiField.uiFieldAssistantMessage.setSuspendImmediately();
			_field.requestAssistantState.Clear();

			if(_field.matchingInfo.IsMatching() == true)
			{
				_field.matchingInfo.MatchingAbort();
			}
		}
		
		/// <summary>
		/// Result 0 closes the popup and pops; other values keep the state waiting.
		/// </summary>
		public void StateAssistantTargetFinishedMode()
		{
			if(_field.fieldContext.uiField.uiAssistantPopWindow.GetResult() == 0)
			{
				_field.fieldContext.uiField.uiAssistantPopWindow.SuspendPopup();
				TransitionPopStateBySimpleScreenMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Target menu for another player. It gets the like, trade, duel and follow target lists
		/// and the current tutorial context.
		/// </summary>
		public void TransitionTargetOPCMenuMode( int charaId, string name, int level )
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.TargetOPCMenuMode);
			_field.sceneList.targetOPCMenu = new TargetOPCMenuMain();
			_field.sceneList.targetOPCMenu.Start (charaId, name, level, _field.likeTargetList, _field.tradeTargetList, _field.duelTargetList, _field.followTargetList, _field.fieldContext,
				_field, _field.masterDatas, _field.userData, _field.gameConfigData, _field.tutorialContext, _field.uiCreator);
		}

		/// <summary>
		/// Trade opens the trade overlay and returns after one UpdateSimpleScreenMenu; the other
		/// choices open their follow-up and fall through to it. AddFriendList also adds the
		/// character to the follow list when IsNetworkVersionLater(9100) returns true.
		/// </summary>
		public void StateTargetOPCMenuMode()
		{
			_field.sceneList.targetOPCMenu.Update();

			if(_field.sceneList.targetOPCMenu.IsFinished() == true)
			{
				TargetOPCMenuMain.MenuId menuId;
				int targetCharacterId;
				string targetCharacterName;
				_field.sceneList.targetOPCMenu.GetResult(out menuId, out targetCharacterId, out targetCharacterName);
				_field.sceneList.targetOPCMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();

				switch(menuId)
				{
				case TargetOPCMenuMain.MenuId.Trade:
					TransitionTradeOPCMenuMode( true, targetCharacterId, targetCharacterName );
					UpdateSimpleScreenMenu();
					return;
				case TargetOPCMenuMain.MenuId.AddFriendList:
					TransitionFriendRegistMode(targetCharacterId);
					if ( _field.gameConfigData.IsNetworkVersionLater(9100) == true ) {
						_field.followTargetList.AddTarget (targetCharacterId);
					}
					break;
				case TargetOPCMenuMain.MenuId.InviteGuild:
					TransitionInviteBondWithOPC(targetCharacterId,targetCharacterName);
					break;
				case TargetOPCMenuMain.MenuId.Duel:
					TransitionDuelMenuMode(true, targetCharacterId, targetCharacterName);
					break;
				case TargetOPCMenuMain.MenuId.PartyInvite:
					TransitionPartyInviteMenuMode(targetCharacterId);
					break;
				}
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Builds the registration UI directly on a canvas fetched by index, registers it with the
		/// UI manager and sends the request at once; StateFriendRegist only waits for IsFinish.
		/// </summary>
		public void TransitionFriendRegistMode(int _charaID)
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.FriendRegist);
			_field.sceneList.friendRegist = new UIFriendRegist (UICanvasManager.getInstance().getCanvas(19),_field.fieldContext, _field.tutorialContext);
			UIGlobal.uiManager.instantiateAndAdd(_field.sceneList.friendRegist);
			_field.sceneList.friendRegist.SendFriendRegist (_charaID);
		}

		public void StateFriendRegist()
		{
			// The UI is destroyed at once before the slot is cleared and the overlay popped.
			if (_field.sceneList.friendRegist.IsFinish == true) {
				_field.sceneList.friendRegist.setDestroyImmediately();
				_field.sceneList.friendRegist = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Bond invite overlay for another player's id and name.
		/// </summary>
		public void TransitionInviteBondWithOPC(int _OPCID,string name)
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.BondInviteMode);
			_field.sceneList.bondInviteMenu = new BondInviteMenuMain();
			_field.sceneList.bondInviteMenu.Start(_OPCID,name, _field.fieldContext, _field.userData);
		}
		
		public void StateBondInviteMode()
		{
			_field.sceneList.bondInviteMenu.Update();
			
			if(_field.sceneList.bondInviteMenu.IsFinished() == true)
			{ 
				_field.sceneList.bondInviteMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Overlay that answers a bond invite for the given bond id and name.
		/// </summary>
		public void AcceptInviteBondFromOPC(int bondID,string bondName)
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.BondAcceptInviteMode);
			_field.sceneList.bondAcceptInviteMenu = new BondAcceptInviteMenuMain();
			_field.sceneList.bondAcceptInviteMenu.Start( bondID, bondName, _field.fieldContext);
		}
		public void StateBondAcceptInviteMode()
		{
			_field.sceneList.bondAcceptInviteMenu.Update();
			
			if(_field.sceneList.bondAcceptInviteMenu.IsFinished() == true)
			{ 
				_field.sceneList.bondAcceptInviteMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Does nothing while a duel menu is already in its slot, so a second request is ignored.
		/// The other player's level defaults to 0 when that character is not found locally.
		/// </summary>
		public void TransitionDuelMenuMode(bool isClaimant, int _OPCID,string name)
		{
			if (_field.sceneList.duelMenu == null) {
				TransitionPushStateBySimpleScreenMenuMode (FieldState.DuelMenuMode);
				int lelvel = 0;
				Character character = _field.fieldContext.characterManager.GetUserById (_OPCID);
				if (character != null) {
					lelvel = character.level;
				}
				_field.sceneList.duelMenu = new DuelMenuMain ();
				_field.sceneList.duelMenu.Start (_field.GetLeaderCharacter (), _field.fieldContext.mapManager.mapId, _field.fieldContext, _field.netField.netPvPDuel, 
				                                 _field.gameConfigData, _field.saveData, _field.userData, isClaimant);
				_field.sceneList.duelMenu.SetOtherPC (_OPCID, name, lelvel);
			}
		}
		/// <summary>
		/// The duel network updater runs before the menu each frame, and story progress is sent
		/// every frame.
		/// </summary>
		public void StateDuelMenuMode()
		{
			_field.netPvPDuelUpdater.Update();
			_field.sceneList.duelMenu.Update();
			_field.SendStoryProgressUpdate();
			
			if(_field.sceneList.duelMenu.IsFinished() == true)
			{
				_field.sceneList.duelMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();
				// A duel that was not cancelled keeps its return point: the server has moved the player to the PvP field.
				if(_field.fieldContext.pvpManager.GetWarpInfo().GetPvPFlag() != PvPFlag.None)
				{
					_field.MapChangeForPvP();
				}
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// PvP exit overlay with the current place name.
		/// </summary>
		public void TransitionPvPExitMenuMode ()
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.PvPExitMenu);
			_field.sceneList.pvpExitMenu = new PvPExitMenuMain();
			_field.sceneList.pvpExitMenu.Start(_field.fieldContext, TextUtil.GetPlaceName(_field.fieldContext.mapManager.mapData, _field.fieldContext.messageResource.placeNameMessage));
		}

		/// <summary>
		/// Result 1 leaves the PvP field after the pop; any other value just closes.
		/// </summary>
		public void StatePvPExitMenuMode()
		{
			_field.sceneList.pvpExitMenu.Update();

			if(_field.sceneList.pvpExitMenu.IsFinished() == true)
			{
				int result = _field.sceneList.pvpExitMenu.GetResult();
				_field.sceneList.pvpExitMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();

				if(result == 1)
				{
					_field.ExitPvPField();
				}
			}

			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Housing menu in the full-screen view with the side menu; the player's network id is
		/// passed.
		/// </summary>
		public void TransitionHousingMenuMode()
		{
			TransitionPushStateByFullScreenAndSideMenuMode(FieldState.HousingMenuMode);

			Character character = _field.fieldContext.characterManager.GetPlayer();

			_field.sceneList.housingMenu = new HousingMenuMain();
			_field.sceneList.housingMenu.Start(_field.fieldContext, _field.uiCreator, character.NetworkId, _field.masterDatas , _field.userData);
		}
		/// <summary>
		/// Opens the housing menu, then switches the new scene to room search.
		/// </summary>
		public void TransitionHousingRoomSearch()
		{
			TransitionHousingMenuMode();
			_field.sceneList.housingMenu.StartRoomSearch();
		}

		/// <summary>
		/// A room change needs CanChangeRoom and a non-zero house id, and it returns at once.
		/// gotoWebChangeShop is checked only when no room change happened, and it also returns
		/// before UpdateFullScreenMenu.
		/// </summary>
		public void StateHousingMenuMode()
		{
			_field.sceneList.housingMenu.Update();

			if(_field.sceneList.housingMenu.IsFinished() == true)
			{
				int houseInfoId, roomId;
				_field.sceneList.housingMenu.GetResult(out houseInfoId, out roomId);

				bool gotoWebChangeShop = _field.sceneList.housingMenu.gotoWebChangeShop;

				_field.sceneList.housingMenu = null;
				TransitionPopStateByFullScreenAndSideMenuMode();

				//戻るボタン押下で0が帰ってくる可能性
				if(_field.fieldContext.housingManager.CanChangeRoom() == true && houseInfoId != 0)
				{
					_field.MapChangeForHousingRoom(houseInfoId, roomId, 3);
					return;
				}

				if(gotoWebChangeShop == true)
				{
					TransitionWebShopMode(false, WebShopBootType.Change, 0);
					return;
				}
			}

			UpdateFullScreenMenu();
		}

		/// <summary>
		/// Housing edit overlay; the field UI is hidden on entry and shown again on finish.
		/// </summary>
		public void TransitionHousingEditMode()
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.HousingEditMode);
			_field.HideFieldUI(true);

			_field.sceneList.housingEditMode = new HousingEditModeMain();
			_field.sceneList.housingEditMode.Start(_field, _field.fieldContext, _field.fieldContext.characterManager, _field.uiCreator, _field.fieldContext.messageResource, _field.masterDatas, _field.userData);
		}

		public void StateHousingEditMode()
		{
			_field.sceneList.housingEditMode.Update();

			if(_field.sceneList.housingEditMode.IsFinished() == true)
			{
				_field.sceneList.housingEditMode = null;
				// 編集モードが隠したフィールドの UI を戻してから pop (アルバムと同じ)
				_field.ShowFieldUI(true);
				TransitionPopStateBySimpleScreenMenuMode();
				// Leaves the housing room after the pop, once editing ends.
				_field.ExitHousingRoom();
			}

			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// The room like, favorite, exit, forced exit and enter error dialogs all share
		/// HousingRoomMenu, so StateHousingRoomMenu handles each.
		/// </summary>
		public void TransitionHousingRoomLikeMenu()
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.HousingRoomMenu);

			_field.sceneList.housingRoomMenu = new HousingRoomMenuMain();
			_field.sceneList.housingRoomMenu.StartRoomLike(_field.fieldContext, _field.roomLikeTargetList, _field.fieldContext.messageResource);
		}

		public void TransitionHousingRoomFavoriteMenu()
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.HousingRoomMenu);

			_field.sceneList.housingRoomMenu = new HousingRoomMenuMain();
			_field.sceneList.housingRoomMenu.StartRoomFavorite(_field.fieldContext, _field.fieldContext.messageResource);
		}

		public void TransitionHousingRoomExitMenu()
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.HousingRoomMenu);

			_field.sceneList.housingRoomMenu = new HousingRoomMenuMain();
			_field.sceneList.housingRoomMenu.StartRoomExit(_field.fieldContext.messageResource);
		}
		public void TransitionHousingRoomExitForce()
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.HousingRoomMenu);
			
			_field.sceneList.housingRoomMenu = new HousingRoomMenuMain();
			_field.sceneList.housingRoomMenu.StartRoomExitForce(_field.fieldContext.messageResource);
		}

		public void TransitionHousingRoomEnterError(EnterHouseRoomResult result)
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.HousingRoomMenu);
			
			_field.sceneList.housingRoomMenu = new HousingRoomMenuMain();
			_field.sceneList.housingRoomMenu.StartRoomEnterError(_field.fieldContext.messageResource, result);
		}
		/// <summary>
		/// Only a RoomExit result leaves the room, and it returns before UpdateSimpleScreenMenu;
		/// every other result just closes.
		/// </summary>
		public void StateHousingRoomMenu()
		{
			_field.sceneList.housingRoomMenu.Update();

			if(_field.sceneList.housingRoomMenu.IsFinished() == true)
			{
				HousingRoomMenuType resultType = _field.sceneList.housingRoomMenu.GetResult();
				_field.sceneList.housingRoomMenu = null;
				TransitionPopStateBySimpleScreenMenuMode();

				//退出選択中
				if(resultType == HousingRoomMenuType.RoomExit)
				{
					_field.ExitHousingRoom();
					return;
				}
			}

			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// A target with scriptId 0 has no script, so nothing is pushed. The script player in
		/// sceneList is reused, not created here.
		/// </summary>
		public void TransitionHousingScript(Character target)
		{
			if(target.scriptId == 0)
			{
				return;
			}

			TransitionPushStateBySimpleScreenMenuMode(FieldState.HousingScript);
			_field.sceneList.housingScriptPlayer.Start(target);
		}

		/// <summary>
		/// Pops once the script player reports that it is no longer running.
		/// </summary>
		public void StateHousingScript()
		{
			_field.sceneList.housingScriptPlayer.Update();

			//終わったら閉じる
			if(_field.sceneList.housingScriptPlayer.IsRun() == false)
			{
				TransitionPopStateBySimpleScreenMenuMode();
			}

			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Dresser overlay with the side menu.
		/// </summary>
		public void TransitionDresserMenu()
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.DresserMenuMode);
			_field.sceneList.dresserMenu = new DresserMenuMain();
			_field.sceneList.dresserMenu.Start(_field.fieldContext, _field.masterDatas, _field.userData, _field.saveData, _field.gameConfigData, _field.uiCreator);
		}

		public void StateDresserMenuMode()
		{
			_field.sceneList.dresserMenu.Update();
			
			if(_field.sceneList.dresserMenu.IsFinished() == true)
			{
				_field.sceneList.dresserMenu = null;
				TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// The entry-cancel, attend-confirm, content-exit and result-failed popups all push
		/// GroupAttendConfirmMode, so StateContentAttendConfirmMode handles each.
		/// </summary>
		public void TransitionGroupFinderPopupForEntryCancel (GroupFinderInfoList groupFinderInfoList)
		{
			TransitionPushStateBySimpleScreenMenuMode (FieldState.GroupAttendConfirmMode);
			_field.sceneList.groupFinderPopupMenu = new GroupFinderPopupMain ();
			_field.sceneList.groupFinderPopupMenu.StartForEntryCancel (groupFinderInfoList, _field.fieldContext.messageResource);
		}

		/// <summary>
		/// Any open side panels are popped before the confirmation opens.
		/// </summary>
		public void TransitionGroupAttendConfirmMode(GroupFinderInfoList groupFinderInfoList)
		{
			//コンテンツメニューで[参加]押下
			if( _field.fieldContext.uiField.uiImproveSidePanel.GetPanelCount() > 0 ){
				_field.fieldContext.uiField.uiImproveSidePanel.PopAll();
			}

			TransitionPushStateBySimpleScreenMenuMode (FieldState.GroupAttendConfirmMode);
			_field.sceneList.groupFinderPopupMenu = new GroupFinderPopupMain ();
			_field.sceneList.groupFinderPopupMenu.StartForSelectionFixMember (groupFinderInfoList, _field.fieldContext, _field.fieldContext.messageResource, 
				_field.masterDatas, _field.saveData, _field.uiCreator);
		}

		public void TransitionGroupFinderPopupForContentExit (GroupFinderInfoList groupFinderInfoList)
		{
			//マッチング中にコンテンツ退出選択
			TransitionPushStateBySimpleScreenMenuMode (FieldState.GroupAttendConfirmMode);
			_field.sceneList.groupFinderPopupMenu = new GroupFinderPopupMain ();
			_field.sceneList.groupFinderPopupMenu.StartForContentExit (groupFinderInfoList, _field.fieldContext, _field.fieldContext.messageResource, 
				_field.masterDatas, _field.saveData, _field.userData);
		}

		public void TransitionGroupFinderPopupForResultFailed (GroupFinderOperationCode operation, GroupFinderMatchResult result, GroupFinderInfoList groupFinderInfoList)
		{
			//結果取得でエラーの場合
			TransitionPushStateBySimpleScreenMenuMode (FieldState.GroupAttendConfirmMode);
			_field.sceneList.groupFinderPopupMenu = new GroupFinderPopupMain ();
			_field.sceneList.groupFinderPopupMenu.StartForResultFailed (operation, result, groupFinderInfoList, _field.fieldContext.messageResource);
		}

		/// <summary>
		/// MatchingEnd aborts matching and MatchingRetry only closes. Content enter and exit change
		/// the map and return before UpdateSimpleScreenMenu.
		/// </summary>
		public void StateContentAttendConfirmMode()
		{
			_field.sceneList.groupFinderPopupMenu.Update();

			if(_field.sceneList.groupFinderPopupMenu.IsFinished() == true)
			{
				GroupFinderPopupResult result;
				_field.sceneList.groupFinderPopupMenu.GetResult (out result);

				_field.sceneList.groupFinderPopupMenu = null;

				TransitionPopStateBySimpleScreenMenuMode ();

				switch (result) {
				case GroupFinderPopupResult.MatchingEnd:
					_field.matchingInfo.MatchingAbort ();
					break;
				case GroupFinderPopupResult.MatchingRetry:
					break;
				case GroupFinderPopupResult.ContentEnter:
					_field.MapChangeForGroupFinderContentEnter ();
					return;
				case GroupFinderPopupResult.ContentExit:
					_field.MapChangeForGroupFinderContentExit ();
					return;
				}
			}

			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Side panels are emptied before the ranking overlay is pushed.
		/// </summary>
		public void TransitionGroupBattleRankingMode()
		{
			//ランキング表示中の前ステートの設定
			if( _field.fieldContext.uiField.uiImproveSidePanel.GetPanelCount() > 0 ){
				_field.fieldContext.uiField.uiImproveSidePanel.PopAll();
			}

			TransitionPushStateBySimpleScreenMenuMode (FieldState.GroupBattleRankingMode);
			_field.sceneList.groupBattleRankingMenu = new GroupBattleRankingMain ();
			_field.sceneList.groupBattleRankingMenu.Start(_field.fieldContext, _field.uiCreator, _field.masterDatas, _field.saveData, _field.gameConfigData);
		}

		/// <summary>
		/// Closing the ranking also leaves the group finder content through a map change.
		/// </summary>
		public void StateGroupBattleRankingMode()
		{
			_field.sceneList.groupBattleRankingMenu.Update();

			if(_field.sceneList.groupBattleRankingMenu.IsFinished() == true)
			{
				_field.sceneList.groupBattleRankingMenu = null;
				TransitionPopStateBySimpleScreenMenuMode ();
				_field.MapChangeForGroupFinderContentExit ();
			}

			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Blackjack overlay. Characters are hidden and action points switched off until the game
		/// ends.
		/// </summary>
		public void TransitionBlackjackMode()
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.BlackjackMode);
			_field.sceneList.blackjack = new BlackjackMain();
			_field.sceneList.blackjack.Start(_field.fieldContext, _field.uiCreator, _field.userData, _field.saveData, _field.fieldResource);

			_field.SetCharactersVisible(false);

			_field.fieldContext.actionPointManager.SetActiveAll(false);
		}

		/// <summary>
		/// On finish, characters and action points are restored before the slot is cleared and the
		/// overlay popped.
		/// </summary>
		public void StateBlackjackMode()
		{
			_field.sceneList.blackjack.Update();
			
			if(_field.sceneList.blackjack.IsFinished() == true)
			{
				_field.SetCharactersVisible(true);

				_field.fieldContext.actionPointManager.SetActiveAll(true);
				_field.sceneList.blackjack = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Roulette overlay with the same hide and restore pattern as blackjack.
		/// </summary>
		public void TransitionRouletteMode()
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.RouletteMode);
			_field.sceneList.roulette = new RouletteMain();
			_field.sceneList.roulette.Start(_field.fieldContext, _field.uiCreator, _field.userData, _field.saveData);

			_field.SetCharactersVisible(false);

			_field.fieldContext.actionPointManager.SetActiveAll(false);
		}

		public void StateRouletteMode()
		{
			_field.sceneList.roulette.Update();
			
			if(_field.sceneList.roulette.IsFinished() == true)
			{
				_field.SetCharactersVisible(true);

				_field.fieldContext.actionPointManager.SetActiveAll(true);
				_field.sceneList.roulette = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// The exchange and buy entries share NumbersMode and differ only in the Start call used.
		/// </summary>
		public void TransitionNumbersShopMenuModeInExchangeMode(int numbersId)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.NumbersMode);
			_field.sceneList.numbersShopMenu = new NumbersShopMenuMain();
			_field.sceneList.numbersShopMenu.StartInExchangeMode(numbersId, _field.fieldContext, _field.masterDatas, _field.saveData, _field.userData, _field.uiCreator);
		}

		public void TransitionNumbersShopMenuModeInBuyMode(int numbersId)
		{
			TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.NumbersMode);
			_field.sceneList.numbersShopMenu = new NumbersShopMenuMain();
			_field.sceneList.numbersShopMenu.StartInBuyMode(numbersId, _field.fieldContext, _field.masterDatas, _field.saveData, _field.userData, _field.uiCreator);
		}

		public void StateNumbersShopMenuMode()
		{
			_field.sceneList.numbersShopMenu.Update();
			if(_field.sceneList.numbersShopMenu.IsFinished() == true)
			{
				_field.sceneList.numbersShopMenu = null;
				TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
			}
			
			UpdateSimpleScreenMenu();
		}

        /// <summary>
        /// Overlay for answering another character's card battle invite under the given rule.
        /// </summary>
        public void AcceptInviteAlstCardBattleFromOPC(int characterID , AlstCardBattleRule gameRule)
        {

            TransitionPushStateBySimpleScreenMenuMode(FieldState.AlstCardBattleAcceptInviteMode);
            _field.sceneList.AlstCardBattleAcceptInviteMenu = new AlstCardBattleAcceptInviteMenuMain();
            _field.sceneList.AlstCardBattleAcceptInviteMenu.Start(characterID,gameRule, _field.fieldContext);
        }

        /// <summary>
        /// On accept, the battle opens as a new overlay after this one was popped.
        /// </summary>
        public void StateAlstCardBattleAcceptInviteMode()
        {
            _field.sceneList.AlstCardBattleAcceptInviteMenu.Update();

            if (_field.sceneList.AlstCardBattleAcceptInviteMenu.IsFinished() == true)
            {
                AlstCardBattleInviteData inviteData = new AlstCardBattleInviteData();
				_field.sceneList.AlstCardBattleAcceptInviteMenu.GetAcceptInviteResult(out inviteData);

                _field.sceneList.AlstCardBattleAcceptInviteMenu = null;
                TransitionPopStateBySimpleScreenMenuMode();

                //承諾された場合は戦闘に遷移する
                if (inviteData.isAccept == true)
                {
                    this.TransitionAlstCardBattleMode(inviteData);
                }
                else
                {
                    //承諾されなかった場合は、メニューを閉じる
                    _field.sceneList.AlstCardBattleAcceptInviteMenu = null;
                }
            }
            
            UpdateSimpleScreenMenu();
        }

        /// <summary>
        /// Overlay for sending a card battle invite, with the side menu.
        /// </summary>
        public void TransitionAlstCardBattleInviteMode(int characterID, string name)
        {

            TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.AlstCardBattleInviteMode);
            _field.sceneList.AlstCardBattleInviteMenu = new AlstCardBattleInviteMenuMain();
            _field.sceneList.AlstCardBattleInviteMenu.Start(characterID, name, _field.fieldContext, _field.uiCreator);
        }

        /// <summary>
        /// The invite result is read into inviteData before the slot is cleared. An accepted invite
        /// starts the battle after the side-menu pop.
        /// </summary>
        public void StateAlstCardBattleInviteMode()
        {
            _field.sceneList.AlstCardBattleInviteMenu.Update();

            if (_field.sceneList.AlstCardBattleInviteMenu.IsFinished() == true)
            {
                AlstCardBattleInviteData inviteData = new AlstCardBattleInviteData();
                _field.sceneList.AlstCardBattleInviteMenu.GetInviteResult(out inviteData);

                _field.sceneList.AlstCardBattleInviteMenu = null;
                TransitionPopStateBySimpleScreenMenuAndSideMenuMode();

                //承諾された場合は戦闘に遷移する
                if (inviteData.isAccept == true)
                {
                    this.TransitionAlstCardBattleMode(inviteData);
                }
            }
            UpdateSimpleScreenMenu();
        }

        /// <summary>
        /// Card battle overlay; action points are switched off until StateAlstCardBattleMode sees
        /// it finish.
        /// </summary>
        public void TransitionAlstCardBattleMode(AlstCardBattleInviteData inviteData)
        {
            TransitionPushStateBySimpleScreenMenuMode(FieldState.AlstCardBattleMode);
            _field.sceneList.AlstCardBattle = new AlstCardBattleMain();

            _field.sceneList.AlstCardBattle.Start(_field.fieldContext, _field.uiCreator, _field.userData, _field.saveData, _field.masterDatas.masterAlstCardData, inviteData);

            _field.fieldContext.actionPointManager.SetActiveAll(false);
        }

        public void StateAlstCardBattleMode()
        {
            _field.sceneList.AlstCardBattle.Update();

            //alstカードバトル終了演出終了
            if (_field.sceneList.AlstCardBattle.IsFinished() == true)
            {
                _field.fieldContext.actionPointManager.SetActiveAll(true);
                _field.sceneList.AlstCardBattle = null;
                TransitionPopStateBySimpleScreenMenuMode();
            }

            UpdateSimpleScreenMenu();
        }


        /// <summary>
        /// Card collection overlay with the side menu.
        /// </summary>
        public void TransitionAlstCardMenuMode()
		{
			this.TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState.AlstCardMenuMode);
            _field.sceneList.AlstCardMenu = new AlstCardMenuMain();
			_field.sceneList.AlstCardMenu.Start(_field.fieldContext, _field.masterDatas.masterAlstCardData, _field.userData, _field.uiCreator);
		}

		public void StateAlstCardMenuMode()
		{
			_field.sceneList.AlstCardMenu.Update();

			if(_field.sceneList.AlstCardMenu.IsFinished() == true)
			{
				_field.sceneList.AlstCardMenu = null;
				TransitionPopStateBySimpleScreenMenuAndSideMenuMode();
			}

			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Ride start overlay without the side menu.
		/// </summary>
		public void TransitionRideStartMode()
		{
			TransitionPushStateBySimpleScreenMenuMode(FieldState.RideStartMode);
			_field.sceneList.rideStart = new RideStartMain();
			_field.sceneList.rideStart.Start(_field.fieldContext, _field.saveData, _field.userData);
		}

		public void StateRideStartMode()
		{
			_field.sceneList.rideStart.Update();

			if(_field.sceneList.rideStart.IsFinished() == true)
			{
				_field.sceneList.rideStart = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}

			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// Transitions the ride harvest mode.
		/// </summary>
		/// <param name="rideHarvestInfo">Ride harvest info.</param>
		public void TransitionRideHarvestMode(RideHarvestInfo rideHarvestInfo)
		{
			// Ride harvest overlay; the harvest info is forwarded.
			TransitionPushStateBySimpleScreenMenuMode(FieldState.RideHarvestMode);
			_field.sceneList.rideHarvest = new RideHarvestMain();
			_field.sceneList.rideHarvest.Start(rideHarvestInfo, _field.fieldContext, _field.masterDatas, _field.userData);
		}

		public void StateRideHarvestMode()
		{
			_field.sceneList.rideHarvest.Update();

			if(_field.sceneList.rideHarvest.IsFinished() == true)
			{
				_field.sceneList.rideHarvest = null;
				TransitionPopStateBySimpleScreenMenuMode();
			}

			UpdateSimpleScreenMenu();
		}

		/// <summary>
		/// フルスクリーンメニュー開始
		/// </summary>
		private void StartFullScreenMenu(bool isSideMenu)
		{
			//　カメラスナップ表示の解除
			_field.fieldContext.uiField.CloseCameraSnapMenu ();

			// Full-screen setup: the camera manager is switched off and its culling mask cleared,
			// VR is turned off, bloom and shadows are switched off, characters are removed and
			// hidden, and both UI roots and popups enter full-screen mode.
			CameraManager.active = false;
			CameraManager.ClearCullingMask();
			_field.ChangeVRMode(FieldStereoCameraType.None);

			_field.fieldContext.mapManager.SetBloomEnabled(false);
			_field.saveData.configData.ApplyShadow(false, _field.fieldContext.mapManager);

			_field.RemoveCharacterForFullScreenMenu();
			_field.SetCharactersVisible(false);

			_field.fieldContext.uiField.startFullScreen(isSideMenu);
			_field.uiCommon.startFullScreen();
			_field.uiCommon.uiPopupMessageManager.deleteAll();

			//キャラクター表示リセット
			int leaderId = _field.fieldContext.characterManager.GetLeaderCharacter().NetworkId;
			// Every character goes idle with a reset face, and all but the leader also get
			// SetBrainRootNode. The leader id is read once before the loop.
			for(int i = 0, cnt = _field.fieldContext.characterManager.GetCharacterCount(); i < cnt; i++)
			{
				Character chara = _field.fieldContext.characterManager.GetCharacterByIndex(i);
				chara.SetIdle();
				chara.ResetFace();
				if(chara.NetworkId != leaderId)
				{
					chara.SetBrainRootNode();
				}
			}
			
			_field.StartLeaderIdle();

			_field.fieldContext.uiLogWindowController.Show(false);
			_field.uiCommon.screenShotButton.SetActive(false);

			if(_field.questEventPanel != null)
			{
				_field.questEventPanel.Hide();
			}
		}

		/// <summary>
		/// フルスクリーンメニュー終了
		/// </summary>
		private void StopFullScreenMenu(bool isSideMenu)
		{
			// Reverses StartFullScreenMenu: camera on with the field culling mask, bloom on,
			// shadows restored (ApplyShadowFar on a housing map, ApplyShadow elsewhere), every
			// character and action point active, and trigger effects shown.
			CameraManager.active = true;
			_field.SetCullingMask();

			//　ハウジングマップの状態を知る
			bool isHousingMode = _field.fieldContext.housingManager.IsActiveHousingMap( _field.fieldContext.mapManager.mapId );

			_field.fieldContext.mapManager.SetBloomEnabled(true);
			if(isHousingMode == true)
			{
				_field.saveData.configData.ApplyShadowFar(_field.fieldContext.mapManager);
			}
			else
			{
				_field.saveData.configData.ApplyShadow(_field.fieldContext.mapManager);
			}

	
			for(int i = 0, cnt = _field.fieldContext.characterManager.GetCharacterCount(); i < cnt; i++)
			{   
				Character chara = _field.fieldContext.characterManager.GetCharacterByIndex(i);
				chara.SetActive(true);
			}
			_field.fieldContext.actionPointManager.SetActiveAll(true);
			_field.fieldContext.triggerManager.SetEffectVisibleAll(true);

			// Characters are updated and loaded before being made visible and before leader input
			// returns.
			_field.UpdateCharacterAndLoad();
			_field.SetCharactersVisible(true);
			_field.leaderInput.SetEnabled(true);

			_field.fieldContext.uiField.stopFullScreen(isSideMenu);
			_field.uiCommon.stopFullScreen();
			_field.fieldContext.uiLogWindowController.Show(true);
		}
		
		/// <summary>
		/// Per-frame tail for full-screen states: packets, network and the state-error check.
		/// Characters are not updated here.
		/// </summary>
		private void UpdateFullScreenMenu()
		{
			_field.ReceivePacketNoStateChange();
			_field.UpdateNetwork();

			//ステートが変わったら終わる
			_field.ChangeStateError();
		}
		
		/// <summary>
		/// Push helpers push the state first, then set up the view. Pop helpers restore the view
		/// first, then pop, so the view changes while the menu state is still current.
		/// </summary>
		private void TransitionPushStateByFullScreenMenuMode(FieldState state)
		{
			_field.PushState(state);
			StartFullScreenMenu(false);
		}
		
		private void TransitionPushStateByFullScreenAndSideMenuMode(FieldState state)
		{
			_field.PushState(state);
			StartFullScreenMenu(true);
		}
		
		private void TransitionPopStateByFullScreenMenuMode()
		{
			StopFullScreenMenu(false);
			_field.PopState();
		}
		
		private void TransitionPopStateByFullScreenAndSideMenuMode()
		{
			StopFullScreenMenu(true);
			_field.PopState();
		}
		
		
		
		/// <summary>
		/// シンプルスクリーンメニュー開始
		/// </summary>
		private void StartSimpleScreenMenu(bool isSideMenu)
		{
			//　カメラスナップ表示の解除
			_field.fieldContext.uiField.CloseCameraSnapMenu ();
			// Lighter than the full-screen setup: camera, bloom, shadows and characters stay as
			// they are, and only camera snap, VR, UI roots, leader idle, log window, screenshot
			// button, shop banner and quest event panel change.
			_field.ChangeVRMode(FieldStereoCameraType.None);

			_field.fieldContext.uiField.startFullScreen(isSideMenu);
			_field.uiCommon.startFullScreen();

			_field.StartLeaderIdle();

			_field.fieldContext.uiLogWindowController.Show(false);
			_field.uiCommon.screenShotButton.SetActive(false);
			_field.fieldContext.uiField.uiShopBanner.StartCloseAnimation();

			if(_field.questEventPanel != null)
			{
				_field.questEventPanel.Hide();
			}
		}
		
		/// <summary>
		/// シンプルスクリーンメニュー終了
		/// </summary>
		private void StopSimpleScreenMenu(bool isSideMenu)
		{
			// Leader input is enabled on every simple pop.
			_field.leaderInput.SetEnabled(true);

			_field.fieldContext.uiField.stopFullScreen(isSideMenu);
			_field.uiCommon.stopFullScreen();
			_field.fieldContext.uiLogWindowController.Show(true);

			// The shop banner reopens only when exactly one side panel is open and active, the
			// banner is not already showing, and no group battle is active. With two side panels
			// stacked, for example, the banner stays closed.
			if ( _field.fieldContext.uiField.uiImproveSidePanel.GetPanelCount() == 1 && 
				_field.fieldContext.uiField.uiImproveSidePanel.IsActive() == true && 
				_field.fieldContext.uiField.uiShopBanner.IsActive() == false && 
				_field.fieldContext.groupBattleInfo.IsActive() == false )
            {
				_field.fieldContext.uiField.uiShopBanner.StartOpenAnimation ();
            }
		}
		
		/// <summary>
		/// Per-frame tail for simple overlays. Unlike UpdateFullScreenMenu, it also updates and
		/// loads characters, but only when ChangeStateError returns false.
		/// </summary>
		private void UpdateSimpleScreenMenu()
		{
			_field.ReceivePacketNoStateChange();
			_field.UpdateNetwork();
			
			//ステートが変わっていたら終了
			if(_field.ChangeStateError() == true)
				return;
			
			_field.UpdateCharacterAndLoad();
		}
		
		private void TransitionPushStateBySimpleScreenMenuMode(FieldState state)
		{
			_field.PushState(state);
			StartSimpleScreenMenu(false);
		}
		
		private void TransitionPushStateBySimpleScreenMenuAndSideMenuMode(FieldState state)
		{
			_field.PushState(state);
			StartSimpleScreenMenu(true);
		}
		
		private void TransitionPopStateBySimpleScreenMenuMode()
		{
			StopSimpleScreenMenu(false);
			_field.PopState();
		}
		
		private void TransitionPopStateBySimpleScreenMenuAndSideMenuMode()
		{
			StopSimpleScreenMenu(true);
			_field.PopState();
		}

		/// <summary>
		/// 重なり遷移
		/// </summary>
		private void UpdateOverlapMenu()
		{
			// Same steps as UpdateSimpleScreenMenu; the quest event states use it as their
			// per-frame tail.
			_field.ReceivePacketNoStateChange();
			_field.UpdateNetwork();
			
			//ステートが変わったら終わる
			if(_field.ChangeStateError() == true)
				return;

			_field.UpdateCharacterAndLoad();
		}
	}
}
