/*
 * Loads a fixed set of 44 .msg message files into Message objects, in three steps that must run in
 * order. Load asks ResourceManager for each file under the "messages/" folder and keeps each
 * returned handle in a private IResource field. IsReady is then polled until every handle reports
 * ready. Apply builds one public Message from each handle and releases the handle straight away.
 * The _loaded flag links the steps: Apply sets it, which makes later Load, IsReady and Apply calls
 * return early, and Destroy clears it after freeing the Message objects and any handles still
 * held, so the whole cycle can run again.
 */
namespace Briletro
{
	/// <summary>
	/// Each public Message field except commonMessage is paired with the private IResource field
	/// declared after it. The handle is set in Load and cleared in Apply or Destroy. The Message is
	/// created in Apply and cleared in Destroy. So at any moment at most one side of a pair is
	/// meant to be in use.
	/// </summary>
	public class FieldMessageResource
	{
		/// <summary>
		/// Created in the constructor and not touched by Load, Apply or Destroy. This class never
		/// puts data into it and never destroys it, so whatever it holds is managed by code outside
		/// these methods.
		/// </summary>
		public Message commonMessage;
		// commonMessage の番号 (OK は TradeMenuMain などが 101 で引いている)
		public static class CommonMessage
		{
			/// <summary>
			/// Because this is a const, its value is copied into the calling code when that code is
			/// compiled. If it changes, those callers must be rebuilt to see the new number.
			/// </summary>
			public const int OK = 101;
		}
		/// <summary>
		/// Filled from display_name.msg. Its handle below stays null before Load, and becomes null
		/// again once Apply has read it.
		/// </summary>
		public Message displayNameMessage;
		IResource _displayNameMessageRes = null;
		/// <summary>
		/// Filled from place_name.msg.
		/// </summary>
		public Message placeNameMessage;
		IResource _placeNameMessageRes = null;
		/// <summary>
		/// Filled from field.msg.
		/// </summary>
		public Message fieldMessage;
		IResource _fieldMessageRes = null;
		public Message blacksmithMessage;
		IResource _blacksmithMessageRes = null;
		public Message shopMessage;
		IResource _shopMessageRes = null;
		/// <summary>
		/// Filled from noticeboard.msg, written without an underscore. The recruit-bond message
		/// that follows uses notice_board_recruit_bond.msg.
		/// </summary>
		public Message noticeBoardMessage;
		IResource _noticeBoardMessageRes = null;
		public Message noticeBoardRecruitBondMessage;
		IResource _noticeBoardRecruitBondMessageRes = null;
		public Message configMessage;
		IResource _configMessageRes = null;
		public Message itemMenuMessage;
		IResource _itemMenuMessageRes = null;
		public Message skillMenuMessage;
		IResource _skillMenuMessageRes = null;
		public Message statusMenuMessage;
		IResource _statusMenuMessageRes = null;
		/// <summary>
		/// Filled from vr.msg, not from a file with "menu" in its name.
		/// </summary>
		public Message vrMenuMessage;
		IResource _vrMenuMessageRes = null;
		public Message questMenuMessage;
		IResource _questMenuMessageRes = null;
		public Message itemSynthesisMenuMessage;
		IResource _itemSynthesisMenuMessageRes = null;
		public Message friendListMenuMessage;
		IResource _friendListMenuMessageRes = null;
		public Message bondMenuMessage;
		IResource _bondMenuMessageRes = null;
		public Message presentMenuMessage;
		IResource _presentMenuMessageRes = null;
		public Message systemMenuMessage;
		IResource _systemMenuMessageRes = null;
		public Message jobChangeMenuMessage;
		IResource _jobChangeMenuMessageRes = null;
		public Message presentBoxMenuMessage;
		IResource _presentBoxMenuMessageRes = null;
		public Message marketMenuMessage;
		IResource _marketMenuMessageRes = null;
		public Message warehouseMenuMessage;
		IResource _warehouseMenuMessageRes = null;
		public Message tradeMenuMessage;
		IResource _tradeMenuMessageRes = null;
		public Message bondInviteMenuMessage;
		IResource _bondInviteMenuMessageRes = null;
		public Message bondCreateMenuMessage;
		IResource _bondCreateMenuMessageRes = null;
		public Message channelMenuMessage;
		IResource _channelMenuMessageRes = null;
		public Message partnerBuildupMenuMessage;
		IResource _partnerBuildupMenuMessageRes = null;
		public Message albumMenuMessage;
		IResource _albumMenuMessageRes = null;
		/// <summary>
		/// Filled from fishing_menu.msg, even though the field name has no "Menu" in it.
		/// </summary>
		public Message fishingMessage;
		IResource _fishingMessageRes = null;
		/// <summary>
		/// This public field starts with a capital M, but its handle field below starts with a
		/// lower-case m. Search for both spellings when changing the mining message.
		/// </summary>
		public Message MiningMenuMessage;
		IResource _miningMenuMessageRes = null;
		/// <summary>
		/// Filled from fishing_dictionary_menu.msg.
		/// </summary>
		public Message fishingDictionaryMessage;
		IResource _fishingDictionaryMessageRes = null;
		/// <summary>
		/// Filled from housing_npcui.msg.
		/// </summary>
		public Message housingNpcuiMessage;
		IResource _housingNpcuiMessageRes = null;
		public Message visitingListMenuMessage;
		IResource _visitingListMenuMessageRes = null;
		public Message raidRewardMenuMessage;
		IResource _raidRewardMenuMessageRes = null;
		public Message npcShopMenuMessage;
		IResource _npcShopMenuMessageRes = null;
		public Message equipSlotMenuMessage;
		IResource _equipSlotMenuMessageRes = null;
		public Message boxGachaMenuMessage;
		IResource _boxGachaMenuMessageRes = null;
		public Message partyMenuMessage;
		IResource _partyMenuMessageRes = null;
		public Message dresserMenuMessage;
		IResource _dresserMenuMessageRes = null;
		public Message groupFinderMenuMessage;
		IResource _groupFinderMenuMessageRes = null;
		public Message groupBattleMessage;
		IResource _groupBattleMessageRes = null;
		public Message lotteryShopMenuMessage;
		IResource _lotteryShopMenuMessageRes = null;
		public Message casinoMessage;
		IResource _casinoMessageRes = null;
		/// <summary>
		/// ride.msg is the last of the 44 files. Adding a file takes a new field pair here plus
		/// matching lines in Load, IsReady, Apply and Destroy, because each of those four methods
		/// lists every field by hand.
		/// </summary>
		public Message rideMessage;
		IResource _rideMessageRes = null;

		// 読み込み済フラグ
		bool _loaded;

		/// <summary>
		/// Only commonMessage is created here. Every other Message field stays null until Apply, so
		/// code that reads them before Apply gets null.
		/// </summary>
		public FieldMessageResource()
		{
			commonMessage = new Message();
		}

		//---------------------------------------------------------------------
		/// @brief		リソースの読込を要求する.
		/// @param[in]	saveData	セーブデータ
		//---------------------------------------------------------------------
		public void Load(SaveData saveData)
		{
			// This guard checks _loaded, which only Apply sets, not Load. Between Load and Apply
			// the flag is still false, so a second Load call gets past it, makes fresh requests
			// and overwrites the handles from the first call.
			if (_loaded)
			{
				// Once Apply has run, the Message objects already exist and the handles have been
				// released, so there is nothing left to request until Destroy clears the flag.
				return;
			}

			// Each path comes from saveData.GetLanguagePath, given the "messages/" folder and a
			// file name, so saveData decides the exact path requested. This method stores each
			// handle without waiting on it; completion is checked later through IsReady.
			_displayNameMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "display_name.msg"));
			_placeNameMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "place_name.msg"));
			_fieldMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "field.msg"));
			_blacksmithMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "blacksmith.msg"));
			_shopMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "shop.msg"));
			_noticeBoardMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "noticeboard.msg"));
			// notice_board_recruit_bond.msg feeds noticeBoardRecruitBondMessage, separate from
			// noticeboard.msg on the line above.
			_noticeBoardRecruitBondMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "notice_board_recruit_bond.msg"));
			_configMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "config.msg"));
			_itemMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "item_menu.msg"));
			_skillMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "skill_menu.msg"));
			_statusMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "status_menu.msg"));
			// vr.msg is the only source for vrMenuMessage.
			_vrMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "vr.msg"));
			_questMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "quest_menu.msg"));
			_itemSynthesisMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "item_synthesis_menu.msg"));
			_friendListMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "friend_list_menu.msg"));
			_bondMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "bond_menu.msg"));
			_presentMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "present_menu.msg"));
			_systemMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "system_menu.msg"));
			_jobChangeMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "job_change_menu.msg"));
			_presentBoxMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "present_box_menu.msg"));
			_marketMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "market_menu.msg"));
			_warehouseMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "warehouse_menu.msg"));
			_tradeMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "trade_menu.msg"));
			_bondInviteMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "bond_invite_menu.msg"));
			_bondCreateMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "bond_create_menu.msg"));
			_channelMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "channel_menu.msg"));
			_partnerBuildupMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "partner_buildup_menu.msg"));
			_albumMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "album_menu.msg"));
			// fishing_menu.msg is read into fishingMessage.
			_fishingMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "fishing_menu.msg"));
			// The capital-M public field MiningMenuMessage is later filled from this handle.
			_miningMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "mining_menu.msg"));
			_fishingDictionaryMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "fishing_dictionary_menu.msg"));
			_housingNpcuiMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "housing_npcui.msg"));
			_visitingListMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "visiting_list_menu.msg"));
			_raidRewardMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "raid_reward_menu.msg"));
			_npcShopMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "npc_shop_menu.msg"));
			_equipSlotMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "equip_slot_menu.msg"));
			_boxGachaMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "box_gacha_menu.msg"));
			_partyMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "party_menu.msg"));
			_dresserMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "dresser_menu.msg"));
			_groupFinderMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "group_finder_menu.msg"));
			_groupBattleMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "group_battle.msg"));
			_lotteryShopMenuMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "lottery_shop_menu.msg"));
			_casinoMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "casino.msg"));
			// After this line all 44 handle fields are set. None of them has been checked yet, so
			// IsReady must report true before Apply reads them.
			_rideMessageRes = ResourceManager.Load(saveData.GetLanguagePath("messages/", "ride.msg"));
		}

		//---------------------------------------------------------------------
		/// @brief		リソースを破棄する.
		//---------------------------------------------------------------------
		public void Destroy()
		{
			// Teardown goes field by field. For each, it destroys and clears the Message if Apply
			// created it, then unloads and clears the handle. After a full Load then Apply, only
			// the Message half finds something to free, because Apply already nulled the handles.
			// If Destroy runs between Load and Apply, only the handles are set, because the
			// Message fields are still null.
			if (rideMessage != null)
			{
				rideMessage.Destroy();
				rideMessage = null;
			}
			// The handle is passed to UnloadImmidiate even when it is null, which is its state
			// whenever Apply has already run.
			ResourceManager.UnloadImmidiate(_rideMessageRes);
			_rideMessageRes = null;
			// Same two-step pattern as above. Setting each field to null lets a second Destroy
			// call skip the Message.Destroy calls instead of repeating them.
			if (casinoMessage != null)
			{
				casinoMessage.Destroy();
				casinoMessage = null;
			}
			ResourceManager.UnloadImmidiate(_casinoMessageRes);
			_casinoMessageRes = null;
			if (lotteryShopMenuMessage != null)
			{
				lotteryShopMenuMessage.Destroy();
				lotteryShopMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_lotteryShopMenuMessageRes);
			_lotteryShopMenuMessageRes = null;
			if (groupBattleMessage != null)
			{
				groupBattleMessage.Destroy();
				groupBattleMessage = null;
			}
			ResourceManager.UnloadImmidiate(_groupBattleMessageRes);
			_groupBattleMessageRes = null;
			if (groupFinderMenuMessage != null)
			{
				groupFinderMenuMessage.Destroy();
				groupFinderMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_groupFinderMenuMessageRes);
			_groupFinderMenuMessageRes = null;
			if (partyMenuMessage != null)
			{
				partyMenuMessage.Destroy();
				partyMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_partyMenuMessageRes);
			_partyMenuMessageRes = null;
			if (boxGachaMenuMessage != null)
			{
				boxGachaMenuMessage.Destroy();
				boxGachaMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_boxGachaMenuMessageRes);
			_boxGachaMenuMessageRes = null;
			if (equipSlotMenuMessage != null)
			{
				equipSlotMenuMessage.Destroy();
				equipSlotMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_equipSlotMenuMessageRes);
			_equipSlotMenuMessageRes = null;
			if (npcShopMenuMessage != null)
			{
				npcShopMenuMessage.Destroy();
				npcShopMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_npcShopMenuMessageRes);
			_npcShopMenuMessageRes = null;
			if (raidRewardMenuMessage != null)
			{
				raidRewardMenuMessage.Destroy();
				raidRewardMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_raidRewardMenuMessageRes);
			_raidRewardMenuMessageRes = null;
			if (visitingListMenuMessage != null)
			{
				visitingListMenuMessage.Destroy();
				visitingListMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_visitingListMenuMessageRes);
			_visitingListMenuMessageRes = null;
			if (housingNpcuiMessage != null)
			{
				housingNpcuiMessage.Destroy();
				housingNpcuiMessage = null;
			}
			ResourceManager.UnloadImmidiate(_housingNpcuiMessageRes);
			_housingNpcuiMessageRes = null;
			if (fishingDictionaryMessage != null)
			{
				fishingDictionaryMessage.Destroy();
				fishingDictionaryMessage = null;
			}
			ResourceManager.UnloadImmidiate(_fishingDictionaryMessageRes);
			_fishingDictionaryMessageRes = null;
			// Uses the capital-M field name, paired with the lower-case _miningMenuMessageRes
			// handle.
			if (MiningMenuMessage != null)
			{
				MiningMenuMessage.Destroy();
				MiningMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_miningMenuMessageRes);
			_miningMenuMessageRes = null;
			if (fishingMessage != null)
			{
				fishingMessage.Destroy();
				fishingMessage = null;
			}
			ResourceManager.UnloadImmidiate(_fishingMessageRes);
			_fishingMessageRes = null;
			if (albumMenuMessage != null)
			{
				albumMenuMessage.Destroy();
				albumMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_albumMenuMessageRes);
			_albumMenuMessageRes = null;
			if (partnerBuildupMenuMessage != null)
			{
				partnerBuildupMenuMessage.Destroy();
				partnerBuildupMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_partnerBuildupMenuMessageRes);
			_partnerBuildupMenuMessageRes = null;
			if (channelMenuMessage != null)
			{
				channelMenuMessage.Destroy();
				channelMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_channelMenuMessageRes);
			_channelMenuMessageRes = null;
			if (bondCreateMenuMessage != null)
			{
				bondCreateMenuMessage.Destroy();
				bondCreateMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_bondCreateMenuMessageRes);
			_bondCreateMenuMessageRes = null;
			if (bondInviteMenuMessage != null)
			{
				bondInviteMenuMessage.Destroy();
				bondInviteMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_bondInviteMenuMessageRes);
			_bondInviteMenuMessageRes = null;
			// The teardown order here differs from the order Load uses. Each pair is freed on its
			// own, so no pair relies on another having been freed first.
			if (configMessage != null)
			{
				configMessage.Destroy();
				configMessage = null;
			}
			ResourceManager.UnloadImmidiate(_configMessageRes);
			_configMessageRes = null;
			if (fieldMessage != null)
			{
				fieldMessage.Destroy();
				fieldMessage = null;
			}
			ResourceManager.UnloadImmidiate(_fieldMessageRes);
			_fieldMessageRes = null;
			if (blacksmithMessage != null)
			{
				blacksmithMessage.Destroy();
				blacksmithMessage = null;
			}
			ResourceManager.UnloadImmidiate(_blacksmithMessageRes);
			_blacksmithMessageRes = null;
			if (shopMessage != null)
			{
				shopMessage.Destroy();
				shopMessage = null;
			}
			ResourceManager.UnloadImmidiate(_shopMessageRes);
			_shopMessageRes = null;
			if (noticeBoardMessage != null)
			{
				noticeBoardMessage.Destroy();
				noticeBoardMessage = null;
			}
			ResourceManager.UnloadImmidiate(_noticeBoardMessageRes);
			_noticeBoardMessageRes = null;
			if (noticeBoardRecruitBondMessage != null)
			{
				noticeBoardRecruitBondMessage.Destroy();
				noticeBoardRecruitBondMessage = null;
			}
			ResourceManager.UnloadImmidiate(_noticeBoardRecruitBondMessageRes);
			_noticeBoardRecruitBondMessageRes = null;
			if (itemMenuMessage != null)
			{
				itemMenuMessage.Destroy();
				itemMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_itemMenuMessageRes);
			_itemMenuMessageRes = null;
			if (skillMenuMessage != null)
			{
				skillMenuMessage.Destroy();
				skillMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_skillMenuMessageRes);
			_skillMenuMessageRes = null;
			if (statusMenuMessage != null)
			{
				statusMenuMessage.Destroy();
				statusMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_statusMenuMessageRes);
			_statusMenuMessageRes = null;
			if (vrMenuMessage != null)
			{
				vrMenuMessage.Destroy();
				vrMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_vrMenuMessageRes);
			_vrMenuMessageRes = null;
			if (questMenuMessage != null)
			{
				questMenuMessage.Destroy();
				questMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_questMenuMessageRes);
			_questMenuMessageRes = null;
			if (itemSynthesisMenuMessage != null)
			{
				itemSynthesisMenuMessage.Destroy();
				itemSynthesisMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_itemSynthesisMenuMessageRes);
			_itemSynthesisMenuMessageRes = null;
			if (friendListMenuMessage != null)
			{
				friendListMenuMessage.Destroy();
				friendListMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_friendListMenuMessageRes);
			_friendListMenuMessageRes = null;
			if (bondMenuMessage != null)
			{
				bondMenuMessage.Destroy();
				bondMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_bondMenuMessageRes);
			_bondMenuMessageRes = null;
			if (presentMenuMessage != null)
			{
				presentMenuMessage.Destroy();
				presentMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_presentMenuMessageRes);
			_presentMenuMessageRes = null;
			if (systemMenuMessage != null)
			{
				systemMenuMessage.Destroy();
				systemMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_systemMenuMessageRes);
			_systemMenuMessageRes = null;
			if (jobChangeMenuMessage != null)
			{
				jobChangeMenuMessage.Destroy();
				jobChangeMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_jobChangeMenuMessageRes);
			_jobChangeMenuMessageRes = null;
			if (presentBoxMenuMessage != null)
			{
				presentBoxMenuMessage.Destroy();
				presentBoxMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_presentBoxMenuMessageRes);
			_presentBoxMenuMessageRes = null;
			if (marketMenuMessage != null)
			{
				marketMenuMessage.Destroy();
				marketMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_marketMenuMessageRes);
			_marketMenuMessageRes = null;
			if (warehouseMenuMessage != null)
			{
				warehouseMenuMessage.Destroy();
				warehouseMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_warehouseMenuMessageRes);
			_warehouseMenuMessageRes = null;
			if (tradeMenuMessage != null)
			{
				tradeMenuMessage.Destroy();
				tradeMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_tradeMenuMessageRes);
			_tradeMenuMessageRes = null;
			// displayNameMessage and placeNameMessage are the first two files Load requests, but
			// they are among the last pairs freed here.
			if (displayNameMessage != null)
			{
				displayNameMessage.Destroy();
				displayNameMessage = null;
			}
			ResourceManager.UnloadImmidiate(_displayNameMessageRes);
			_displayNameMessageRes = null;
			if (placeNameMessage != null)
			{
				placeNameMessage.Destroy();
				placeNameMessage = null;
			}
			ResourceManager.UnloadImmidiate(_placeNameMessageRes);
			_placeNameMessageRes = null;
			// dresserMenuMessage is the last pair freed, so once this block ends every one of the
			// 44 pairs has been handled.
			if (dresserMenuMessage != null)
			{
				dresserMenuMessage.Destroy();
				dresserMenuMessage = null;
			}
			ResourceManager.UnloadImmidiate(_dresserMenuMessageRes);
			_dresserMenuMessageRes = null;

			// The flag is cleared last, which turns the early returns in Load, IsReady and Apply
			// back off. The same object can then run a fresh Load, for example after saveData
			// points at different paths. commonMessage is left as the constructor made it.
			_loaded = false;
		}

		//---------------------------------------------------------------------
		/// @brief		リソースの読込が完了しているか.
		/// @retval		true	準備完了
		/// @retval		false	準備中
		//---------------------------------------------------------------------
		public bool IsReady()
		{
			// After Apply every handle field is null. This early return is what keeps later polls
			// from calling IsReady on those null fields.
			if (_loaded)
			{
				return true;
			}

			// The handles are checked one at a time, and the first one that is not ready ends the
			// method with false. For example, if only ride.msg is still pending, this first check
			// returns false and no other handle is looked at. Before Load the handle fields are
			// null, so this method may only be polled after Load.
			if(!_rideMessageRes.IsReady())
			{
				return false;
			}
			if(!_casinoMessageRes.IsReady())
			{
				return false;
			}
			if(!_lotteryShopMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_groupBattleMessageRes.IsReady())
			{
				return false;
			}
			if(!_groupFinderMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_partyMenuMessageRes.IsReady())
			{
				return false;
			}
			// The checks run in roughly reverse Load order. The order only changes which pending
			// handle stops the scan first, never the final answer.
			if(!_boxGachaMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_equipSlotMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_npcShopMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_raidRewardMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_visitingListMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_housingNpcuiMessageRes.IsReady())
			{
				return false;
			}
			if(!_fishingDictionaryMessageRes.IsReady())
			{
				return false;
			}
			if(!_miningMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_fishingMessageRes.IsReady())
			{
				return false;
			}
			if(!_albumMenuMessageRes.IsReady())
			{
				return false;
			}		
			if(!_partnerBuildupMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_channelMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_bondCreateMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_bondInviteMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_tradeMenuMessageRes.IsReady())
			{
				return false;
			}
			// The handles for the basic field, shop and menu files are checked in this second
			// group. Every handle must pass, so none of them is optional.
			if(!_fieldMessageRes.IsReady())
			{
				return false;
			}
			if(!_blacksmithMessageRes.IsReady())
			{
				return false;
			}
			if(!_shopMessageRes.IsReady())
			{
				return false;
			}
			if(!_noticeBoardMessageRes.IsReady())
			{
				return false;
			}
			if(!_noticeBoardRecruitBondMessageRes.IsReady())
			{
				return false;
			}
			if(!_configMessageRes.IsReady())
			{
				return false;
			}
			if(!_itemMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_skillMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_statusMenuMessageRes.IsReady())
			{
				return false;
			}		
			if(!_vrMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_questMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_itemSynthesisMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_friendListMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_bondMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_presentMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_systemMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_jobChangeMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_presentBoxMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_marketMenuMessageRes.IsReady())
			{
				return false;
			}
			if(!_warehouseMenuMessageRes.IsReady())
			{
				return false;
			}
			// placeName and displayName are checked near the end, even though Load requests them
			// first.
			if(!_placeNameMessageRes.IsReady())
			{
				return false;
			}
			if(!_displayNameMessageRes.IsReady())
			{
				return false;
			}
			// dresser_menu.msg is the last check. Leaving out a check for a new handle would let
			// Apply read that handle before it reports ready.
			if(!_dresserMenuMessageRes.IsReady())
			{
				return false;
			} 
			

		// This point is reached only when all 44 handles report ready. _loaded is still false
		// here, so the caller still has to call Apply to build the Message objects.
		return true;
		}

		//---------------------------------------------------------------------
		/// @brief		リソースを適用する.
		//---------------------------------------------------------------------
		public void Apply()
		{
			// A second Apply returns here. By then the handles have been released and set to null,
			// so this guard stops them from being read again.
			if (_loaded)
			{
				return;
			}
			// The flag is set before any Message is built. From this point on IsReady returns true
			// without touching the handles that the blocks below release.
			_loaded = true;

			// 汎用メッセージ
			displayNameMessage = new Message();
			// Every block below uses the same four steps: create a Message, fill it from the
			// loaded resource, unload the handle at once, and null the handle field. This relies
			// on IsReady having returned true, and on Load having run, since a null handle cannot
			// supply a resource.
			displayNameMessage.Load(_displayNameMessageRes.GetResource());
			// The handle is released right after its own Message has been filled, before the next
			// block starts. So handles are released one by one, and none is still held when Apply
			// returns.
			ResourceManager.UnloadImmidiate(_displayNameMessageRes);
			_displayNameMessageRes = null;

			// 汎用メッセージ
			placeNameMessage = new Message();
			placeNameMessage.Load(_placeNameMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_placeNameMessageRes);
			_placeNameMessageRes = null;

			// 汎用メッセージ
			fieldMessage = new Message();
			// Built from field.msg.
			fieldMessage.Load(_fieldMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_fieldMessageRes);
			_fieldMessageRes = null;

			// ブラックスミメッセージ
			blacksmithMessage = new Message();
			blacksmithMessage.Load(_blacksmithMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_blacksmithMessageRes);
			_blacksmithMessageRes = null;

			// ショップメッセージ
			shopMessage = new Message();
			shopMessage.Load(_shopMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_shopMessageRes);
			_shopMessageRes = null;

			// 掲示板メニューメッセージ
			noticeBoardMessage = new Message();
			// Reads noticeboard.msg. The next block reads notice_board_recruit_bond.msg.
			noticeBoardMessage.Load(_noticeBoardMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_noticeBoardMessageRes);
			_noticeBoardMessageRes = null;

			// 掲示板(絆メンバー募集)メッセージ
			noticeBoardRecruitBondMessage = new Message();
			noticeBoardRecruitBondMessage.Load(_noticeBoardRecruitBondMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_noticeBoardRecruitBondMessageRes);
			_noticeBoardRecruitBondMessageRes = null;

			// コンフィグメニューメッセージ
			configMessage = new Message();
			configMessage.Load(_configMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_configMessageRes);
			_configMessageRes = null;

			// アイテムメニューメッセージ
			itemMenuMessage = new Message();
			itemMenuMessage.Load(_itemMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_itemMenuMessageRes);
			_itemMenuMessageRes = null;

			// スキルメニューメッセージ
			skillMenuMessage = new Message();
			skillMenuMessage.Load(_skillMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_skillMenuMessageRes);
			_skillMenuMessageRes = null;

			// ステータスメニューメッセージ
			statusMenuMessage = new Message();
			statusMenuMessage.Load(_statusMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_statusMenuMessageRes);
			_statusMenuMessageRes = null;

			// VRメニューメッセージ
			vrMenuMessage = new Message();
			// Reads vr.msg.
			vrMenuMessage.Load(_vrMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_vrMenuMessageRes);
			_vrMenuMessageRes = null;

			// クエストメニューメッセージ
			questMenuMessage = new Message();
			questMenuMessage.Load(_questMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_questMenuMessageRes);
			_questMenuMessageRes = null;

			// アイテム合成メニューメッセージ
			itemSynthesisMenuMessage = new Message();
			itemSynthesisMenuMessage.Load(_itemSynthesisMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_itemSynthesisMenuMessageRes);
			_itemSynthesisMenuMessageRes = null;

			// フレンドリストメニューメッセージ
			friendListMenuMessage = new Message();
			friendListMenuMessage.Load(_friendListMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_friendListMenuMessageRes);
			_friendListMenuMessageRes = null;

			// 絆メニューメッセージ
			bondMenuMessage = new Message();
			bondMenuMessage.Load(_bondMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_bondMenuMessageRes);
			_bondMenuMessageRes = null;

			//プレゼントメニューメッセージ
			presentMenuMessage = new Message();
			presentMenuMessage.Load(_presentMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_presentMenuMessageRes);
			_presentMenuMessageRes = null;

			// システムメニューメッセージ
			systemMenuMessage = new Message();
			systemMenuMessage.Load(_systemMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_systemMenuMessageRes);
			_systemMenuMessageRes = null;

			// 職業メニューメッセージ
			jobChangeMenuMessage = new Message();
			// Reads job_change_menu.msg.
			jobChangeMenuMessage.Load(_jobChangeMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_jobChangeMenuMessageRes);
			_jobChangeMenuMessageRes = null;

			// プレゼント箱メニューメッセージ
			presentBoxMenuMessage = new Message();
			presentBoxMenuMessage.Load(_presentBoxMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_presentBoxMenuMessageRes);
			_presentBoxMenuMessageRes = null;
			
			// マーケットメニューメッセージ
			marketMenuMessage = new Message();
			marketMenuMessage.Load(_marketMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_marketMenuMessageRes);
			_marketMenuMessageRes = null;

			// 倉庫メニューメッセージ
			warehouseMenuMessage = new Message();
			warehouseMenuMessage.Load(_warehouseMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_warehouseMenuMessageRes);
			_warehouseMenuMessageRes = null;

			// 商品取引メニューメッセージ
			tradeMenuMessage = new Message();
			// Reads trade_menu.msg. The number CommonMessage.OK is looked up in commonMessage, not
			// in this Message.
			tradeMenuMessage.Load(_tradeMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_tradeMenuMessageRes);
			_tradeMenuMessageRes = null;

			// 絆メニューメッセージ
			bondInviteMenuMessage = new Message();
			bondInviteMenuMessage.Load(_bondInviteMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_bondInviteMenuMessageRes);
			_bondInviteMenuMessageRes = null;

			// Reads bond_create_menu.msg. It follows the bond invite block, but each block reads
			// only its own handle.
			bondCreateMenuMessage = new Message();
			bondCreateMenuMessage.Load(_bondCreateMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_bondCreateMenuMessageRes);
			_bondCreateMenuMessageRes = null;

			// チャンネルメニューメッセージ
			channelMenuMessage = new Message();
			// Reads channel_menu.msg.
			channelMenuMessage.Load(_channelMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_channelMenuMessageRes);
			_channelMenuMessageRes = null;

			// パートナー構築メニューメッセージ
			partnerBuildupMenuMessage = new Message();
			// Reads partner_buildup_menu.msg.
			partnerBuildupMenuMessage.Load(_partnerBuildupMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_partnerBuildupMenuMessageRes);
			_partnerBuildupMenuMessageRes = null;

			// 冒険日誌メッセージ
			albumMenuMessage = new Message();
			// Reads album_menu.msg.
			albumMenuMessage.Load(_albumMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_albumMenuMessageRes);
			_albumMenuMessageRes = null;

			// 釣りメッセージ
			fishingMessage = new Message();
			// fishingMessage reads fishing_menu.msg.
			fishingMessage.Load(_fishingMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_fishingMessageRes);
			_fishingMessageRes = null;

			// 採掘メッセージ
			MiningMenuMessage = new Message();
			// The capital-M MiningMenuMessage reads mining_menu.msg through the lower-case handle
			// field.
			MiningMenuMessage.Load(_miningMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_miningMenuMessageRes);
			_miningMenuMessageRes = null;

			// 図鑑
			fishingDictionaryMessage = new Message();
			// Reads fishing_dictionary_menu.msg.
			fishingDictionaryMessage.Load(_fishingDictionaryMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_fishingDictionaryMessageRes);
			_fishingDictionaryMessageRes = null;

			// Reads housing_npcui.msg.
			housingNpcuiMessage = new Message();
			housingNpcuiMessage.Load(_housingNpcuiMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_housingNpcuiMessageRes);
			_housingNpcuiMessageRes = null;
			
			// 訪問リストメニュー
			visitingListMenuMessage = new Message();
			// Reads visiting_list_menu.msg.
			visitingListMenuMessage.Load(_visitingListMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_visitingListMenuMessageRes);
			_visitingListMenuMessageRes = null;

			// レイド報酬メニュー
			raidRewardMenuMessage = new Message();
			// Reads raid_reward_menu.msg.
			raidRewardMenuMessage.Load(_raidRewardMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_raidRewardMenuMessageRes);
			_raidRewardMenuMessageRes = null;

			// NPCショップメニューメッセージ
			npcShopMenuMessage = new Message();
			// Reads npc_shop_menu.msg.
			npcShopMenuMessage.Load(_npcShopMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_npcShopMenuMessageRes);
			_npcShopMenuMessageRes = null;

			// 装備スロットメニューメッセージ
			equipSlotMenuMessage = new Message();
			// Reads equip_slot_menu.msg.
			equipSlotMenuMessage.Load(_equipSlotMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_equipSlotMenuMessageRes);
			_equipSlotMenuMessageRes = null;

			
			// ボックスガチャメニューメッセージ
			boxGachaMenuMessage = new Message();
			// Reads box_gacha_menu.msg.
			boxGachaMenuMessage.Load(_boxGachaMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_boxGachaMenuMessageRes);
			_boxGachaMenuMessageRes = null;
			
			// パーティ指示メニューメッセージ
			partyMenuMessage = new Message();
			// Reads party_menu.msg.
			partyMenuMessage.Load(_partyMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_partyMenuMessageRes);
			_partyMenuMessageRes = null;

			// 着飾りメニューメッセージ
			dresserMenuMessage = new Message();
			// Built here, between party and group finder, although Load requests dresser_menu.msg
			// before group finder. The block order only decides when each Message is created, not
			// which file it reads.
			dresserMenuMessage.Load(_dresserMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_dresserMenuMessageRes);
			_dresserMenuMessageRes = null;

			// グループファインダーメニュー
			groupFinderMenuMessage = new Message();
			// Reads group_finder_menu.msg.
			groupFinderMenuMessage.Load(_groupFinderMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_groupFinderMenuMessageRes);
			_groupFinderMenuMessageRes = null;

			// グループバトルメッセージ
			groupBattleMessage = new Message();
			// Reads group_battle.msg.
			groupBattleMessage.Load(_groupBattleMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_groupBattleMessageRes);
			_groupBattleMessageRes = null;

			// 交換所メニュー
			lotteryShopMenuMessage = new Message();
			// Reads lottery_shop_menu.msg.
			lotteryShopMenuMessage.Load(_lotteryShopMenuMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_lotteryShopMenuMessageRes);
			_lotteryShopMenuMessageRes = null;

			// カジノ
			casinoMessage = new Message();
			// Reads casino.msg.
			casinoMessage.Load(_casinoMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_casinoMessageRes);
			_casinoMessageRes = null;

			// 騎乗
			rideMessage = new Message();
			// This ride block is the last. When Apply returns, all 44 public Message fields
			// besides commonMessage are set and every handle field is null. Destroy then has only
			// Message objects left to free.
			rideMessage.Load(_rideMessageRes.GetResource());
			ResourceManager.UnloadImmidiate(_rideMessageRes);
			_rideMessageRes = null;
		}
	}
}
