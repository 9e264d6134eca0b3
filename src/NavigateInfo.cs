/*
 * Tracks one guidance goal at a time, either a quest id or a map id, and drives the field's
 * navigate manager and the minimap announce icons toward it. The Set methods store the goal, zero
 * the other id, clear announce state and stop any running guidance. The Start methods then rebuild
 * the announce icon and begin route guidance. For quest goals, the target comes from the quest's
 * progress data and is dispatched by goal type to a position, a character or a trigger. When the
 * goal lies on another map, the icon points at the warp trigger toward the next map on a cached
 * route, which is shortened as the player moves along it.
 */
using UnityEngine;

using System.Collections.Generic;

namespace Briletro
{
public class NavigateInfo
{
	private FieldMain _field;

	/// <summary>
	/// Zero means no goal. The Set methods keep the two ids exclusive, and the quest id is checked
	/// first in StartNavigate, IsNavigate and CreateAnnounceIcon.
	/// </summary>
	private int navigateQuestId = 0;
	private int navigateMapId = 0;

	/// <summary>
	/// Cached route from the current map to the announce target's map, as filled by GetRoute. The
	/// last entry is compared with the current map and the second-to-last entry is the next map. It
	/// is set to null whenever an icon is placed directly or the icon count changes, which forces a
	/// fresh GetRoute.
	/// </summary>
	private List<int> announceRouteList;

	public NavigateInfo(FieldMain field)
	{
		_field = field;
	}

	/// <summary>
	/// Resolves the stored goal to a navigate target and starts the manager. For a quest, progress
	/// data is looked up using whether the quest is already offered, and nothing starts if there is
	/// no data or its mapGoalId is 0. A map goal navigates to the zero position of that map.
	/// </summary>
	public void StartNavigate()
	{
		if(navigateQuestId != 0){
			bool isQuestOffered = _field.saveData.IsQuestOffer(navigateQuestId);
			QuestProgressData progressData = _field.questManager.GetProgressData(navigateQuestId, isQuestOffered);
			if(progressData != null && progressData.mapGoalId != 0){
				NavigateTargetDecision.NavigateType type = NavigateTargetDecision.NavigateType.Normal;

				switch(progressData.goalType){
				case QuestProgressGoalType.Position:
					{
						_BeginNavigateToPosition(progressData.mapGoalId, progressData.goalOffset, type);
					}
					break;
				case QuestProgressGoalType.Npc:
					{
						_BeginNavigateToChara(progressData.mapGoalId, progressData.goalObjectId, progressData.goalOffset, type);
					}
					break;
				case QuestProgressGoalType.Trigger:
					{
						_BeginNavigateToTrigger(progressData.mapGoalId, progressData.goalObjectId, progressData.goalOffset, type);
					}
					break;
				}
				_field.fieldContext.navigateManager.BeginNavigate();
			}
		}else if(navigateMapId != 0){
			_BeginNavigateToPosition(navigateMapId, Vector3.zero, NavigateTargetDecision.NavigateType.Normal);
			_field.fieldContext.navigateManager.BeginNavigate();
		}
	}

	/// <summary>
	/// Recomputes the target from the stored ids instead of restoring a saved one, so a map change
	/// or new quest progress since the suspend is picked up.
	/// </summary>
	public void ResumeNavigate()
	{
		StartNavigate();
	}

	/// <summary>
	/// Stops the manager but keeps both ids, so ResumeNavigate can restart guidance later.
	/// </summary>
	public void SuspendNavigate()
	{
		_field.fieldContext.navigateManager.EndNavigate();
	}

	public bool IsNavigate()
	{
		if(navigateQuestId != 0){
			return true;
		}else if(navigateMapId != 0){
			return true;
		}else{
			return false;
		}
	}

#region 受注ストーリークエストへの誘導
	/// <summary>
	/// Replaces any map goal, and passing 0 clears guidance entirely. Icons, character effects and
	/// the running guidance are all cleared, but nothing is restarted here.
	/// </summary>
	public void SetNavigateByQuestId(int questId)
	{
		this.navigateQuestId = questId;
		this.navigateMapId = 0;

		this.ResetAnnounce();

		_field.fieldContext.navigateManager.EndNavigate();
	}

	/// <summary>
	/// The order matters: Set clears the old state before the icon and the route are rebuilt for
	/// the new quest.
	/// </summary>
	public void StartNavigateByQuestId(int questId)
	{
		SetNavigateByQuestId(questId);
		CreateAnnounceIcon();
		StartNavigate();
	}

	/// <summary>
	/// Clears only when the given quest is the current goal, so ending some other quest leaves
	/// guidance as it is.
	/// </summary>
	public void ClearNavigateByQuestId(int questId)
	{
		if(navigateQuestId == questId){
			SetNavigateByQuestId(0);
		}
	}

	public int GetNavigateQuestId()
	{
		return this.navigateQuestId;
	}
#endregion

#region 拠点ダウンロードへの誘導
	/// <summary>
	/// Mirror of SetNavigateByQuestId for a map goal; passing 0 clears guidance.
	/// </summary>
	public void SetNavigateByMapId(int mapId)
	{
		this.navigateQuestId = 0;
		this.navigateMapId = mapId;
		
		this.ResetAnnounce();

		_field.fieldContext.navigateManager.EndNavigate();
	}

	public void StartNavigateByMapId(int mapId)
	{
		SetNavigateByMapId(mapId);
		CreateAnnounceIcon();
		StartNavigate();
	}

	public void ClearNavigateByMapId(int mapId)
	{
		if(navigateMapId == mapId){
			SetNavigateByMapId(0);
		}
	}

	public int GetNavigateMapId()
	{
		return this.navigateMapId;
	}
#endregion

	/// <summary>
	/// Rebuilds a single minimap announce icon at index 0 for the current goal. For a quest, the
	/// icon is an offer announce until the quest is offered and a progress announce after that. A
	/// map goal uses None. With no goal, nothing is reset.
	/// </summary>
	public void CreateAnnounceIcon()
	{
		if(navigateQuestId != 0){
			ResetAnnounce();

			bool isQuestOffered = _field.saveData.IsQuestOffer(navigateQuestId);
			QuestProgressData progressData = _field.questManager.GetProgressData(navigateQuestId, isQuestOffered);
			if(progressData != null && progressData.mapGoalId != 0){
				SetAnnounceIconSize(1);

				QuestOutsideOption outsideOption;
				if(isQuestOffered){
					outsideOption = QuestOutsideOption.ProgressAnnounce;
				}else{
					outsideOption = QuestOutsideOption.OfferAnnounce;
				}

				switch(progressData.goalType){
				case QuestProgressGoalType.Position:
					{
						SetAnnounceIconByPosition(0, progressData.mapGoalId, progressData.goalOffset, outsideOption);
					}
					break;
				case QuestProgressGoalType.Npc:
					{
						SetAnnounceIconByChara(0, progressData.mapGoalId, progressData.goalObjectId, outsideOption);
					}
					break;
				case QuestProgressGoalType.Trigger:
					{
						SetAnnounceIconByTrigger(0, progressData.mapGoalId, progressData.goalObjectId, outsideOption);
					}
					break;
				}
			}
		}else if(navigateMapId != 0){
			ResetAnnounce();
			SetAnnounceIconSize(1);
			SetAnnounceIconByPosition(0, navigateMapId, Vector3.zero, QuestOutsideOption.None);
		}
	}

	/// <summary>
	/// Any of the three announce options spawns the announce effect, parents it to the character 2
	/// units above its origin and stores it on the character. Any other option destroys the
	/// character's effect.
	/// </summary>
	private void SetCharacterQuestOutsideOption(Character c, QuestOutsideOption outsideOption)
	{
		c.outsideOption = outsideOption;
		switch(outsideOption){
		case QuestOutsideOption.OfferAnnounce:
		case QuestOutsideOption.ProgressAnnounce:
		case QuestOutsideOption.CompleteAnnounce:
			IEffect effect = EffectManager.CreateEffect(_field.fieldResource.questAnnounceEffectResource.GetResource());
			effect.selfTransform.SetParent(c.selfTransform, false);
			effect.selfTransform.localPosition = new Vector3(0f, 2f, 0f);
			effect.Play();
			c.questAnnounceEffect = effect;
			break;
		default:
			c.DestroyQuestAnnounceEffect();
			break;
		}
	}

	/// <summary>
	/// Passes party members 1 and 0, the current map and the route table, so the manager can plan a
	/// path from here to the character on the goal map. The trigger and position variants below
	/// work the same way.
	/// </summary>
	private void _BeginNavigateToChara(int mapId, int characterId, Vector3 goalOffset, NavigateTargetDecision.NavigateType type)
	{
		int memberId1 = _field.saveData.GetPartyMemberId(1);
		int memberId0 = _field.saveData.GetPartyMemberId(0);

		_field.fieldContext.navigateManager.SetNavigateByCharacter(
			memberId1, memberId0, _field.fieldContext.mapManager.mapId, mapId, characterId, goalOffset, type, _field.fieldContext.routeTableManager);
	}

	private void _BeginNavigateToTrigger(int mapId, int triggerId, Vector3 goalOffset, NavigateTargetDecision.NavigateType type)
	{
		int memberId1 = _field.saveData.GetPartyMemberId(1);
		int memberId0 = _field.saveData.GetPartyMemberId(0);
		
		_field.fieldContext.navigateManager.SetNavigateByTrigger(
			memberId1, memberId0, _field.fieldContext.mapManager.mapId, mapId, triggerId, goalOffset, type, _field.fieldContext.routeTableManager);
	}

	private void _BeginNavigateToPosition(int mapId, Vector3 pos, NavigateTargetDecision.NavigateType type)
	{
		int memberId1 = _field.saveData.GetPartyMemberId(1);
		int memberId0 = _field.saveData.GetPartyMemberId(0);

		_field.fieldContext.navigateManager.SetNavigateByPosition(
			memberId1, memberId0, _field.fieldContext.mapManager.mapId, mapId, pos, type, _field.fieldContext.routeTableManager);
	}

	/// <summary>
	/// Sets the icon count to 0, which also drops the cached route, and sets every field character
	/// to None, removing their announce effects.
	/// </summary>
	private void ResetAnnounce()
	{
		SetAnnounceIconSize(0);

		int count = _field.fieldContext.characterManager.GetCharacterCount();
		for(int i = 0; i < count; i++){
			Character c = _field.fieldContext.characterManager.GetCharacterByIndex(i);
			SetCharacterQuestOutsideOption(c, QuestOutsideOption.None);
		}
	}

	/// <summary>
	/// Every call discards the cached route, since the icons it served are being replaced.
	/// </summary>
	private void SetAnnounceIconSize(int length)
	{
		_field.fieldContext.uiField.uiMiniMap.SetAnnounceIconSize(length);
		this.announceRouteList = null;
	}

	/// <summary>
	/// On the goal map, the character is tagged both on the minimap and in the field. On other
	/// maps, the icon falls back to the warp toward the next map.
	/// </summary>
	private void SetAnnounceIconByChara(int index, int mapId, int characterId, QuestOutsideOption type)
	{
		if(_field.fieldContext.mapManager.mapId == mapId){
			_field.fieldContext.uiField.uiMiniMap.SetAnnounceIconByCharacterId(index, characterId, type);
			Character c = _field.fieldContext.characterManager.GetActorById(characterId);
			SetCharacterQuestOutsideOption(c, type);
			this.announceRouteList = null;
		}else{
			SetAnnounceIconToNextMapTrigger(index, mapId, type);
		}
	}

	private void SetAnnounceIconByTrigger(int index, int mapId, int triggerId, QuestOutsideOption type)
	{
		// Uses the first master trigger row with this id whose live trigger is enabled. If none is
		// enabled, no icon is placed.
		if(_field.fieldContext.mapManager.mapId == mapId){
			foreach(var row in _field.fieldContext.mapObjectResource.masterTriggerData.records){
				if(row.id == triggerId && _field.fieldContext.triggerManager.GetById(row.id).IsEnabled()){
					SetAnnounceIconByPosition(index, mapId, row.position, type);
					break;
				}
			}
			this.announceRouteList = null;
		}else{
			SetAnnounceIconToNextMapTrigger(index, mapId, type);
		}
	}

	private void SetAnnounceIconByPosition(int index, int mapId, Vector3 pos, QuestOutsideOption type)
	{
		if(_field.fieldContext.mapManager.mapId == mapId){
			_field.fieldContext.uiField.uiMiniMap.SetAnnounceIconToPosition(index, pos.x, pos.z, type);
			this.announceRouteList = null;
		}else{
			SetAnnounceIconToNextMapTrigger(index, mapId, type);
		}
	}

	//  次マップへの移動用トリガー(ワープ地点)にアナウンスアイコンを設定
	private bool SetAnnounceIconToNextMapTrigger(int index, int mapId, QuestOutsideOption type)
	{
		// Returns false without placing an icon when the route has fewer than two entries.
		// Otherwise it returns true, even if no matching warp is found.
		int selfMapId = _field.fieldContext.mapManager.mapId;

		// The route is fetched once and then reused across calls until something sets it to null.
		if(this.announceRouteList == null){
			_field.fieldContext.routeTableManager.GetRoute(selfMapId, mapId, out this.announceRouteList);
			if(this.announceRouteList.Count < 2){
				this.announceRouteList = null;
				return false;
			}
		}

		// 通過したワープトリガがあるか
		if(selfMapId != this.announceRouteList[this.announceRouteList.Count -1]){
			// The player has changed maps since the route was fetched. If they stepped onto the
			// next map, its last entry is dropped; for example, route [goal, B, A] after moving
			// from A to B becomes [goal, B]. Any other move fetches a new route from here.
			if(this.announceRouteList[this.announceRouteList.Count -2] == selfMapId){
				this.announceRouteList.RemoveAt(this.announceRouteList.Count -1);
			}else{
				_field.fieldContext.routeTableManager.GetRoute(selfMapId, mapId, out this.announceRouteList);
				if(this.announceRouteList.Count < 2){
					this.announceRouteList = null;
					return false;
				}
			}
		}

		// The icon goes on the first enabled warp trigger on this map whose destination is the
		// next map on the route.
		int nextMapId = this.announceRouteList[this.announceRouteList.Count -2];
		foreach(var row in _field.fieldContext.mapObjectResource.masterTriggerData.records){
			if(row.triggerType == MapTriggerType.Warp
				&& row.warpMapId == nextMapId
				&& _field.fieldContext.triggerManager.GetById(row.id).IsEnabled()){

				_field.fieldContext.uiField.uiMiniMap.SetAnnounceIconToPosition(index, row.position.x, row.position.z, type);
				break;
			}
		}//of foreach

		return true;
	}
}
}
