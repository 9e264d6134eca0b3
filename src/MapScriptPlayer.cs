/*
 * Routes map events to a ScriptEventPlayer under the script id stored by LoadRequest. Enter and
 * TriggerInEvent start scripts. The condition queries, Refresh and the result callbacks run the
 * map script at a given timing and may read back its list of ints. IsReady always returns true,
 * and Apply does nothing.
 */
namespace Briletro
{
	using System.Collections.Generic;
	using UnityEngine;

	//
	// マップスクリプトを再生するクラス
	//

	public class MapScriptPlayer
	{
		/// <summary>
		/// Zero until LoadRequest sets it; every call below passes it as the map script to run.
		/// </summary>
		private int _scriptId;
		private ScriptEventPlayer _scriptEventPlayer;

		//
		// 構築メソッド
		//

		public MapScriptPlayer(ScriptEventPlayer scriptEventPlayer)
		{
			_scriptEventPlayer = scriptEventPlayer;
		}

		//
		// スクリプトロードリクエスト
		//
		
		public void LoadRequest(int mapId, int scriptId)
		{
			// Only the script id is kept; nothing is loaded here.
			_scriptId = scriptId;
		}

		//
		// スクリプトを破棄する
		//
		
		public void Destroy()
		{
			// Destroys the ScriptEventPlayer passed to the constructor, so it must not be used
			// afterwards.
			_scriptEventPlayer.Destroy();
		}
		
		//
		// 更新処理
		//

		public void Update()
		{
			_scriptEventPlayer.Update();
		}
		
		//
		// 準備完了状態か調べる
		//
		
		public bool IsReady()
		{
			return true;
		}
		
		//
		// 実行中か調べる
		//
		
		public bool IsRun()
		{
			return _scriptEventPlayer.IsRun();
		}

		//
		// 適用する
		//
		
		public void Apply()
		{
		}
		
		//
		// マップに入った
		//
		
		public void Enter()
		{
			// スクリプトを実行する
			_scriptEventPlayer.StartScript(ScriptEventType.Map, _scriptId, ScriptEventTiming.MapOnEnter, 0, 0);
		}
		
		//
		// リフレッシュ
		//

		public void Refresh()
		{
			// The list the script returns is ignored here.
			_scriptEventPlayer.ExecuteMapEvent(_scriptId, ScriptEventTiming.MapOnRefresh, 0, 0);
		}
		
		//
		// 未受注クエストを登録する
		//
		
		public void CreateNoOfferQuestTrigger(TriggerManager triggerManager, MasterMapTriggerData masterTriggerData)
		{
			// スクリプト実行後はクエスト関連の処理によりトリガー状態が変動する可能性があるので、実行前に全てをfalseにしておく
			foreach (MapTriggerData item in masterTriggerData.records)
			{
				// Only Map-type triggers are reset; other trigger types keep their state.
				if (item.triggerType == MapTriggerType.Map) {
					triggerManager.SetEnabled(item.id, false);
				}
			}
			
			// スクリプト実行で条件式が真だったトリガーをtrueにする
			List<int> retTriggerList = _scriptEventPlayer.ExecuteMapEvent(_scriptId, ScriptEventTiming.MapTriggerCondition, 0, 0);
			for (int i = 0; i < retTriggerList.Count; i++)
			{
				int triggerId = retTriggerList[i];
				// Ids of zero or less are skipped, so a result of [3, 0, 7] enables triggers 3 and
				// 7.
				if (triggerId > 0)
				{
					triggerManager.SetEnabled(triggerId, true);
				}
			}
		}
		
		//
		// トリガーの入るスクリプトイベントを実行する
		//
		
		public void TriggerInEvent(int triggerId)
		{
			// スクリプトを実行する
			_scriptEventPlayer.StartScript(ScriptEventType.Map, _scriptId, ScriptEventTiming.MapTriggerEvent, 0, triggerId);
		}

		//
		// ギミック表示条件を取得する
		//

		public VisualOption GetGimmickCondition(int charaId)
		{
			List<int> ret = _scriptEventPlayer.ExecuteMapEvent(_scriptId, ScriptEventTiming.MapGimmickCondition, charaId, 0);
			// No result means Auto. Otherwise only the first value is used, cast unchecked, so a
			// number that matches no VisualOption member passes through as is.
			if (ret.Count == 0) {
				return VisualOption.Auto;
			}
			return (VisualOption)ret[0];
		}
		
		//
		// ギミックの入るスクリプトイベントを実行する
		//
		
		public void GimmickInEvent(int gimmickId)
		{
		}
		
		//
		// NPC表示条件を取得する
		//
		
		public VisualOption GetNpcCondition(int charaId)
		{
			// Same rule as GetGimmickCondition, queried at the NPC condition timing.
			List<int> ret = _scriptEventPlayer.ExecuteMapEvent(_scriptId, ScriptEventTiming.MapNpcCondition, charaId, 0);
			if (ret.Count == 0) {
				return VisualOption.Auto;
			}
			return (VisualOption)ret[0];
		}

		//
		// 戦闘後リザルト要求時のスクリプトイベントを実行する
		//
		
		public void CallBattleAfterResultRequest(int enemyPartyId, BattleResultType battleResultType)
		{
			// スクリプトを実行する
			_scriptEventPlayer.ExecuteMapEvent(_scriptId, ScriptEventTiming.BattleAfterResultRequest, enemyPartyId, (int)battleResultType);
		}

		//
		// 宝箱ドロップ後リザルト要求時のスクリプトイベントを実行する
		//
		
		public void CallDropChestAfterResultRequest()
		{
			// スクリプトを実行する
			_scriptEventPlayer.ExecuteMapEvent(_scriptId, ScriptEventTiming.DropChestAfterResultRequest, 0, 0);
		}
		
		//
		// 採集後リザルト要求時のスクリプトイベントを実行する
		//
		
		public void CallHarvestAfterResultRequest(int harvestId)
		{
			// スクリプトを実行する
			_scriptEventPlayer.ExecuteMapEvent(_scriptId, ScriptEventTiming.HarvestAfterResultRequest, harvestId, 0);
		}
		
		//
		// 宝箱後リザルト要求時のスクリプトイベントを実行する
		//
		
		public void CallTreasureAfterResultRequest(int treasureId)
		{
			// スクリプトを実行する
			_scriptEventPlayer.ExecuteMapEvent(_scriptId, ScriptEventTiming.TreasureAfterResultRequest, treasureId, 0);
		}
		
		//
		// 釣り後リザルト要求時のスクリプトイベントを実行する
		//
		
		public void CallFishingAfterResultRequest(int fishingPointId)
		{
			// スクリプトを実行する
			_scriptEventPlayer.ExecuteMapEvent(_scriptId, ScriptEventTiming.FishingAfterResultRequest, fishingPointId, 0);
		}
		
		//
		// 発掘後リザルト要求時のスクリプトイベントを実行する
		//
		
		public void CallMiningAfterResultRequest(int miningId)
		{
			// スクリプトを実行する
			_scriptEventPlayer.ExecuteMapEvent(_scriptId, ScriptEventTiming.MiningAfterResultRequest, miningId, 0);
		}
	}
}
