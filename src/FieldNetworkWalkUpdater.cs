/*
 * Relays field walking traffic between the local player and the network walk controller reached
 * through `_field.netField.netWalk`. Outgoing, it sends the player's position and Y rotation,
 * either on demand or throttled to one send per 0.3 seconds. Incoming, `Update` is meant to run
 * once per frame and drains five event queues in a fixed order: entrants, leavers, moves,
 * battle-state changes and battle-entry availability. Each popped event goes to the matching
 * `FieldNetworkReceiver` handler. Each queue gets its own time budget, so a burst of events
 * spreads over several frames rather than stalling one.
 */
using UnityEngine;

namespace Briletro
{
    public class FieldNetworkWalkUpdater
    {
        private FieldMain _field;
        private FieldNetworkReceiver _netReceiver;
        
        /// <summary>
        /// Minimum gap, in seconds of unscaled time, between two throttled move sends.
        /// </summary>
        private const float MovePacketInterval = 0.3f;
        /// <summary>
        /// Starts at zero, so the first throttled call sends as soon as unscaled time is above
        /// zero.
        /// </summary>
        private float _nextTimeMoveSend;

        public FieldNetworkWalkUpdater(FieldMain field, FieldNetworkReceiver receiver)
        {
            _field = field;
            _netReceiver = receiver;
        }

        /// <summary>
        /// The queues are drained one after another in this order. Events left over when a budget
        /// runs out stay queued for the next call.
        /// </summary>
        public void Update()
		{
			UpdateFieldEntrant();
			UpdateFieldLeaving();
			UpdateMove();
            UpdateEntrantBattleChanged();
			UpdateAbleToEnterBattle();
		}
		
		public void SendMove(Vector3 position, float rotationY, MoveInterpolation moveMode)
		{
			NetworkControllerForWalk netWalk = _field.netField.netWalk;
			netWalk.SendMove(position, rotationY, moveMode);
		}
        
        /// <summary>
        /// Uses unscaled time, so time-scale changes do not affect the rate. For example, a send at
        /// 1.0 sets the next time to 1.3. A call at 1.25 does nothing, and a call at 1.31 sends
        /// again with Run interpolation.
        /// </summary>
        public void SendMoveRegularInterval(Character player)
        {
            var now = UnityEngine.Time.unscaledTime;
            if (_nextTimeMoveSend < now)
            {
                _nextTimeMoveSend = now + MovePacketInterval;
                SendMove(player.Position, player.GetRotationY(), MoveInterpolation.Run);
            }
        }
		
		private void UpdateFieldEntrant()
		{
			NetworkControllerForWalk netWalk = _field.netField.netWalk;
			// フィールドを出た・移った: 前のマップのキャラクターを放す (この後の参加が新しいマップのもの)
			if (netWalk.DropFieldChangeEvents(out ReplaceFieldEvent replaceField))
			{
				// Characters are removed whenever a field-change event was dropped, even when
				// `replaceField` is null or unsuccessful. Only gold is gated on success.
				_field.RemoveMapCharacters();
				if (replaceField != null && replaceField.success)
				{
					// The gold total is overwritten with the server's after-change value, not
					// adjusted by a difference.
					_field.userData.inventory.gold.money = replaceField.AfterGold;
				}
			}
			// The budget clock starts after the field-change handling, so that work is not counted
			// against the 2 ms.
			float start = UnityEngine.Time.realtimeSinceStartup;
			for (;;)
			{
				EntrantCharacter evt = netWalk.PopEntrantEventForField();
				if (evt == null)
					break;
				_netReceiver.OnRecvFieldEntrantEvent( evt );
				// The check runs after handling an event, so at least one queued event is
				// processed per call. The loop stops once about 2 ms of real time have passed
				// since `start`. The same pattern repeats in the four drain methods below.
				if (UnityEngine.Time.realtimeSinceStartup - start >= 0.002f)
					break;
			}
		}
		
		private void UpdateFieldLeaving()
		{
			NetworkControllerForWalk netWalk = _field.netField.netWalk;
			float start = UnityEngine.Time.realtimeSinceStartup;
			for (;;)
			{
				FieldLeavingEvent evt = netWalk.PopFieldLeavingEvent();
				if (evt == null)
					break;
				_netReceiver.OnRecvFieldLeavingEvent( evt );
				if (UnityEngine.Time.realtimeSinceStartup - start >= 0.002f)
					break;
			}
		}
		
		private void UpdateMove()
		{
			NetworkControllerForWalk netWalk = _field.netField.netWalk;
			float start = UnityEngine.Time.realtimeSinceStartup;
			for (;;)
			{
				MoveEvent evt = netWalk.PopMoveEvent();
				if (evt == null)
					break;
				_netReceiver.OnRecvMoveEvent( evt );
				if (UnityEngine.Time.realtimeSinceStartup - start >= 0.002f)
					break;
			}
		}
		
		private void UpdateEntrantBattleChanged()
		{
			NetworkControllerForWalk netWalk = _field.netField.netWalk;
			float start = UnityEngine.Time.realtimeSinceStartup;
			for (;;)
			{
				EntrantBattleChangedEvent evt = netWalk.PopEntrantBattleChangedEvent();
				if (evt == null)
					break;
				_netReceiver.OnRecvEntrantBattleChangedEvent( evt );
				if (UnityEngine.Time.realtimeSinceStartup - start >= 0.002f)
					break;
			}
		}
		
		private void UpdateAbleToEnterBattle()
		{
			NetworkControllerForWalk netWalk = _field.netField.netWalk;
			float start = UnityEngine.Time.realtimeSinceStartup;
			for (;;)
			{
				AbleToEnterBattleEvent evt = netWalk.PopAbleToEnterBattleEvent();
				if (evt == null)
					break;
				_netReceiver.OnRecvAbleToEnterBattleEvent( evt );
				if (UnityEngine.Time.realtimeSinceStartup - start >= 0.002f)
					break;
			}
		}
    }
}
