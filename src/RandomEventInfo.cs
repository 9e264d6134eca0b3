/*
 * State for a random kill-count event, offered when the party starts walking after entering a map.
 * InitRandomEvent sets the sync minute and the shortest interval, and SetMapEnter arms one offer
 * check. UpdateRandomEventForWalkStart may roll an event, pick a weighted enemy and a kill count,
 * play the offer cutscene and post a server message. UpdateRandomEventForBattleResult counts kills
 * and steps sequence 0 to 3: counting, clear cutscene, reward screen, then completion and reset.
 * As a struct, it only keeps changes when it is updated in place, not through a copy.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

namespace Briletro
{
public struct RandomEventInfo
{
	private long nextSyncTime;
	private int syncInterval;
	private RandomEventData eventData;
	private int subCount;
	private int sequence;
	private bool offer;
	private bool mapEnter;
	private int killEnemyNum;
	private EnemyData killEnemyData;
	
	public void InitRandomEvent(FieldContext fieldContext, MasterDatas masterDatas)
	{
		// Stores only the minute-of-hour (0 to 59), so the interval check below compares within
		// one hour, taking the difference modulo 60 across the hour wrap.
		nextSyncTime = fieldContext.serverDateTime.Minute;

		// The smallest occurrenceMinite across all event rows becomes the first interval. With no
		// rows, it stays int.MaxValue.
		int min = int.MaxValue;
		for(int index = 0;index < masterDatas.masterRandomEventData.records.Length;index++){
			RandomEventData eventData = masterDatas.masterRandomEventData.records[index];
			if(min > eventData.occurrenceMinite){
				min = eventData.occurrenceMinite;
			}
		}
		syncInterval = min;
	}

	public void CancelRandomEvent(ServerMessenger serverMessenger)
	{
		Cancel();
		serverMessenger.setServerMessageForClientSystem(string.Empty);
	}
	
	public bool UpdateRandomEventForWalkStart(FieldMain field, FieldSceneList sceneList, FieldContext fieldContext, MasterDatas masterDatas, SaveData saveData, ServerMessenger serverMessenger, PartnerAction partnerAction)
	{
		// The flag is cleared before any check, so an offer that doesn't happen waits for the next
		// SetMapEnter.
		if(mapEnter){
			mapEnter = false;

			if(masterDatas.masterRandomEventData.records.Length > 0){
				List<RandomEventEnemyData> list = masterDatas.masterRandomEventEnemyData.GetListByMapId(saveData.fieldData.mapId);
				if(list != null){
					int serverMinite = fieldContext.serverDateTime.Minute; 
					
					// Minutes since the last roll, wrapped into 0 to 59. A sync at minute 55 and a
					// current minute of 5 give ((5-55)%60+60)%60 = 10.
					bool newData = (((serverMinite - nextSyncTime) % 60) + 60) % 60 >= syncInterval;
					if(newData){
						// Rows are tried in order, each with its own percent roll. The first hit
						// becomes the event and resets the interval and the sync minute. If none
						// hits, any earlier eventData is kept.
						for(int index = 0;index < masterDatas.masterRandomEventData.records.Length;index++){
							RandomEventData newEventData = masterDatas.masterRandomEventData.records[index];
							int ratio = UnityEngine.Random.Range(0,100);
							if(ratio < newEventData.occurrenceRatio){
								syncInterval = newEventData.occurrenceMinite;
								eventData = newEventData;
								nextSyncTime = serverMinite;
								break;
							}
						}
					}
					
					if(eventData != null){
						int sum = 0;
						for(int index = 0;index < list.Count;index++){
							sum += list[index].weight;
						}
						
						if(sum > 0){
							// Weighted pick: weights 3 and 1 give a sum of 4, so rand 0 to 2
							// selects the first enemy and rand 3 selects the second after 3 is
							// subtracted.
							int rand = UnityEngine.Random.Range(0,sum);
							RandomEventEnemyData enemy = null;
							for(int index = 0;index < list.Count;index++){
								RandomEventEnemyData e = list[index];
								if(rand < e.weight){
									enemy = e;
									break;
								}
								
								rand -= e.weight;
							}
							
							if(enemy != null){
								EnemyData enemyRow = masterDatas.masterEnemyData.GetById(enemy.enemyId);
								if(enemyRow != null){
									// The +1 is needed because the int overload of Random.Range
									// excludes its max, and it makes maxKillNum reachable.
									int killCount = UnityEngine.Random.Range(enemy.minKillNum,enemy.maxKillNum + 1);
									
									killEnemyData = enemyRow;
									killEnemyNum = killCount;
									offer = true;
									UpdateRandomEventServerMessage(fieldContext, serverMessenger);

									field.TransitionCutsceneMode(eventData.startCutsceneId);															
									partnerAction.Action(PartnerActionTrigger.RandomEventOffer, eventData.id, killEnemyNum, subCount);
									return true;
								}
							}
						}				
					}
				}
			}
		}

		return false;
	}

	public bool UpdateRandomEventForBattleResult(FieldMain field, FieldSceneList sceneList, FieldContext fieldContext, ServerMessenger serverMessenger, PartnerAction partnerAction, UIFade fade)
	{
		if(offer){			
			if(sequence == 0){
				BattleResult battleResult;
				sceneList.battle.GetResult(out battleResult);
				
				// Counts defeated enemies whose id is the target's. Progress is capped at
				// killEnemyNum, and reaching it moves to sequence 1 within the same call.
				int count = 0;
				for(int i = 0;i < battleResult.enemyIds.Length;i++){
					if(battleResult.enemyIds[i] == killEnemyData.id){
						count++;
					}
				}
				subCount += count;
				
				if(subCount >= killEnemyNum){
					subCount = killEnemyNum;
					sequence = 1;
				}
				
				UpdateRandomEventServerMessage(fieldContext, serverMessenger);
				
				if(count > 0){
					partnerAction.Action(PartnerActionTrigger.RandomEventKillEnemy, eventData.id, killEnemyNum, subCount);
				}
			}
			
			// Sequences 1 and 2 each start a cutscene or the reward screen and return true, so
			// each later call advances one step. Sequence 3 reports completion and resets,
			// returning false.
			if(sequence == 1){
				field.TransitionCutsceneMode(eventData.clearCutsceneId);
				sequence = 2;
				return true;
			}
			
			if(sequence == 2){
				fade.FadeIn();
				field.sceneDirector.TransitionQuestRewardMode(eventData.questRewardId, true);
				sequence = 3;
				return true;
			}
			
			if(sequence == 3){
				partnerAction.Action(PartnerActionTrigger.RandomEventComplete, eventData.id, killEnemyNum, subCount);
				CancelRandomEvent(serverMessenger);
			}
		}
		
		return false;
	}

	public void UpdateRandomEventServerMessage(FieldContext fieldContext, ServerMessenger serverMessenger)
	{
		// The template gets the enemy name, the target count, the current count and the target
		// count again, in that order.
		string name = fieldContext.messageResource.displayNameMessage.GetMessage(killEnemyData.nameId);
		string killNum = killEnemyNum.ToString();
		serverMessenger.setServerMessageForClientSystem(
			TextUtil.Replace(eventData.serverMessage, name,killNum,subCount.ToString(),killNum)
		);
	}
	
	public bool IsOffer()
	{
		return offer;
	}
	
	public void SetMapEnter()
	{
		mapEnter = true;
	}
	
	/// <summary>
	/// Clears all event progress but keeps nextSyncTime and syncInterval, so the wait since the
	/// last roll still applies.
	/// </summary>
	private void Cancel()
	{
		eventData = null;
		
		subCount = 0;
		sequence = 0;
		offer = false;
		mapEnter = false;
		killEnemyNum = 0;
		killEnemyData = null;
	}
}
}
