/*
 * Turns each server event the field receives into a change of local state, a call into whichever
 * menu is open, or both. Character events go to the CharacterManager, which they search in a fixed
 * order, and a rider is seated on its mount through CharacterRideController. Inventory, currency,
 * warehouse and save-data events overwrite or patch the shared UserData and SaveData before the
 * menus see them, so a menu reading that data in its handler already sees the new values. Each
 * menu handler runs only when its scene is non-null. One flag is held between calls: it marks a
 * finished group battle until OpenGroupBattleRanking consumes it.
 */
using System;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// フィールドで受けたサーバーのイベントの行き先: フィールド (FieldMain / FieldContext / UserData) に反映するか、
	/// そのイベントを待っている開いているメニューへ渡す。メニューが開いていなければ、そのメニュー向けのイベントは捨てる
	/// </summary>
	public class FieldNetworkReceiver
	{
		// 助っ人に決まってから呼んだプレイヤーのところへ移るまでの秒
		private const int AssistantMoveSeconds = 5;

		/// <summary>
		/// Owner of every piece of state this receiver reads or writes: scene list, field context,
		/// user data, save data and master data. It is set once in the constructor and never
		/// replaced.
		/// </summary>
		private FieldMain _field;
		/// <summary>
		/// Set when a group-battle ranking with a reward arrives while the ranking menu is closed.
		/// OpenGroupBattleRanking clears it, so the ranking screen opens at most once for each such
		/// event.
		/// </summary>
		private bool _groupBattleOver;

		public FieldNetworkReceiver(FieldMain field)
		{
			_field = field;
		}

		/// <summary>
		/// Every menu slot in this list is null while that menu is closed, and every forwarding
		/// call below checks for that before calling in.
		/// </summary>
		private FieldSceneList scenes
		{
			get { return _field.sceneList; }
		}

		/// <summary>
		/// Null before the field context has built its manager; the entrant handler and the lookup
		/// helper return early in that case.
		/// </summary>
		private CharacterManager characterManager
		{
			get { return _field.fieldContext.characterManager; }
		}

		/// <summary>
		/// A missing position from the server becomes the origin instead of throwing, so a
		/// character can still be created or moved.
		/// </summary>
		private static Vector3 ToVector3(Vector3Parameter p)
		{
			return p == null ? Vector3.zero : new Vector3(p.x, p.y, p.z);
		}

		// ---- 歩行: 参加・離脱・移動 ----
		public void OnRecvFieldEntrantEvent(EntrantCharacter entrantCharacter)
		{
			// Entrant events can arrive before the character manager exists; they are dropped
			// then, not queued.
			if (characterManager == null)
			{
				return;
			}
			FieldEntrantEvent e = entrantCharacter.entrant;
			Vector3 position = ToVector3(e.position);
			// An object already on the field is moved toward the new pose through the
			// interpolating setters, not created again; only unknown ids get a new character.
			Character character = FindFieldCharacter(e.objectId);
			if (character == null)
			{
				character = AddFieldCharacter(e, position);
				// 見た目の届かないキャラクターには読み込むモデルがない
				if (character != null && character.avatarData == null) character.useModelObject = false;
			}
			else
			{
				character.SetNextPosition(position);
				character.SetNextRotation(Quaternion.Euler(0.0f, e.rotationY, 0.0f));
			}
			// AddFieldCharacter can return null (for example, if a manager Add call returns null),
			// and nothing below may run for a missing character.
			if (character == null)
			{
				return;
			}
			// These flags are applied to both new and existing characters, so a repeated entrant
			// event also refreshes level, battle state and visibility.
			character.level = e.Level;
			character.ableToEnterBattle = e.ableToEnterBattle;
			character.inBattleForSymbol = e.isBattle;
			character.SetVisible(entrantCharacter.visible);
			// 騎獣は乗り手 (parentObjectId) を座席に乗せる
			if (e.objectType == ObjectType.Pet && e.parentObjectId != 0)
			{
				character.parentCharacterId = e.parentObjectId;
				AttachRide(characterManager.GetUserById(e.parentObjectId), character);
			}
		}

		// 乗り手を騎獣の座席 (master ride_coordinate) に乗せる: 騎乗のモーションは騎獣のモデルを読むときに付く。騎獣が null なら降ろして、乗り手のモデルを読み直す
		// (乗っていた騎獣がマップ移動で放されていれば、降ろしてから新しいマップの騎獣に乗せる: モデルは読み直さない。読み直すと乗り手と騎獣の両方の読み込みが座席の更新を登録する)
		private void AttachRide(Character rider, Character mount)
		{
			// Nothing to do in three cases: there is no rider; mount is null and the rider has no
			// controller (already on foot); or the controller is attached to a mount whose
			// NetworkId matches this one (already seated on it). Because of this check, reaching
			// the next block with a null mount means a controller exists to destroy.
			if (rider == null || (mount == null ? rider.rideController == null : rider.rideController != null && rider.rideController.IsRideAttached() && rider.rideController.GetRideMobCharacterId() == mount.NetworkId))
			{
				return;
			}
			// Tear down the controller when dismounting, or when it exists but is no longer
			// attached. A controller that is still attached to a different mount is kept and
			// reused below.
			if (mount == null || rider.rideController != null && !rider.rideController.IsRideAttached())
			{
				rider.rideController.Destroy();
				rider.rideController = null;
				if (mount == null)
				{
					// The model is destroyed only on a real dismount, so the rider is reloaded
					// without the riding motion. When the controller is dropped for a re-mount,
					// the model stays as it is.
					rider.DestroyModel();
				}
			}
			if (mount != null)
			{
				// The seat layout goes mount look id → avatar_pet record → ride-coordinate record.
				// A mount without avatar data, or either master row missing, ends the attach with
				// no seat.
				AvatarPetData pet = mount.avatarData != null ? _field.masterDatas.masterAvatarPetData.GetById(mount.avatarData.GetId()) : null;
				RideCoordinateData seats = pet != null ? _field.masterDatas.masterRideCoordinateData.GetById(pet.rideCoordId) : null;
				// Returning here leaves the rider unmounted. If the controller was destroyed just
				// above, the rider simply stays on foot.
				if (seats == null)
				{
					return;
				}
				if (rider.rideController == null)
				{
					rider.rideController = new CharacterRideController(rider);
				}
				// The controller is created only when missing, so switching directly between two
				// mounts keeps one controller and points it at the new mount.
				rider.rideController.AttachRide(mount, seats, true, true);
			}
		}

		private Character AddFieldCharacter(FieldEntrantEvent e, Vector3 position)
		{
			// Only a human look is turned into avatar data here. Other object types build their
			// own look below or pass null.
			ICharacterAvatarData avatarData = null;
			if (e.avatarLook != null && e.avatarLook.humanAvatar != null)
			{
				var humanAvatar = new HumanAvatarData();
				humanAvatar.FromPacket(e.avatarLook.humanAvatar);
				avatarData = new CharacterHumanAvatarData(humanAvatar);
			}
			// The object type picks the manager's add method; every branch passes the same
			// position, yaw and object id.
			switch (e.objectType)
			{
				case ObjectType.User:
					return characterManager.AddPerson(position, e.rotationY, e.objectId, avatarData, e.name);
				case ObjectType.FieldEnemy:
					// An enemy with a monster look and no human look is built from master monster
					// data. An enemy with a human look, or with no look, goes through the generic
					// overload.
					if (avatarData == null && e.avatarLook != null && e.avatarLook.monster != null)
					{
						return characterManager.AddFieldEnemy(position, e.rotationY, e.objectId, e.avatarLook.monster.monsterId, e.avatarLook.monster.monsterIndividuals,
							e.ableToEnterBattle, _field.masterDatas, _field.fieldContext.messageResource);
					}
					return characterManager.AddFieldEnemy(position, e.rotationY, e.objectId, avatarData, e.name, e.ableToEnterBattle);
				case ObjectType.NonPlayer:
				{
					// マップの NPC 表にある NPC は、そのスクリプトとメッセージを持つ
					Character npc = characterManager.AddFieldNPC(position, e.rotationY, e.objectId, avatarData, e.name);
					// The NPC master is looked up by the field object id, so an NPC whose id is
					// not in this map's table still appears, only without a script or messages.
					MapNpcData npcData = _field.fieldContext.mapObjectResource.masterNpcData.GetById(e.objectId);
					if (npcData != null)
					{
						npc.SetScriptPath(npcData.scriptName);
						npc.scriptId = npcData.scriptId;
						npc.LoadMessage();
					}
					return npc;
				}
				case ObjectType.Pet:
					// 騎獣はその見た目 (master avatar_pet) のモデルで、見た目の名前 (ride_open_look) を名乗る
					AvatarPetData pet = e.RideCharacterLook != null ? _field.masterDatas.masterAvatarPetData.GetById(e.RideCharacterLook.LookId) : null;
					RideOpenLookData look = pet != null ? _field.masterDatas.masterRideOpenLookData.GetById(pet.id) : null;
					// A pet gets a model built from the pet master only when it has no human look.
					// The animation group reuses the motion path, and skeleton and hit bone are
					// left empty.
					if (avatarData == null && pet != null)
					{
						CoordinateData coordData = new CoordinateData();
						coordData.id = pet.id;
						coordData.modelPath = pet.modelPath;
						coordData.texturePath = pet.texturePath;
						coordData.utilityTexturePath = pet.utilityTexturePath;
						coordData.motionPath = pet.motionPath;
						coordData.animationGroupPath = pet.motionPath;
						coordData.skeletonPath = string.Empty;
						coordData.hitBoneName = string.Empty;
						avatarData = new CharacterCoordinateAvatarData(pet.id, null, coordData);
					}
					// The server-given name wins; the look name is used only when the packet name
					// is null, and the name stays null when no look row exists.
					return characterManager.AddPetCharacter(position, e.rotationY, e.objectId, avatarData, e.name ?? (look != null ? look.name : null));
				default:
					// Any other object type still gets a character, so later move and leave events
					// for its id can find it.
					return characterManager.AddUnknownCharacter(position, e.rotationY, e.objectId, avatarData);
			}
		}

		/// <summary>
		/// Searches users and enemies, then NPCs, then pets, then unknown objects, and returns the
		/// first match. Each later step runs only if every earlier one found nothing.
		/// </summary>
		private Character FindFieldCharacter(int objectId)
		{
			if (characterManager == null)
			{
				return null;
			}
			Character character = characterManager.GetUserOrEnemyById(objectId);
			if (character == null)
			{
				character = characterManager.GetNonPlayerById(objectId);
			}
			if (character == null)
			{
				character = characterManager.GetPetById(objectId);
			}
			if (character == null)
			{
				character = characterManager.GetUnknownById(objectId);
			}
			return character;
		}

		/// <summary>
		/// A leave event for an id not on the field is ignored.
		/// </summary>
		public void OnRecvFieldLeavingEvent(FieldLeavingEvent packet)
		{
			Character character = FindFieldCharacter(packet.objectId);
			if (character != null)
			{
				characterManager.RemoveCharacter(character);
			}
		}

		public void OnRecvMoveEvent(MoveEvent packet)
		{
			Character character = FindFieldCharacter(packet.objectId);
			// Teleportation sets the position and rotation at once; every other mode hands the
			// target to the interpolating setters.
			if (character != null && packet.moveMode == MoveInterpolation.Teleportation)
			{
				// 瞬間移動 (入場したときの位置など): 歩かせずにそこへ置く
				character.Position = ToVector3(packet.position);
				character.Rotation = Quaternion.Euler(0.0f, packet.rotationY, 0.0f);
			}
			else if (character != null)
			{
				character.SetNextPosition(ToVector3(packet.position));
				character.SetNextRotation(Quaternion.Euler(0.0f, packet.rotationY, 0.0f));
				// Only Walk gives a walking motion; every other non-teleport mode, whatever it is,
				// plays Run.
				character.SetNextMotion(packet.moveMode == MoveInterpolation.Walk ? CharacterMotionStateType.Walk : CharacterMotionStateType.Run);
			}
		}

		public void OnRecvEntrantBattleChangedEvent(EntrantBattleChangedEvent packet)
		{
			Character character = FindFieldCharacter(packet.objectId);
			if (character != null)
			{
				character.inBattleForSymbol = packet.isBattle;
			}
		}

		public void OnRecvAbleToEnterBattleEvent(AbleToEnterBattleEvent packet)
		{
			Character character = FindFieldCharacter(packet.objectId);
			if (character != null)
			{
				character.ableToEnterBattle = packet.ableToEnterBattle;
			}
		}

		// フィールドから出された: 決闘メニューはマップ移動として扱う
		public void OnRecvExitFieldEvent()
		{
			// Forwarded only to an open duel menu; with no duel menu open the event has no effect.
			if (scenes.duelMenu != null)
			{
				scenes.duelMenu.OnRecvExitFieldEvent();
			}
		}

		public void OnRecvSoloModeEvent(SoloModeEvent packet)
		{
			// The solo-mode value from the server is stored directly as the channel type.
			_field.userData.channelType = packet.soloMode;
		}

		// ---- 戦闘 ----
		public void OnRecvBattleEntrantEvent(BattleEntrantEvent packet)
		{
			// Ignored outside battle or before the character manager exists.
			if (scenes.battle == null || characterManager == null)
			{
				return;
			}
			// 戦闘を始めたリーダーも体力はこのイベントで届く (前の戦闘で倒れていても、体力があれば起きている)
			Character character = scenes.battle.GetCharacterById(packet.objectId) ?? FindFieldCharacter(packet.objectId);
			if (character != null)
			{
				character.maxHitPoint = packet.maxHitPoint;
				character.SetHitPoint(packet.hitPoint);
				// Death is derived from HP, not from a flag in the packet: HP 0 gives dead, and HP
				// 5 of 120 revives a character that fell in an earlier battle.
				character.isDead = character.IsHitPointEmpty();
				// Called for found characters whether they were taken from the battle or from the
				// field.
				scenes.battle.AddCharacter(character);
			}
		}

		public void OnRecvBattleLeavingEvent(BattleLeavingEvent packet)
		{
			if (scenes.battle == null)
			{
				return;
			}
			// Only characters already in the battle can be removed; an id that is only on the
			// field is ignored.
			Character character = scenes.battle.GetCharacterById(packet.objectId);
			if (character != null)
			{
				scenes.battle.RemoveCharacter(character);
			}
		}

		// 戦闘の終わり: 敵が残っていなければ勝ち、残っていれば離脱
		public void OnRecvExitBattleEvent(ExitBattleEvent packet)
		{
			if (scenes.battle == null)
			{
				return;
			}
			// Win is the default. Any enemy still listed downgrades it to Escape, and a dead
			// current character overrides both with Lose.
			BattleResultType resultType = BattleResultType.Win;
			// Every entry is scanned, with no early exit. For example, two enemies left and the
			// current character alive gives Escape; no enemies left and the current character dead
			// gives Lose.
			for (int i = 0; i < scenes.battle.GetCharacterCount(); i++)
			{
				Character character = scenes.battle.GetCharacterByIndex(i);
				if (character != null && character.IsEnemy)
				{
					resultType = BattleResultType.Escape;
				}
			}
			Character current = scenes.battle.GetCurrentCharacter();
			if (current != null && current.isDead)
			{
				resultType = BattleResultType.Lose;
			}
			// The result is decided from local battle state only; this code reads nothing from the
			// exit packet.
			scenes.battle.Finish(resultType);
		}

		/// <summary>
		/// The events below that have empty bodies are accepted and have no effect on the field.
		/// </summary>
		public void OnRecvBattleSelectEvent(BattleSelectEvent packet) { }
		public void OnRecvActionEvent(ActionEvent packet)
		{
			if (scenes.battle != null)
			{
				// Actions are relayed only while a battle scene exists; otherwise they are
				// dropped.
				scenes.battle.OnRecvAction(packet);
			}
		}

		public void OnRecvActionFinishedEvent(ActionFinishedEvent packet)
		{
			if (scenes.battle != null)
			{
				scenes.battle.OnRecvActionFinished(packet);
			}
		}
		public void OnRecvRaidInformationEvent(RaidInformationEvent packet) { }
		public void OnRecvResurrectionChoicesEvent(ResurrectionChoicesEvent packet) { }
		public void OnRecvResurrectionChoicesReplyEvent(ResurrectionChoicesReplyEvent packet) { }

		// ---- ステータス・パーティ・チャット ----
		public void OnRecvStatusEvent(StatusEvent packet)
		{
			// A status packet without a player list leaves the save data untouched, leader index
			// included.
			if (packet.playerStatuses == null)
			{
				return;
			}
			// Slot i is filled from status i, up to the shorter of the two arrays. Three statuses
			// into four slots update slots 0 to 2 and leave slot 3 as it was.
			for (int i = 0; i < packet.playerStatuses.Length && i < _field.saveData.characterDatas.Length; i++)
			{
				CharacterData data = _field.saveData.characterDatas[i];
				data.id = packet.playerStatuses[i].characterId;
				data.name = packet.playerStatuses[i].name;
				// An existing status object is reused and refilled; one is allocated only for an
				// empty slot.
				if (data.status == null)
				{
					data.status = new CharacterStatus();
				}
				data.status.FromPacket(packet.playerStatuses[i]);
				// Each slot's id is also written into the party member list, so the party order
				// follows the packet order.
				_field.saveData.SetPartyMemberId(i, data.id);
				// The human look is replaced only when the packet carries one; otherwise the slot
				// keeps its previous look. The saved copy is refreshed from it as well.
				if (packet.playerStatuses[i].avatarLook != null && packet.playerStatuses[i].avatarLook.humanAvatar != null)
				{
					data.humanAvatar = new HumanAvatarData();
					data.humanAvatar.FromPacket(packet.playerStatuses[i].avatarLook.humanAvatar);
					data.saveHumanAvatar.FromAvatarData(data.humanAvatar);
				}
			}
			// Written after the loop, so the leader index refers to slots filled from this packet.
			_field.saveData.leaderCharacterIndex = packet.LeaderIndex;
		}

		public void OnRecvLevelUpEvent(LevelUpEvent packet)
		{
			Character character = FindFieldCharacter(packet.characterId);
			if (character != null)
			{
				// Only characters present on the field get the new base level.
				character.level = packet.afterBaseLevel;
			}
		}

		public void OnRecvChatEvent(ChatEvent packet)
		{
			// The timestamp comes from the local real-time clock at the moment of receipt.
			_field.AddChatData(packet.characterId, packet.name, packet.message, packet.chatType, packet.GmFlg, 0, Time.realtimeSinceStartup);
		}

		// 絆トーク: 通信簿が開いていればそこで順に取り出す
		public void OnRecvBondTalkEvent(BondTalkEvent packet)
		{
			// Talks are pushed in packet order; a missing list is ignored.
			if (packet.Talks == null)
			{
				return;
			}
			foreach (BondTalkParam talk in packet.Talks)
			{
				_field.userData.bondTalkParamData.PushData(talk);
			}
		}

		public void OnRecvLikeNotifyEvent(LikeNotifyEvent packet)
		{
			// The packet carries the total like points, which overwrite the stored amount instead
			// of being added to it.
			_field.userData.inventory.likePoint.money = packet.TotalPoint;
		}

		public void OnRecvPartyInfoEvent(PartyInfoEvent packet)
		{
			// Invite opens the join screen. Join and party-id info store the party id. Leave and
			// expulsion clear it only for the local player. Other types are ignored.
			switch (packet.Type)
			{
				case PartyNotifyType.Invite:
					_field.sceneDirector.TransitionPartyJoinMenuMode(packet.PlayerName, packet.PartyId);
					break;
				case PartyNotifyType.Join:
				case PartyNotifyType.InfoPartyId:
					_field.userData.currentPartyId = packet.PartyId;
					break;
				case PartyNotifyType.Leave:
				case PartyNotifyType.Expulsion:
					// The id in save slot 0 is compared with the leaving player, so another
					// member's departure keeps the local party id.
					if (packet.PlayerId == _field.saveData.characterDatas[0].id)
					{
						_field.userData.currentPartyId = 0;
					}
					break;
			}
		}

		public void OnRecvPartyMemberChangedEvent(PartyMemberChangedEvent packet)
		{
			// Only an empty member array clears the party id; a null array or a non-empty list
			// leaves it unchanged.
			if (packet.partyMembers != null && packet.partyMembers.Length == 0)
			{
				_field.userData.currentPartyId = 0;
			}
		}

		public void OnRecvPartyInviteEvent(PartyInviteEvent packet)
		{
			if (scenes.partyInviteMenu != null) scenes.partyInviteMenu.OnRecvPartyInviteEvent(packet);
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvPartyInviteEvent(packet);
		}

		public void OnRecvPartyJoinEvent(PartyJoinEvent packet)
		{
			if (scenes.partyJoinMenu != null) scenes.partyJoinMenu.OnRecvPartyJoinEvent(packet);
		}

		public void OnRecvPartyLeaveEvent(PartyLeaveEvent packet)
		{
			if (scenes.partyMenu != null) scenes.partyMenu.OnRecvPartyLeaveEvent(packet);
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvPartyLeaveEvent(packet);
		}

		public void OnRecvPartyListEvent(PartyListEvent packet)
		{
			if (scenes.partyMenu != null) scenes.partyMenu.OnRecvPartyListEvent(packet);
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvPartyListEvent(packet);
		}

		public void OnRecvMatchingStartEvent(MatchingStartEvent packet) { }
		public void OnRecvMatchingChangedEvent(MatchingChangedEvent packet) { }
		public void OnRecvMatchingResultEvent(MatchingResultEvent packet) { }

		public void OnRecvPartnerBuildStateEvent(PartnerBuildStateEvent packet)
		{
			// The partner is taken to be the last character slot; its status is looked up by that
			// slot's id and skipped if not found.
			CharacterStatus status = _field.saveData.GetCharacterStatus(_field.saveData.characterDatas[_field.saveData.characterDatas.Length - 1].id);
			if (status != null)
			{
				status.buildData.FromPacket(packet);
			}
			// The menu is told after the build data is updated and receives no packet, so it reads
			// the new state from save data.
			if (scenes.partnerBuildupMenu != null) scenes.partnerBuildupMenu.OnRecvPartnerBuildStateEvent();
		}

		// ---- 持ち物 ----
		public void OnRecvInventoryAllGetEvent(InventoryAllGetEvent packet)
		{
			Inventory inventory = _field.userData.inventory;
			// The bag is replaced with a new one before anything is filled, so a packet without
			// item data leaves an empty bag, not the old contents.
			inventory.bag = new ItemBag();
			if (packet.itemBag != null && packet.itemBag.itemDatas != null)
			{
				// 袋の中身をサーバーの状態で置き換える
				inventory.bag.FromPacket(packet.itemBag);
			}
			// All five currencies are overwritten with absolute values from the server.
			inventory.gold.money = packet.gold;
			inventory.gem.money = packet.gem;
			inventory.kariGold.money = packet.kariGold;
			inventory.casinoMedal.money = packet.casinoMedal;
			inventory.likePoint.money = packet.likePoint;
		}

		// 持ち物の増減を反映し、開いているメニューへ渡す
		public void OnRecvInventoryUpdateEvent(InventoryUpdateEvent packet)
		{
			// The inventory changes only when the update succeeded, but every open menu below is
			// notified either way so it can react to the error code.
			if (packet.responseCode == InventoryUpdateEvent.RESPONSE_CODE.NO_ERROR)
			{
				Inventory inventory = _field.userData.inventory;
				// Gains are applied before losses, then in-place changes. The change list is
				// applied as given, with no null check on the list holder.
				ApplyItems(packet.inventoryGet, inventory, 1);
				ApplyItems(packet.inventoryLose, inventory, -1);
				if (packet.inventoryChange.itemDatas != null)
				{
					foreach (ItemDataPacketParameter item in packet.inventoryChange.itemDatas)
					{
						inventory.bag.ChangeItem(item);
					}
				}
			}
			// The status menu receives the packet twice: once for item use and once for the ride
			// menu.
			if (scenes.statusMenu != null) { scenes.statusMenu.OnRecvInventoryUpdateEventForItemUse(packet); scenes.statusMenu.OnRecvInventoryUpdateEventForRideMenu(packet); }
			if (scenes.skillMenu != null) scenes.skillMenu.OnRecvInventoryUpdateEvent(packet);
			if (scenes.partnerPresentMenu != null) scenes.partnerPresentMenu.OnRecvInventoryUpdateEvent(packet);
			if (scenes.questReward != null) scenes.questReward.OnRecvInventoryUpdateEventForQuestReward(packet);
			if (scenes.questMenu != null) scenes.questMenu.OnRecvInventoryUpdateEventForQuestReward(packet);
			if (scenes.harvestTutorial != null) scenes.harvestTutorial.OnRecvInventoryUpdateEventForQuestReward(packet);
			if (scenes.avatarTutorial != null) scenes.avatarTutorial.OnRecvInventoryUpdateEventForQuestReward(packet);
			if (scenes.npcShopMenu != null) scenes.npcShopMenu.OnRecvInventoryUpdateEventForQuestReward(packet);
			if (scenes.groupBattleRankingMenu != null) scenes.groupBattleRankingMenu.OnRecvInventoryUpdateEventForQuestReward(packet);
			if (scenes.groupFinderPopupMenu != null) scenes.groupFinderPopupMenu.OnRecvInventoryUpdateEventForItemUse(packet);
			if (scenes.tradeOPCMenuMain != null) scenes.tradeOPCMenuMain.OnRecvInventoryUpdateEventForDealing(packet);
			if (scenes.presentBoxMenu != null) scenes.presentBoxMenu.OnRecvInventoryUpdateEventForRecieveDelivery(packet);
			if (scenes.boxGachaMenu != null) scenes.boxGachaMenu.OnRecvInventoryUpdateEventForBoxGacha(packet);
			if (scenes.housingEditMode != null) scenes.housingEditMode.OnRecvInventoryUpdateEvent(packet);
			if (scenes.housingMenu != null) scenes.housingMenu.OnRecvInventoryUpdateEvent(packet);
			if (scenes.roulette != null) scenes.roulette.OnRecvInventoryUpdateEvent(packet);
			if (scenes.blackjack != null) scenes.blackjack.OnRecvInventoryUpdateEvent(packet);
			if (scenes.mining != null) scenes.mining.OnRecvInventoryUpdateEvent(packet);
			if (scenes.rideHarvest != null) scenes.rideHarvest.OnRecvInventoryUpdateEvent(packet);
			if (scenes.gachaTutorial != null) scenes.gachaTutorial.OnRecvInventoryUpdateEventForQuestReward(packet);
			if (scenes.tradeMenu != null) scenes.tradeMenu.OnRecvInventoryUpdateEvent(packet);
			if (scenes.itemMenu != null) scenes.itemMenu.OnRecvInventoryUpdateEventForItemUse(packet);
			if (scenes.itemSynthesisMenu != null) scenes.itemSynthesisMenu.OnRecvInventoryUpdateEvent(packet);
			// Storage-type updates are also reported to the warehouse manager, with success taken
			// from the same response code.
			if (packet.tradeType == TradeType.Storage) OnResItemStorage(packet.responseCode == InventoryUpdateEvent.RESPONSE_CODE.NO_ERROR, packet);
		}

		/// <summary>
		/// Sign +1 adds each item and each currency; sign -1 removes each item by unique id and
		/// stack size and subtracts each currency. With 1000 gold and a trade of 300, a gain gives
		/// 1300 and a loss gives 700.
		/// </summary>
		private static void ApplyItems(TradePacketParameter trade, Inventory inventory, int sign)
		{
			if (trade == null)
			{
				return;
			}
			if (trade.itemDatas != null)
			{
				foreach (ItemDataPacketParameter item in trade.itemDatas)
				{
					// Only the sign's direction matters for items; the currencies are multiplied
					// by the sign itself.
					if (sign > 0)
					{
						inventory.bag.AddItem(item);
					}
					else
					{
						inventory.bag.RemoveItemWithStack(item.itemUniqueId, item.itemStack);
					}
				}
			}
			// Currencies change even when the trade carries no items.
			inventory.gold.money += sign * trade.gold;
			inventory.gem.money += sign * trade.gem;
			inventory.kariGold.money += sign * trade.kariGold;
			inventory.casinoMedal.money += sign * trade.casinoMedal;
			inventory.likePoint.money += sign * trade.likePoint;
		}

		public void OnRecvDresserItemListEvent(ItemDresserListEvent packet)
		{
			if (scenes.statusMenu != null) scenes.statusMenu.OnRecvDresserItemListEvent(packet);
		}

		public void OnRecvItemDresserMoveEvent(ItemDresserMoveEvent packet)
		{
			if (scenes.dresserMenu != null) scenes.dresserMenu.OnRecvItemDresserMoveEvent(packet);
		}

		public void OnRecvItemPropertyEvent(ItemPropertyEvent packet)
		{
			// A failed result or a missing list leaves the bag untouched.
			if (!packet.Result || packet.Items == null)
			{
				return;
			}
			foreach (ItemDataPacketParameter item in packet.Items)
			{
				_field.userData.inventory.bag.ChangeItem(item);
			}
		}

		public void OnRecvComposeListEvent(ComposeListEvent packet)
		{
			// The stored compose slots are refilled from the packet before the synthesis menu, if
			// open, is told.
			_field.userData.composeSlotList.FromPacket(packet);
			if (scenes.itemSynthesisMenu != null) scenes.itemSynthesisMenu.OnRecvComposeListEvent(packet);
		}

		public void OnRecvComposeStartEvent(ComposeStartEvent packet) { }
		public void OnRecvComposeCancelEvent(ComposeCancelEvent packet)
		{
			if (scenes.itemSynthesisMenu != null) scenes.itemSynthesisMenu.OnRecvComposeCancelEvent(packet);
		}
		public void OnRecvRecipeListEvent(RecipeListEvent packet)
		{
			if (scenes.itemSynthesisMenu != null) scenes.itemSynthesisMenu.OnRecvRecipeListEvent(packet);
		}

		public void OnRecvTradeEvent(TradeEvent packet)
		{
			// Only the first open menu among quest reward, quest menu and NPC shop receives the
			// trade, in that order. With none of them open, the trade menu is opened with the
			// packet.
			if (scenes.questReward != null) { scenes.questReward.OnRecvTradeEventForQuestReward(packet); return; }
			if (scenes.questMenu != null) { scenes.questMenu.OnRecvTradeEventForQuestReward(packet); return; }
			if (scenes.npcShopMenu != null) { scenes.npcShopMenu.OnRecvTradeEventForQuestReward(packet); return; }
			_field.sceneDirector.TransitionTradeMenuMode(packet);
		}

		public void OnRecvNpcShopChargeEvent(NpcShopChargeEvent packet)
		{
			if (scenes.npcShopMenu != null) scenes.npcShopMenu.OnRecvNpcShopChargeEvent(packet);
		}

		// ---- 倉庫 ----
		public void OnItemStorageNumEvent(ItemStorageNumEvent packet)
		{
			// Warehouse counts and limits are stored only on success, but the manager hears about
			// the result in both cases.
			if (packet.Result)
			{
				ItemWarehouse warehouse = _field.userData.warehouse;
				warehouse.SetItemCount(packet.ItemNum);
				warehouse.SetAllItemCount(packet.AllItemNum);
				warehouse.SetMaxNum(packet.MaxNum);
				warehouse.SetFreeMaxNum(packet.FreeMaxNum);
				warehouse.SetPaidMaxNum(packet.PaidMaxNum);
				warehouse.SetPaidLimitNum(packet.PaidLimitNum);
			}
			OnResItemStorage(packet.Result, packet);
		}

		public void OnItemStorageListPageEvent(ItemStorageListPageEvent packet)
		{
			if (packet.Result)
			{
				// A missing list is treated as empty, which resizes the warehouse page to zero.
				ItemDataPacketParameter[] items = packet.Items ?? new ItemDataPacketParameter[0];
				ItemWarehouse warehouse = _field.userData.warehouse;
				// The warehouse is sized to the page before filling, so slot i holds item i and
				// earlier contents beyond that size are dropped.
				warehouse.Resize(items.Length);
				for (int i = 0; i < items.Length; i++)
				{
					warehouse.SetItem(i, items[i]);
				}
			}
			OnResItemStorage(packet.Result, packet);
		}

		/// <summary>
		/// Storage results are reported only while a warehouse manager exists; otherwise they are
		/// dropped.
		/// </summary>
		private void OnResItemStorage(bool success, EventPacketBase packet)
		{
			if (_field.fieldContext.warehouseManager != null)
			{
				_field.fieldContext.warehouseManager.OnResItemStorage(success, packet);
			}
		}

		// ---- プレゼント ----
		public void OnRecvDeliveryBoxEvent(ReferenceDeliveryBoxEvent packet)
		{
			// The present box is refilled before the present-box menu, if open, is told.
			_field.userData.presentBox.FromPacket(packet);
			if (scenes.presentBoxMenu != null) scenes.presentBoxMenu.OnRecvDeliveryBoxEvent(packet);
		}

		public void OnRecvNumberDeliveryBoxEvent(NumberDeliveryBoxEvent packet)
		{
			// Only the stored present box changes here; no menu is notified.
			_field.userData.presentBox.FromPacket(packet);
		}

		public void OnRecvSurpriseItemPresentInfoEvent(SurpriseItemPresentInfoEvent packet)
		{
			// Surprise presents are queued only while the list exists; otherwise they are dropped.
			if (_field.surpriseItemPresentList != null)
			{
				_field.surpriseItemPresentList.Add(packet);
			}
		}

		public void OnRecvCouponAllGetEvent(CouponAllGetEvent packet) { }

		// ---- ステータスメニュー・職業・気分 ----
		public void OnRecvJobListEvent(JobListEvent packet)
		{
			if (scenes.statusMenu != null) scenes.statusMenu.OnRecvJobListEvent(packet);
			// Both the status menu and the job change menu get the job list when open.
			if (scenes.jobChangeMenu != null) scenes.jobChangeMenu.OnRecvJobListEvent(packet);
		}

		public void OnRecvPossibleJobQuestListEvent(PossibleJobQuestListEvent packet)
		{
			if (scenes.jobChangeMenu != null) scenes.jobChangeMenu.OnRecvPossibleJobQuestListEvent(packet);
		}

		public void OnRecvQuestOperationEvent(QuestOperationEvent packet)
		{
			if (scenes.jobChangeMenu != null) scenes.jobChangeMenu.OnRecvQuestOperationEvent(packet);
		}

		public void OnRecvMyMoodEvent(MyMoodEvent packet)
		{
			if (scenes.statusMenu != null) scenes.statusMenu.OnRecvMyMoodEvent(packet);
		}

		public void OnRecvOtherMoodEvent(OtherMoodEvent packet)
		{
			if (scenes.statusMenu != null) scenes.statusMenu.OnRecvOtherMoodEvent(packet);
			if (scenes.targetOPCMenu != null) scenes.targetOPCMenu.OnRecvOtherMoodEvent(packet);
		}

		public void OnRecvEquipTemplate(EquipTemplateEvent packet)
		{
			if (scenes.statusMenu != null) scenes.statusMenu.OnRecvEquipTemplate(packet);
		}

		public void OnRecvCharacterRideEvent(CharacterRideEvent packet)
		{
			// The ride list is refreshed for every operation before the operation-specific
			// handling below.
			_field.userData.rideList.FromPacket(packet);
			// リーダーの乗った騎獣 (0: 降りた)、騎乗中に届いた採取の内容 (採取ボタンは FieldMain.UpdateRideHarvest)
			if (packet.Operation == CharacterRideOperationCode.RidingInfo)
			{
				// A mount object id of 0 passes a null mount, which dismounts the leader; any
				// other id is looked up among pets.
				AttachRide(_field.GetLeaderCharacter(), packet.RideCharacterObjectId != 0 ? characterManager.GetPetById(packet.RideCharacterObjectId) : null);
			}
			else if (packet.Operation == CharacterRideOperationCode.RideCharacterHarvestInfo)
			{
				// Harvest details are kept on FieldMain for other code to read.
				_field.rideHarvestInfo.FromPacket(packet);
			}
			if (scenes.statusMenu != null) scenes.statusMenu.OnRecvCharacterRideEvent(packet);
			if (scenes.rideStart != null) scenes.rideStart.OnRecvCharacterRideEvent(packet);
			if (scenes.rideHarvest != null) scenes.rideHarvest.OnRecvCharacterRideEvent(packet);
		}

		// サーバーの進行データ: フラグと受注クエスト (1件 = ID 4byte、バージョン 4byte、進捗 QuestDataSize byte) を作り直す
		public void OnRecvStoryProgressEvent(StoryProgressEvent packet)
		{
			SaveData saveData = _field.saveData;
			// Flags and quest offers are recreated empty before copying, so anything the packet
			// lacks reads as zero or as a default quest.
			saveData.flags = new byte[SaveData.FlagsMax];
			saveData.offerQuests = new OfferQuestData[SaveData.QuestOfferMax];
			StoryProgressPacket progress = packet.storyProgress;
			if (progress != null && progress.flags != null)
			{
				// At most FlagsMax bytes are copied. A shorter flag array leaves the tail zero,
				// and a longer one is cut off.
				System.Array.Copy(progress.flags, saveData.flags, System.Math.Min(progress.flags.Length, SaveData.FlagsMax));
			}
			// Record i starts at byte i × (8 + QuestDataSize). Each record holds an int quest id,
			// an int version at +4, and QuestDataSize bytes of progress at +8.
			for (int i = 0, offset = 0; i < SaveData.QuestOfferMax; i++, offset += 8 + SaveData.QuestDataSize)
			{
				OfferQuestData quest = new OfferQuestData();
				// A record is read only when all of it fits inside the array; a truncated last
				// record and every slot past the data keep the default quest.
				if (progress != null && progress.offerQuests != null && offset + 8 + SaveData.QuestDataSize <= progress.offerQuests.Length)
				{
					quest.questId = ByteArrayInputStream.ReadInt(progress.offerQuests, offset);
					quest.version = ByteArrayInputStream.ReadInt(progress.offerQuests, offset + 4);
					System.Array.Copy(progress.offerQuests, offset + 8, quest.data, 0, SaveData.QuestDataSize);
				}
				// Every slot up to QuestOfferMax gets a quest object, whether or not data was read
				// for it.
				saveData.offerQuests[i] = quest;
			}
		}
		public void OnRecvScenarioInputEvent(ScenarioInputEvent packet) { }
		public void OnRecvCheckUserCourceEvent(CheckUserCourceEvent packet) { }
		/// <summary>
		/// The collected stamp ids replace the usable stamp set.
		/// </summary>
		public void OnRecvCollectedStampEvent(CollectedStampEvent packet) { _field.userData.usableStampData.SetUsableStampIds(packet.StampIdList); }
		public void OnRecvNpcPcEvent(NpcPcEvent packet) { }

		// ---- 鍛冶・パートナー育成 ----
		public void OnRecvBuildUpEvent(BuildUpEvent packet)
		{
			// The item diff is applied before the blacksmith menu, if open, is told, so the menu
			// sees the new bag.
			ApplyDiff(packet.ChangeItems);
			if (scenes.blackSmith != null) scenes.blackSmith.OnRecvBuildUpEvent(packet);
		}

		/// <summary>
		/// Applies a server diff in three steps: gains, then losses, then in-place changes. A null
		/// diff, or a null part of one, leaves that part of the inventory untouched.
		/// </summary>
		private void ApplyDiff(InventoryDiffPacketParameter diff)
		{
			if (diff == null)
			{
				return;
			}
			Inventory inventory = _field.userData.inventory;
			ApplyItems(diff.ItemGet, inventory, 1);
			ApplyItems(diff.ItemLose, inventory, -1);
			if (diff.ItemChange != null && diff.ItemChange.itemDatas != null)
			{
				foreach (ItemDataPacketParameter item in diff.ItemChange.itemDatas)
				{
					inventory.bag.ChangeItem(item);
				}
			}
		}
		/// <summary>
		/// Only the limit break changes the bag here; the awaken and jewel events below go to the
		/// blacksmith menu only.
		/// </summary>
		public void OnRecvLimitBreakEvent(EquipLevelLimitBreakEvent packet) { ApplyDiff(packet.ChangeItems); if (scenes.blackSmith != null) scenes.blackSmith.OnRecvLimitBreakEvent(packet); }
		public void OnRecvEquipAwakenEvent(EquipAwakenEvent packet) { if (scenes.blackSmith != null) scenes.blackSmith.OnRecvEquipAwakenEvent(packet); }
		public void OnRecvOpenJewelAttachmentEvent(OpenJewelAttachmentEvent packet) { if (scenes.blackSmith != null) scenes.blackSmith.OnRecvOpenJewelAttachmentEvent(packet); }
		public void OnRecvSetJewelEvent(SetJewelEvent packet) { if (scenes.blackSmith != null) scenes.blackSmith.OnRecvSetJewelEvent(packet); }
		public void OnRecvRefiningJewelEvent(RefiningJewelEvent packet) { if (scenes.blackSmith != null) scenes.blackSmith.OnRecvRefiningJewelEvent(packet); }
		public void OnRecvRefiningJewelSuccessRateEvent(RefiningJewelSuccessRateEvent packet) { }
		// 強化で使った素材を鞄から除き (個数の変わったものは新しい個数に), メニューへ渡す
		public void OnRecvPartnerBuildUpEvent(PartnerBuildUpEvent packet)
		{
			ItemBag bag = _field.userData.inventory.bag;
			// Changed items are updated first, then lost items are removed by unique id as whole
			// entries, without using a stack count.
			if (packet.ChangeItem != null) foreach (ItemDataPacketParameter item in packet.ChangeItem) bag.ChangeItem(item);
			if (packet.LoseItem != null) foreach (ItemDataPacketParameter item in packet.LoseItem) bag.RemoveItem(item.itemUniqueId);
			if (scenes.partnerBuildupMenu != null) scenes.partnerBuildupMenu.OnRecvPartnerBuildUpEvent(packet);
		}
		public void OnRecvPartnerBuildResetEvent(PartnerBuildResetEvent packet)
		{
			if (scenes.partnerBuildupMenu != null) scenes.partnerBuildupMenu.OnRecvPartnerBuildResetEvent(packet);
		}
		public void OnRecvPartnerLimitBreakEvent(PartnerBuildUpLimitBreakEvent packet)
		{
			ItemBag bag = _field.userData.inventory.bag;
			if (packet.ChangeItem != null) foreach (ItemDataPacketParameter item in packet.ChangeItem) bag.ChangeItem(item);
			if (packet.LoseItem != null) foreach (ItemDataPacketParameter item in packet.LoseItem) bag.RemoveItem(item.itemUniqueId);
			if (scenes.partnerBuildupMenu != null) scenes.partnerBuildupMenu.OnRecvPartnerLimitBreakEvent(packet);
		}
		public void OnRecvPartnerFavorAbilityEvent(PartnerFavorAbilityEvent packet)
		{
			// Favorability is overwritten with the rate from the packet; the present menu receives
			// no packet and reads the new value from save data.
			_field.saveData.GetPartner().favorability = packet.FavorAbilityRate;
			if (scenes.partnerPresentMenu != null) scenes.partnerPresentMenu.OnRecvPartnerFavorAbilityEvent();
		}
		public void OnRecvPartnerActionsEvent(PartnerActionsEvent packet) { }
		public void OnRecvManyPartnerActionsEvent(ManyPartnerActionsEvent packet) { }
		public void OnRecvPartnerActionsBigDataEvent(PartnerActionsBigDataEvent packet) { }

		// ---- バザー ----
		public void OnRecvBazarAccessEvent(BazarAccessEvent packet) { }
		public void OnRecvBazarPersonalExhibitionEvent(BazarPersonalExhibitionEvent packet) { if (scenes.marketMenu != null) scenes.marketMenu.OnRecvBazarPersonalExhibitionEvent(packet); }
		public void OnRecvBazarTradeInPriceEvent(BazarTradeInPriceEvent packet) { if (scenes.marketMenu != null) scenes.marketMenu.OnRecvBazarTradeInPriceEvent(packet); }
		public void OnRecvBazarTradeInEvent(BazarTradeInEvent packet) { if (scenes.marketMenu != null) scenes.marketMenu.OnRecvBazarTradeInEvent(packet); }
		/// <summary>
		/// On every bazaar fix event below, the diff is applied only on success, while the market
		/// menu, if open, is told about every outcome.
		/// </summary>
		public void OnRecvBazarTradeInFixEvent(BazarTradeInFixEvent packet) { if (packet.result == BazarTradeInFixEvent.BazarResultCode.Success) ApplyDiff(packet.DiffPacket); if (scenes.marketMenu != null) scenes.marketMenu.OnRecvBazarTradeInFixEvent(packet); }
		public void OnRecvBazarExhibitItemEvent(BazarExhibitItemEvent packet) { if (scenes.marketMenu != null) scenes.marketMenu.OnRecvBazarExhibitItemEvent(packet); }
		public void OnRecvBazarExhibitItemFixEvent(BazarExhibitItemFixEvent packet) { if (packet.result == BazarExhibitItemFixEvent.BazarResultCode.Success) ApplyDiff(packet.DiffPacket); if (scenes.marketMenu != null) scenes.marketMenu.OnRecvBazarExhibitItemFixEvent(packet); }
		public void OnRecvBazarExhibitCancelEvent(BazarExhibitCancelEvent packet) { if (scenes.marketMenu != null) scenes.marketMenu.OnRecvBazarExhibitCancelEvent(packet); }
		public void OnRecvBazarExhibitCancelFixEvent(BazarExhibitCancelFixEvent packet) { if (packet.result == BazarExhibitCancelFixEvent.BazarResultCode.Success) ApplyDiff(packet.DiffPacket); if (scenes.marketMenu != null) scenes.marketMenu.OnRecvBazarExhibitCancelFixEvent(packet); }
		public void OnRecvBazarSearchItemEvent(BazarSearchItemEvent packet) { if (scenes.marketMenu != null) scenes.marketMenu.OnRecvBazarSearchItemEvent(packet); }
		public void OnRecvBazarExhibitBuyEvent(BazarExhibitBuyEvent packet) { if (scenes.marketMenu != null) scenes.marketMenu.OnRecvBazarExhibitBuyEvent(packet); }
		/// <summary>
		/// Same pattern with the diff named InventoryDiff: the bag changes only on success, and the
		/// menu is told either way.
		/// </summary>
		public void OnRecvBazarExhibitBuyFixEvent(BazarExhibitBuyFixEvent packet)
		{
			if (packet.result == BazarExhibitBuyFixEvent.BazarResultCode.Success) ApplyDiff(packet.InventoryDiff);
			if (scenes.marketMenu != null) scenes.marketMenu.OnRecvBazarExhibitBuyFixEvent(packet);
		}
		public void OnRecvBazarCollectSoldPriceEvent(BazarCollectSoldPriceEvent packet) { if (scenes.marketMenu != null) scenes.marketMenu.OnRecvBazarCollectSoldPriceEvent(packet); }
		public void OnRecvBazarCollectSoldPriceFixEvent(BazarCollectSoldPriceFixEvent packet) { if (packet.Result == BazarCollectSoldPriceFixEvent.BazarResultCode.Success) ApplyDiff(packet.InventoryDiff); if (scenes.marketMenu != null) scenes.marketMenu.OnRecvBazarCollectSoldPriceFixEvent(packet); }

		// ---- 絆 ----
		public void OnRecvBondCreateEvent(BondCreateEvent packet)
		{
			if (scenes.bondCreateMenu != null) scenes.bondCreateMenu.OnRecvBondCreateEvent(packet);
		}

		public void OnRecvBondConfirmEvent(BondConfirmEvent packet)
		{
			// A confirmation goes to both the auto-recruitment and the invite-accept menus when
			// they are open.
			if (scenes.bondAutoRecruitmentMenu != null) scenes.bondAutoRecruitmentMenu.OnRecvBondConfirmEvent(packet);
			if (scenes.bondAcceptInviteMenu != null) scenes.bondAcceptInviteMenu.OnRecvBondConfirmEvent(packet);
		}

		public void OnRecvBondInviteResponseEvent(BondInviteResponseEvent packet)
		{
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvBondInviteResponseEvent(packet);
			if (scenes.bondInviteMenu != null) scenes.bondInviteMenu.OnRecvBondInviteResponseEvent(packet);
		}

		public void OnRecvBondMyListEvent(BondMyListEvent packet)
		{
			if (scenes.statusMenu != null) scenes.statusMenu.OnRecvBondMyListEvent(packet);
			if (scenes.bondMenu != null) scenes.bondMenu.OnRecvBondMyListEvent(packet);
			if (scenes.bondAutoRecruitmentMenu != null) scenes.bondAutoRecruitmentMenu.OnRecvBondMyListEvent(packet);
			// The list is forwarded to every open menu among the status, bond, auto-recruitment
			// and community menus.
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvBondMyListEvent(packet);
		}

		public void OnRecvBondDetailEvent(BondDetailEvent packet)
		{
			if (scenes.bondMenu != null) scenes.bondMenu.OnRecvBondDetailEvent(packet);
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvBondDetailEvent(packet);
		}

		public void OnRecvBondChangeActiveEvent(BondChangeActiveEvent packet)
		{
			if (scenes.bondMenu != null) scenes.bondMenu.OnRecvBondChangeActiveEvent(packet);
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvBondChangeActiveEvent(packet);
		}

		public void OnRecvBondLeaveEvent(BondLeaveEvent packet)
		{
			if (scenes.bondMenu != null) scenes.bondMenu.OnRecvBondLeaveEvent(packet);
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvBondLeaveEvent(packet);
		}

		public void OnRecvBondModifyRoleEvent(BondModifyRoleEvent packet)
		{
			if (scenes.bondMenu != null) scenes.bondMenu.OnRecvBondModifyRoleEvent(packet);
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvBondModifyRoleEvent(packet);
		}

		public void OnRecvBondExplusionEvent(BondExplusionEvent packet)
		{
			if (scenes.bondMenu != null) scenes.bondMenu.OnRecvBondExplusionEvent(packet);
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvBondExplusionEvent(packet);
		}

		public void OnRecvBondNoteMessageListEvent(BondNoteMessageListEvent packet)
		{
			if (scenes.bondMenu != null) scenes.bondMenu.OnRecvBondNoteMessageListEvent(packet);
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvBondNoteMessageListEvent(packet);
		}

		public void OnRecvBondApplicationReferenceEvent(BondApplicationReferenceEvent packet)
		{
			if (scenes.bondMenu != null) scenes.bondMenu.OnRecvBondApplicationReferenceEvent(packet);
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvBondApplicationReferenceEvent(packet);
		}

		public void OnRecvBondApplicationApprovalEvent(BondApplicationApprovalEvent packet)
		{
			if (scenes.bondMenu != null) scenes.bondMenu.OnRecvBondApplicationApprovalEvent(packet);
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvBondApplicationApprovalEvent(packet);
		}

		public void OnRecvBondRecruitmentEvent(BondRecruitmentEvent packet)
		{
			if (scenes.bondMenu != null) scenes.bondMenu.OnRecvBondRecruitmentEvent(packet);
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvBondRecruitmentEvent(packet);
		}

		public void OnRecvBondContributionEvent(BondContributionInfoEvent packet)
		{
			if (scenes.bondCreateMenu != null) scenes.bondCreateMenu.OnRecvBondContributionEvent(packet);
			if (scenes.bondMenu != null) scenes.bondMenu.OnRecvBondContributionEvent(packet);
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvBondContributionEvent(packet);
		}

		public void OnRecvBondLevelUpEvent(BondContributionEvent packet)
		{
			if (scenes.bondCreateMenu != null) scenes.bondCreateMenu.OnRecvBondLevelUpEvent(packet);
			if (scenes.bondMenu != null) scenes.bondMenu.OnRecvBondLevelUpEvent(packet);
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvBondLevelUpEvent(packet);
		}

		public void OnRecvBondDonationPointEvent(BondDonationPointEvent packet)
		{
			if (scenes.bondCreateMenu != null) scenes.bondCreateMenu.OnRecvBondDonationPointEvent(packet);
			if (scenes.bondMenu != null) scenes.bondMenu.OnRecvBondDonationPointEvent(packet);
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvBondDonationPointEvent(packet);
		}

		public void OnRecvAutoBondInviteEvent(AutoBondInviteEvent packet)
		{
			if (scenes.bondAutoRecruitmentMenu != null) scenes.bondAutoRecruitmentMenu.OnRecvAutoBondInviteEvent(packet);
		}

		// 他のプレイヤーからの絆への招待: 受ける側の画面を開く (その画面で答えている間の招待は開かない)
		public void OnRecvBondInviteEvent(BondInviteEvent packet)
		{
			// While the accept screen is open, further invites are dropped, not queued.
			if (scenes.bondAcceptInviteMenu == null) _field.sceneDirector.AcceptInviteBondFromOPC(packet.BondID, packet.BondName);
		}

		public void OnRecvBondExtendEvent(BondExtendEvent packet) { }
		public void OnRecvBondGetActiveEvent(BondGetActiveEvent packet)
		{
			// The active bond id and role are replaced from the server.
			_field.userData.activeBondData.Set(packet.BondID, packet.Role);
			_field.userData.receivedActiveBondName = false;	// 絆が変わった: 名前は次に状態を開くとき取り直す
		}
		public void OnRecvBondBuffListEvent(BondBuffListEvent packet) { }
		public void OnRecvBondApplicationEvent(BondApplicationEvent packet) { }
		public void OnRecvBondRecruitmentReferenceEvent(BondRecruitmentReferenceEvent packet) { }
		public void OnRecvBondTalkPushNoticeEvent(BondNoteMessageInfoEvent packet)
		{
			if (packet.Talk != null)
			{
				// A notice without a talk is ignored.
				_field.userData.bondTalkParamData.PushData(packet.Talk);
			}
		}

		// ---- フレンド ----
		public void OnRecvFriendDifferenceEvent(FriendDifferenceEvent packet)
		{
			// The friend entry is updated on success before any menu is told, for every request
			// type.
			if (packet.Response == FriendResponse.Success && packet.Friend != null)
			{
				_field.userData.friendListData.UpdateFriend(packet.Friend);
			}
			// Attract results go to the registration side. Every other request type is treated as
			// a refusal result and goes to the community and friend list menus.
			if (packet.Request == FriendRequest.Attract)
			{
				if (scenes.friendRegist != null) scenes.friendRegist.OnRecvFriendDifferenceEventForEstablishment(packet);
				if (scenes.communityMenu != null) scenes.communityMenu.OnRecvFriendDifferenceEventForEstablishment(packet);
				// 他のプレイヤーからの申請: フォローされた知らせを出す
				if (packet.Response == FriendResponse.Success && packet.Friend != null && packet.Friend.BaseParam.State == FriendState.Follower)
				{
					_field.sceneDirector.TransitionCommunityComfirmFollower(new CommunityFollowerInfo { partnerId = packet.Friend.BaseParam.PartnerId, name = packet.Friend.BaseParam.Name });
				}
			}
			else
			{
				if (scenes.communityMenu != null) scenes.communityMenu.OnRecvFriendDifferenceEventForRefused(packet);
				if (scenes.friendListMenu != null) scenes.friendListMenu.OnRecvFriendDifferenceEventForRefused(packet);
			}
		}

		public void OnRecvFriendRefusalEvent(FriendRefusalEvent packet)
		{
			// Each request type has its own set of target menus; request types not listed are
			// ignored.
			switch (packet.Request)
			{
				case FriendRequest.Attract:
					if (scenes.friendRegist != null) scenes.friendRegist.OnRecvFriendRefusalEventForAttract(packet);
					if (scenes.communityMenu != null) scenes.communityMenu.OnRecvFriendRefusalEventForAttract(packet);
					break;
				case FriendRequest.Relation:
					if (scenes.communityMenu != null) scenes.communityMenu.OnRecvFriendRefusalEventForRelation(packet);
					if (scenes.friendListMenu != null) scenes.friendListMenu.OnRecvFriendRefusalEventForRelation(packet);
					break;
				case FriendRequest.Talk:
					if (scenes.communityMenu != null) scenes.communityMenu.OnRecvFriendRefusalEventForTalk(packet);
					if (scenes.friendListMenu != null) scenes.friendListMenu.OnRecvFriendRefusalEventForTalk(packet);
					break;
				case FriendRequest.Mood:
					if (scenes.statusMenu != null) scenes.statusMenu.OnRecvFriendRefusalEventForMood(packet);
					break;
				case FriendRequest.UnreadLog:
					if (scenes.communityMenu != null) scenes.communityMenu.OnRecvFriendRefusalEventForUnreadLog(packet);
					if (scenes.friendListMenu != null) scenes.friendListMenu.OnRecvFriendRefusalEventForUnreadLog(packet);
					break;
				case FriendRequest.PastLog:
					if (scenes.communityMenu != null) scenes.communityMenu.OnRecvFriendRefusalEventForPastLog(packet);
					if (scenes.friendListMenu != null) scenes.friendListMenu.OnRecvFriendRefusalEventForPastLog(packet);
					break;
			}
		}

		public void OnRecvFriendTalkListEvent(FriendTalkListEvent packet)
		{
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvFriendTalkListEvent(packet);
			if (scenes.friendListMenu != null) scenes.friendListMenu.OnRecvFriendTalkListEvent(packet);
		}

		public void OnRecvFriendBlockEvent(CommunityContactBlockEvent packet)
		{
			// The block list changes only on success; the community menu, if open, is told of
			// every result.
			if (packet.Result == CommunityContactBlockResult.Success)
			{
				UserBlockListData blockList = _field.userData.blockList;
				switch (packet.Operation)
				{
					case CommunityContactBlockOperationCode.Block:
						// A null character list is treated as empty for adding and removing, so
						// the list stays unchanged.
						foreach (CommunityContactBlockParameter p in packet.CharacterList ?? new CommunityContactBlockParameter[0]) blockList.Add(p.characterId, p.characterName);
						break;
					case CommunityContactBlockOperationCode.BlockCancel:
						foreach (CommunityContactBlockParameter p in packet.CharacterList ?? new CommunityContactBlockParameter[0]) blockList.Remove(p.characterId);
						break;
					case CommunityContactBlockOperationCode.BlockListInfo:
						// The list-info operation replaces the whole list and its upper limit; the
						// list is passed as received, even when null.
						blockList.SetList(packet.CharacterList, packet.BlockUpperLimit);
						break;
				}
			}
			if (scenes.communityMenu != null) scenes.communityMenu.OnRecvCommunityContactBlockEvent(packet);
		}

		public void OnRecvFriendCollectionEvent(FriendCollectionEvent packet)
		{
			// A failed response keeps the previous friend list.
			if (packet.Response == FriendResponse.Success)
			{
				_field.userData.friendListData.SetList(packet.FriendList);
			}
		}

		public void OnRecvFriendTalkPushNoticeEvent(FriendTalkPushNoticeEvent packet)
		{
			if (packet.Talk != null)
			{
				// Talks are filed under the sending friend's id; a notice without a talk is
				// ignored.
				_field.userData.friendTalkParamData.PushData(packet.FriendId, packet.Talk);
			}
		}

		// ---- 掲示板・実績・ワールドマップ ----
		public void OnRecvNoticeBoardGetLogEvent(NoticeBoardGetLogEvent packet)
		{
			if (_field.sceneList.noticeBoard != null) _field.sceneList.noticeBoard.OnRecvNoticeBoardGetLogEvent(packet);
		}
		public void OnRecvNoticeBoardPostEvent(NoticeBoardPostEvent packet)
		{
			if (_field.sceneList.noticeBoard != null) _field.sceneList.noticeBoard.OnRecvNoticeBoardPostEvent(packet);
		}
		// 達成した実績 (報酬はまだ): クエストメニューが一覧から外すまで持つ
		public void OnRecvAchievementInfoEvent(AchievementInfoEvent packet)
		{
			AchievementInfoList list = _field.fieldContext.achievementInfoList;
			// An achievement id is added once; repeats are ignored, and nothing is stored while
			// the list is missing.
			if (list != null && !list.achievementIds.Contains(packet.AchievementId))
			{
				list.achievementIds.Add(packet.AchievementId);
			}
		}

		public void OnRecvAchievementMidListEvent(AchievementMidListEvent packet)
		{
			if (scenes.questMenu != null) scenes.questMenu.OnRecvAchievementMidListEvent(packet);
		}

		public void OnRecvAchievementCompleteListEvent(AchievementCompleteListEvent packet)
		{
			if (scenes.questMenu != null) scenes.questMenu.OnRecvAchievementCompleteListEvent(packet);
		}

		public void OnRecvAchievementGetRewardEvent(AchievementGetRewardEvent packet)
		{
			if (scenes.questMenu != null) scenes.questMenu.OnRecvAchievementGetRewardEvent(packet);
		}

		public void OnRecvTraveledWorldMapListEvent(TraveledWorldMapListEvent packet)
		{
			if (scenes.questMenu != null) scenes.questMenu.OnRecvTraveledWorldMapListEvent(packet);
			// Both the quest menu and the world map menu get the travelled map list when open.
			if (scenes.worldMapMenu != null) scenes.worldMapMenu.OnRecvTraveledWorldMapListEvent(packet);
		}

		// ---- ガチャ・ショップ ----
		public void OnRecvGachaListEvent(GachaListEvent packet) { }
		public void OnRecvGachaExecEvent(GachaExecEvent packet) { }

		public void OnRecvGachaAfterStatusEvent(GachaAfterStatusEvent packet)
		{
			// Gem and gold are overwritten with post-gacha totals only on success.
			if (packet.Result == WebApiResponse.Success)
			{
				_field.userData.inventory.gem.money = packet.AfterGem;
				_field.userData.inventory.gold.money = packet.AfterGold;
			}
		}

		public void OnRecvBuyGachaEvent(BuyGachaEvent packet) { }
		// ショップの購入: 受け取った道具と残りの宝石を反映し、ショップへ渡す
		public void OnRecvBuyStoreEvent(BuyStoreEvent packet)
		{
			if (packet.Result == WebApiResponse.Success)
			{
				// The bag is updated first, then the returned inventory takes the absolute gem
				// total from the server.
				PutBought(packet.GetItems, packet.ChangeItems).gem.money = packet.AfterGem;
			}
			if (scenes.webShop != null) scenes.webShop.OnRecvBuyStoreEvent(packet);
		}
		// 購入で受け取った道具を袋に反映し、持ち物を返す
		private Inventory PutBought(ItemDataPacketParameter[] getItems, ItemDataPacketParameter[] changeItems)
		{
			Inventory inventory = _field.userData.inventory;
			// Null lists count as empty. New items are added before changed items are updated.
			foreach (ItemDataPacketParameter item in getItems ?? new ItemDataPacketParameter[0]) inventory.bag.AddItem(item);
			foreach (ItemDataPacketParameter item in changeItems ?? new ItemDataPacketParameter[0]) inventory.bag.ChangeItem(item);
			return inventory;
		}
		public void OnRecvReferenceThirdCurrencyShopEvent(ReferenceThirdCurrencyShopEvent packet)
		{
			if (scenes.webShop != null) scenes.webShop.OnRecvReferenceThirdCurrencyShopEvent(packet);
		}
		// 交換: 受け取った道具と残りの錬成の石を反映し、ショップへ渡す
		public void OnRecvBuyThirdCurrencyShopEvent(BuyThirdCurrencyShopEvent packet)
		{
			// Same flow as the store purchase, with its own result enum, and kariGold set to the
			// absolute total from the server.
			if (packet.Result == InventoryUpdateResponseCode.Success)
			{
				PutBought(packet.GetItems, packet.ChangeItems).kariGold.money = packet.AfterKariGold;
			}
			if (scenes.webShop != null) scenes.webShop.OnRecvBuyThirdCurrencyShopEvent(packet);
		}

		public void OnRecvBoxGachaItemListEvent(BoxGachaItemListEvent packet)
		{
			if (scenes.boxGachaMenu != null) scenes.boxGachaMenu.OnRecvBoxGachaItemListEvent(packet);
		}

		public void OnRecvBoxGachaItemGetEvent(BoxGachaItemGetEvent packet)
		{
			if (scenes.boxGachaMenu != null) scenes.boxGachaMenu.OnRecvBoxGachaItemGetEvent(packet);
		}

		public void OnRecvBoxGachaResetEvent(BoxGachaResetEvent packet)
		{
			if (scenes.boxGachaMenu != null) scenes.boxGachaMenu.OnRecvBoxGachaResetEvent(packet);
		}

		public void OnRecvAlstLotteryEvent(AlstLotteryEvent packet)
		{
			if (scenes.lotteryShopMenu != null) scenes.lotteryShopMenu.OnRecvAlstLotteryEvent(packet);
		}

		// ---- 釣り・図鑑 ----
		public void OnRecvFishListEvent(FishingListEvent packet)
		{
			if (scenes.dictionarySelectMain != null) scenes.dictionarySelectMain.OnRecvFishListEvent(packet);
		}

		public void OnRecvFishingDiaryInfo(FishingDiaryInfoEvent packet) { }

		// ---- チャンネル・自宅ポイント・バフ ----
		public void OnRecvCreateChannelEvent(ChannelCreateEvent packet) { }
		public void OnRecvChannelSelectEvent(ChannelSelectEvent packet) { }

		public void OnRecvSetHomePointEvent(SetHomePointEvent packet)
		{
			if (scenes.homePointMenu != null) scenes.homePointMenu.OnRecvSetHomePointEvent(packet);
		}

		// 今の自宅ポイント (入場時): その地点 (master/map_pos) を復活地点にする
		public void OnRecvHomePointInfoEvent(HomePointInfoEvent packet)
		{
			// An id missing from the map position master leaves the current respawn point
			// unchanged.
			MapPosData pos = _field.masterDatas.masterMapPosData.GetById(packet.MapPosId);
			if (pos != null)
			{
				FieldData fieldData = _field.saveData.fieldData;
				// Map, position and yaw are copied together, so the respawn point always comes
				// from one position record.
				fieldData.respawnMapId = pos.warpMapId;
				fieldData.respawnPosition = pos.warpPosition;
				fieldData.respawnRotationY = pos.warpRotationY;
			}
		}
		public void OnRecvFieldBuffListEvent(FieldBuffListEvent packet) { }
		public void OnRecvFieldBuffStartEvent(FieldBuffStartEvent packet) { }

		// ---- 助っ人・レイド・決闘・取引 ----
		public void OnRecvAssistantApplicationEvent(AssistantApplicationEvent packet)
		{
			if (scenes.receiveAssistantMenu != null) scenes.receiveAssistantMenu.OnReciveAssistantApplicationEvent(packet);
		}

		public void OnRecvAssistantMatchingEvent(AssistantMatchingEvent packet)
		{
			// The open menu is told first; the countdown message is shown whether or not that menu
			// is open.
			if (scenes.receiveAssistantMenu != null) scenes.receiveAssistantMenu.OnRecvAssistantMatchingEvent(packet);
			// 助っ人に決まった: 呼んだプレイヤーの名前と移るまでの秒を出す (数え終わると移る)
			UIReceiveAssistantInfoMessage info = _field.fieldContext.uiField.ShowAssistantMessage(_field, _field.fieldContext.messageResource.fieldMessage);
			info.setMatchingInfo(packet.RecruiterName);
			// AssistantMoveSeconds, currently 5, becomes the countdown start.
			info.startCountDown(AssistantMoveSeconds);
		}

		public void OnRecvAssistantTargetBattleFinishedEvent(AssistantTargetBattleFinishedEvent packet)
		{
			// The transition runs unconditionally on this event, with no check of the packet.
			_field.sceneDirector.TransitionAssistantTargetFinishedMode();
		}

		public void OnRecvRaidAnnounceEvent(RaidAnnounceEvent packet) { }

		public void OnRecvRaidListCountEvent(RaidListCountEvent packet)
		{
			if (scenes.raidRewardMenu != null) scenes.raidRewardMenu.OnRecvRaidListCountEvent(packet);
		}

		public void OnRecvRaidRankingEvent(RaidRankingEvent packet)
		{
			if (scenes.raidRewardMenu != null) scenes.raidRewardMenu.OnRecvRaidRankingEvent(packet);
		}

		public void OnRecvRaidRewardEvent(RaidRewardEvent packet)
		{
			if (scenes.raidRewardMenu != null) scenes.raidRewardMenu.OnRecvRaidRewardEvent(packet);
		}

		// 決闘の申し込み: 決闘メニューを開いていればそこで断り、開いていなければ受ける側として開く
		public void OnRecvApplyPvPBattleEvent(ApplyPvPBattleEvent packet)
		{
			// A challenge that arrives while the duel menu is open goes to
			// netPvPDuel.OnRecvRequest and opens no second duel menu.
			if (scenes.duelMenu != null)
			{
				_field.netField.netPvPDuel.OnRecvRequest();
				return;
			}
			// A challenger not on the field gives an empty display name, but the duel menu still
			// opens with the challenger id.
			Character challenger = characterManager == null ? null : characterManager.GetUserById(packet.ChallengerId);
			_field.sceneDirector.TransitionDuelMenuMode(false, packet.ChallengerId, challenger == null ? string.Empty : challenger.GetDisplayName());
		}

		public void OnRecvApplyPvPBattleInfoEvent(ApplyPvPBattleInfoEvent packet)
		{
			if (scenes.duelMenu != null) scenes.duelMenu.OnRecvApplyPvPBattleInfoEvent(packet);
		}

		// 他のプレイヤーからの取引の申し込み: 取引画面を開いていなければ受ける側として開く
		public void OnRecvDealingStateEvent(DealingStateEvent packet)
		{
			// The dealing network object always sees the state, before any screen is opened.
			_field.netField.netDealing.OnRecvDealingState(packet);
			// The trade screen opens as the receiving side only on ApprovalButton, and only when
			// it is not already open; the partner's name is empty if the partner is not on the
			// field.
			if (packet.dealingState == DealingState.ApprovalButton && scenes.tradeOPCMenuMain == null)
			{
				Character claimant = characterManager == null ? null : characterManager.GetUserById(packet.PartnerId);
				_field.sceneDirector.TransitionTradeOPCMenuMode(false, packet.PartnerId, claimant == null ? string.Empty : claimant.GetDisplayName());
			}
		}

		public void OnRecvDealingRefusalEvent(DealingRefusalEvent packet)
		{
			_field.netField.netDealing.OnRecvDealingRefusal(packet);
		}

		// ---- グループ探し・グループバトル ----
		public void OnRecvGroupFinderEvent(GroupFinderEvent packet)
		{
			// Group finder events are handed to the shared info list with no state change here.
			_field.groupFinderInfoList.OnRecvGroupFinderEvent(packet);
		}

		// 歩行中に参加が決まった: 参加確認の画面へ移る。申請が通らなかったときはその理由を出す (true で状態が変わったことを返す)
		public bool OnRecvGroupFinderEntryApply(GroupFinderEvent packet)
		{
			// Every result other than ChangeWaitMatching shows the failure popup. Both paths
			// return true, so the caller treats the walking state as changed.
			if (packet.Result != GroupFinderMatchResult.ChangeWaitMatching)
			{
				_field.sceneDirector.TransitionGroupFinderPopupForResultFailed(packet.Operation, packet.Result, _field.groupFinderInfoList);
				return true;
			}
			// The content, state and member list are stored before the player count is read back
			// from the same list for the state display.
			_field.groupFinderInfoList.SetContentInfo(packet.MstGroupFinderId, packet.State, packet.Member);
			_field.fieldContext.uiField.uiGroupFinderStateInfo.SetPlayerNum(_field.groupFinderInfoList.GetPlayerNum());
			_field.sceneDirector.TransitionGroupAttendConfirmMode(_field.groupFinderInfoList);
			return true;
		}

		// 歩行中に参加申請の取り消しが通った (待ち表示から): 表示を消し、取り消しの知らせを出す
		public bool OnRecvGroupFinderEntryCancel(GroupFinderEvent packet)
		{
			// Only a cancellation of the player's own application is handled; any other result
			// returns false and changes nothing.
			if (packet.Result != GroupFinderMatchResult.CancelOwn)
			{
				return false;
			}
			// The info list is cleared before the popup receives it, so the popup gets an empty
			// list.
			_field.groupFinderInfoList.Clear();
			_field.fieldContext.uiField.uiGroupFinderStateInfo.SetActiveEnabled(false);
			_field.sceneDirector.TransitionGroupFinderPopupForEntryCancel(_field.groupFinderInfoList);
			return true;
		}

		// 状態の知らせは GroupFinderInfoList が持っている: 歩行の状態は変えない

		public bool OnRecvGroupFinderStateInfo(GroupFinderEvent packet)
		{
			// Always false: the walking state never changes here.
			return false;
		}

		public void OnRecvGroupBattleEvent(GroupBattleEvent packet)
		{
			// The group battle info, when present, receives every operation.
			if (_field.fieldContext.groupBattleInfo != null) _field.fieldContext.groupBattleInfo.OnRecvGroupBattleStateInfo(packet);
			if (scenes.groupBattleRankingMenu != null) scenes.groupBattleRankingMenu.OnRecvGroupBattleRankingEvent(packet);
			// 対抗戦の終わり: 報酬の付いたランキングが届いた (歩行に戻ったらランキングの画面を開く)
			else if (packet.Operation == GroupBattleOperationCode.GetRanking && packet.Reward != null)
			{
				_groupBattleOver = true;
			}
			UICommonField ui = _field.uiCommon;
			// The point gauge is updated only for point operations and only while the gauge
			// exists.
			if (packet.Operation == GroupBattleOperationCode.GroupBattlePoint && ui != null && ui.uiGroupBattlePointGauge != null)
			{
				ui.uiGroupBattlePointGauge.SetPoint(packet.PlayerTotalPoint, packet.EnemyTotalPoint);
			}
			if (packet.Operation == GroupBattleOperationCode.GroupBattleStartTimeInfo && ui != null && ui.uiGroupBattleTimer != null)
			{
				// 終了時刻は開催時間帯のマスター: 今のサーバー時刻を含む時間帯の終わり
				DateTime now = _field.fieldContext.serverDateTime;
				// Every element of every interval record is checked, and a later match overwrites
				// an earlier one. If the server time is 20:30 on a listed weekday and an element
				// runs 20:00–21:00, the timer ends at 21:00 that day.
				foreach (GroupBattleIntervalData interval in _field.masterDatas.masterGroupBattleIntervalData.records)
				{
					foreach (GroupBattleIntervalElemData elem in interval.elems)
					{
						// Start and end are inclusive and measured from today's midnight, so an
						// element that crosses midnight never matches here and leaves the timer
						// unset.
						if (elem.HasDayOfWeekFlag(now.DayOfWeek) && now.Date + elem.GetStartTime() <= now && now <= now.Date + elem.GetEndTime())
						{
							ui.uiGroupBattleTimer.SetEndTime(now.Date + elem.GetEndTime());
						}
					}
				}
			}
		}

		// 終わった対抗戦のランキングの画面を開く (画面がランキングを求めて報酬を受け取る)。開いたら true
		public bool OpenGroupBattleRanking()
		{
			// Consumes the flag set by OnRecvGroupBattleEvent; a second call returns false until
			// another rewarded ranking arrives.
			if (!_groupBattleOver)
			{
				return false;
			}
			// The flag is cleared before the transition, so the screen cannot open twice for one
			// ranking.
			_groupBattleOver = false;
			_field.sceneDirector.TransitionGroupBattleRankingMode();
			return true;
		}

		// ---- カジノ・カードバトル ----
		public void OnRecvCasinoBlackjackEvent(CasinoBlackjackEvent packet)
		{
			if (scenes.blackjack != null) scenes.blackjack.OnRecvCasinoBlackjackEvent(packet);
		}

		public void OnRecvCasinoRouletteEvent(CasinoRouletteEvent packet)
		{
			if (scenes.roulette != null) scenes.roulette.OnRecvCasinoRouletteEvent(packet);
		}

		public void OnRecvCasinoNumbersEvent(CasinoNumbersEvent packet)
		{
			if (scenes.numbersShopMenu != null) scenes.numbersShopMenu.OnRecvCasinoNumbersEvent(packet);
		}

		public void OnRecvAlstCardBattleEvent(AlstCardBattleEvent packet)
		{
			// 持っているカードとデッキの応答は一度受けたら持ち物に残す
			if (packet.Result == AlstCardBattleResult.Success)
			{
				switch (packet.Operation)
				{
					case AlstCardBattleOperationCode.ReceiveCardList:
					case AlstCardBattleOperationCode.UpdateCardInventory:
						// Both the card-list and inventory-update operations replace the owned
						// card ids; a null id list keeps the previous ones.
						if (packet.CardIds != null) _field.userData.AlstCardInventroy.SetHaveCardID(packet.CardIds);
						break;
					case AlstCardBattleOperationCode.ReceiveCardDeck:
						if (packet.Decks != null) _field.userData.AlstCardInventroy.SetDeckData(packet.Decks);
						break;
				}
			}
			// Every card-battle packet, successful or not, is also forwarded to each open
			// card-battle screen.
			if (scenes.AlstCardBattleInviteMenu != null) scenes.AlstCardBattleInviteMenu.OnRecvAlstCardBattleInviteEvent(packet);
			if (scenes.AlstCardBattleAcceptInviteMenu != null) scenes.AlstCardBattleAcceptInviteMenu.OnRecvAlstCardBattleAcceptInviteEvent(packet);
			if (scenes.AlstCardBattle != null) scenes.AlstCardBattle.OnRecvAlstCardBattleEvent(packet);
			if (scenes.AlstCardMenu != null) scenes.AlstCardMenu.OnRecvAlstCardBattleEvent(packet);
			// 他のプレイヤーからの招待: 受ける側の画面を開く (開いた画面はこの招待の知らせを受けない)
			if (packet.Operation == AlstCardBattleOperationCode.ReceiveBattleInviteInfo)
			{
				_field.sceneDirector.AcceptInviteAlstCardBattleFromOPC(packet.InviteParam.targetCharacterId, packet.InviteParam.gameRule);
			}
		}

		// ---- ハウジング ----
		public void OnRecvHousingRoomsDataEvent(HousingRoomsDataEvent packet)
		{
			if (scenes.housingMenu != null) scenes.housingMenu.OnRecvHousingRoomsDataEvent(packet);
		}

		public void OnRecvHousingCreateRoomEvent(HousingCreateRoomEvent packet)
		{
			if (scenes.housingEditMode != null) scenes.housingEditMode.OnRecvHousingCreateRoomEvent(packet);
			if (scenes.housingMenu != null) scenes.housingMenu.OnRecvHousingCreateRoomEvent(packet);
		}

		public void OnRecvHousingDeleteRoomEvent(HousingDeleteRoomEvent packet)
		{
			if (scenes.housingMenu != null) scenes.housingMenu.OnRecvHousingDeleteRoomEvent(packet);
		}

		public void OnRecvHousingReplaceRoomEvent(HousingReplaceRoomEvent packet)
		{
			if (scenes.housingMenu != null) scenes.housingMenu.OnRecvHousingReplaceRoomEvent(packet);
		}

		public void OnRecvHousingFixEditRoomEvent(HousingFixEditRoomEvent packet)
		{
			if (scenes.housingEditMode != null) scenes.housingEditMode.OnRecvHousingFixEditRoomEvent(packet);
		}

		public void OnRecvSearchRoomListEvent(SearchRoomListEvent packet)
		{
			if (scenes.housingMenu != null) scenes.housingMenu.OnRecvSearchRoomListEvent(packet);
		}

		public void OnRecvHousingItemListEvent(HousingItemListEvent packet)
		{
			if (scenes.housingEditMode != null) scenes.housingEditMode.OnRecvHousingItemListEvent(packet);
		}

		public void OnRecvHousingFlagUnLockEvent(HousingFlagUnLockEvent packet)
		{
			if (scenes.housingEditMode != null) scenes.housingEditMode.OnRecvHousingFlagUnLockEvent(packet);
			if (scenes.housingMenu != null) scenes.housingMenu.OnRecvHousingFlagUnLockEvent(packet);
		}

		public void OnRecvHousingFavoriteEvent(HousingFavoriteEvent packet)
		{
			if (scenes.housingMenu != null) scenes.housingMenu.OnRecvFavoriteEvent(packet);
			if (scenes.housingRoomMenu != null) scenes.housingRoomMenu.OnRecvFavoriteEvent(packet);
		}

		// 部屋に入れなかった: 理由を出す
		public void OnRecvTryEnterHouseRoomEvent(TryEnterHouseRoomEvent packet)
		{
			// A successful entry is handled elsewhere; only failures reach the error transition.
			if (packet.Result != EnterHouseRoomResult.Success)
			{
				_field.sceneDirector.TransitionHousingRoomEnterError(packet.Result);
			}
		}

		/// <summary>
		/// Room entry and divided room transfers go straight to the housing manager in the field
		/// context.
		/// </summary>
		public void OnRecvEnterRoomEvent(EnterRoomEvent packet) { _field.fieldContext.housingManager.OnRecvEnterRoomEvent(packet); }
		public void OnRecvHousingRoomDividedTransEvent(HousingRoomDividedTransEvent packet) { _field.fieldContext.housingManager.OnRecvHousingRoomDividedTransEvent(packet); }
		public void OnRecvHousingFlagListEvent(HousingFlagListEvent packet) { }
	}
}
