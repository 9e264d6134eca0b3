/*
 * Keeps the client-side state of a party recruitment: content id, state, player count, selection
 * deadline and a queue of received events. OnRecvGroupFinderEvent filters and enqueues events, and
 * ExecuteRecvEvent later drains them into a receiver under a small per-call time budget. Update
 * counts down a cooldown on sending entry requests, and IsMatching needs both a known content id
 * and a state other than None.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Briletro
{
	// パーティー募集の情報
	public class GroupFinderInfoList
	{
		/// <summary>
		/// Drained front-first, so events reach the receiver in arrival order; Clear drops any not
		/// yet handled.
		/// </summary>
		private List<GroupFinderEvent> receivedPacketList = new List<GroupFinderEvent>();

		private bool allowGroupFinder;				// 人数条件を満たして参加できるか？

		private GroupFinderState currentState;		// 現在の状態
		private int contentId;						// マスターID：パーティー募集ではマスター側のIDが使われる
		private int playerNum;						// 同期した参加人数

		private long fixEntryEndTimeTicks;			// 確定選択の時間

		private float remainedLimitTime;			// 参加申請の送信可能までの時間

		private const float LimitTime = 60.0f;		// エラーを考慮して少し長めに規制


		public GroupFinderInfoList()
		{
		}

		public bool IsMatching()
		{
			// パーティー募集中の確認はID知っているか？
			if( contentId == 0 ) return false;

			// 状態がNoneの場合は募集していない
			if( currentState == GroupFinderState.None ) return false;

			return true;
		}

		/// <summary>
		/// allowGroupFinder and remainedLimitTime survive Clear, so the enter-field permission and
		/// any running entry cooldown are kept.
		/// </summary>
		public void Clear()
		{
			contentId = 0;
			playerNum = 0;
			fixEntryEndTimeTicks = 0;
			currentState = GroupFinderState.None;
			receivedPacketList.Clear();
		}

		public bool HasGroupFinderEvent()
		{
			return receivedPacketList.Count > 0;
		}

		public bool IsFixGroupState()
		{
			return currentState == GroupFinderState.SelectionFixMember || IsWaitingOtherFixMember() == true;
		}

		public bool IsWaitingOtherFixMember()
		{
			return currentState == GroupFinderState.WaitingOtherFixMember;
		}

		public bool IsExitFieldState()
		{
			return currentState == GroupFinderState.ExitField;
		}

		public void SetContentInfo( int newContentId, GroupFinderState newState, int newPlayerNum )
		{
			contentId = newContentId;
			currentState = newState;
			playerNum = newPlayerNum;
		}

		public int GetContentId()
		{
			return contentId;
		}

		public int GetPlayerNum()
		{
			return playerNum;
		}

		public long GetFixEntryEndTimeTicks()
		{
			return fixEntryEndTimeTicks;
		}

		// 受信したパーティー募集に関するイベントを実行
		public bool ExecuteRecvEvent( IGroupFinderEventReceiver receiver )
		{
			// Stops at the first event the receiver answers true for and leaves the rest queued;
			// otherwise it stops after 0.002 s of real time, so a long backlog spreads over
			// several calls. At least one queued event is handled per call, and an empty queue
			// returns false.
			float startTime = Time.realtimeSinceStartup;

			while( receivedPacketList.Count > 0 ) {
				GroupFinderEvent packet = receivedPacketList[0];
				receivedPacketList.RemoveAt( 0 );
				bool result = receiver.OnRecvGroupFinderEvent( packet );
				if( result ) {
					return true;    // Scene遷移は中断して抜ける
				}

				float currentTime = Time.realtimeSinceStartup;
				float currentTimeSpan = currentTime - startTime;
				const float LimitSeconds = 0.002f;
				if( currentTimeSpan >= LimitSeconds ) {
					break;
				}
			}
			return false;
		}


		public void Update( float deltaTime )
		{
			// Counts down only while positive, so the value can end slightly below zero, and
			// IsEntryApplyLimited then reads false.
			if( remainedLimitTime > 0.0f ) remainedLimitTime -= deltaTime;
		}

		public void SetEntryApplyLimit()
		{
			remainedLimitTime = LimitTime;
		}

		public bool IsEntryApplyLimited()
		{
			return remainedLimitTime > 0.0f;
		}

		public bool IsGroupFinderAllowed()
		{
			return allowGroupFinder;
		}

		/// <summary>
		/// Clears the boss tutorial flag for boss or event content and the dungeon one for dungeon
		/// content; the contentId parameter shadows the field, which stays unchanged.
		/// </summary>
		public void SetContentSaveData( int contentId, MasterDatas masterDatas, SaveData saveData )
		{
			GroupFinderData data = masterDatas.masterGroupFinderData.GetById( contentId );
			if( data != null ) {
				if( data.contentCategory == GroupFinderContentCategory.BossBattle ||
					data.contentCategory == GroupFinderContentCategory.Event ) {
					if( saveData.IsGlobalFlag( SaveData.GlobalFlag.tutorialBossMatching ) ) {
						saveData.SetGlobalFlag( SaveData.GlobalFlag.tutorialBossMatching, false );
					}
				} else if( data.contentCategory == GroupFinderContentCategory.Dungeon ) {
					if( saveData.IsGlobalFlag( SaveData.GlobalFlag.tutorialDungeonMatching ) ) {
						saveData.SetGlobalFlag( SaveData.GlobalFlag.tutorialDungeonMatching, false );
					}
				}
			}
		}

		public void OnRecvEnterFieldEvent(EnterFieldEvent packet)
		{
			allowGroupFinder = (packet.Flags & EnterFieldFlag.AllowGroupFinder) != EnterFieldFlag.None;
		}
		public void OnRecvGroupFinderEvent(GroupFinderEvent packet)
		{
			// A packet with id 0, or one arriving while no id is known, is queued regardless.
			if( contentId != 0 && packet.MstGroupFinderId != 0 ) {
				// 指定のIDのものじゃなかったら破棄
				if( contentId != packet.MstGroupFinderId ) return;
			}
			// A missing or non-positive end time keeps the previous deadline.
			if( packet.SelectionEndTime != null && packet.SelectionEndTime.ticksOfUniversalTime > 0 ) {
				fixEntryEndTimeTicks = packet.SelectionEndTime.ticksOfUniversalTime;
			}
			receivedPacketList.Add( packet );
		}
	}
}
