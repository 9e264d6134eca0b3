/*
 * Loads a map's master tables and turns its dynamics records into wind fields. LoadRequest starts
 * a load for each non-empty name, and IsReady polls those loads. Apply parses each load into its
 * public table, releases the raw resource at once, and sets up the global wind plus one local wind
 * field per extra dynamics record. Destroy removes those fields and releases any resource Apply
 * has not consumed, so it is the matching teardown whether or not Apply ran.
 */
namespace Briletro
{
	using UnityEngine;

	//
	// オブジェクトのリソースを管理するクラス
	//
	
	public class MapObjectResource
	{
		//
		// 内部データ
		//
		
		private IResource _npcDataResource;						// NPCマスタデータ
		private IResource _gimmickDataResource;					// ギミックマスタデータ
		private IResource _actionEventDataResource;				// 動作イベントマスタデータ
		private IResource _triggerDataResource;					// トリガーマスタデータ
		private IResource _dynamicsDataResource;				// マップ動的要素マスタデータ
		/// <summary>
		/// Fields that Apply registered with DynamicsFieldManager, kept so DestroyDynamics can
		/// remove exactly those.
		/// </summary>
		private DynamicsField[] _dynamicsFields;				// 動的要素フィールド配列
		private IResource _ambientDataResource;					// マップ環境情報マスタデータ
		
		//
		// 外部データ
		//

		public MasterMapNpcData masterNpcData = new MasterMapNpcData();						// NPCマスタデータ
		public MasterMapGimmickData masterGimmickData = new MasterMapGimmickData();			// ギミックマスタデータ
		public MasterMapActionEventData masterActionEventData = new MasterMapActionEventData();	// 動作イベントマスタデータ
		public MasterMapTriggerData masterTriggerData = new MasterMapTriggerData();			// トリガーマスタデータ
		public MasterMapDynamicsData masterDynamicsData = new MasterMapDynamicsData();		// マップ動的要素マスタデータ
		public MasterMapAmbientData masterAmbientData = new MasterMapAmbientData();			// マップ環境情報マスタデータ

		//
		// リソースをロードする
		//

		public void LoadRequest(string npcName, string gimmickName, string actionEventName, string triggerName, string dynamicsName, string ambientName)
		{
			// An empty name skips that table and leaves its field unchanged; a null name throws.
			// The name "abc" loads "system/abc.bin".
			if (npcName.Length > 0) {
				_npcDataResource = ResourceManager.Load("system/" + npcName + ".bin");
			}
			if (gimmickName.Length > 0) {
				_gimmickDataResource = ResourceManager.Load("system/" + gimmickName + ".bin");
			}
			if (actionEventName.Length > 0) {
				_actionEventDataResource = ResourceManager.Load("system/" + actionEventName + ".bin");
			}
			if (triggerName.Length > 0) {
				_triggerDataResource = ResourceManager.Load("system/" + triggerName + ".bin");
			}
			if (dynamicsName.Length > 0) {
				_dynamicsDataResource = ResourceManager.Load("system/" + dynamicsName + ".bin");
			}
			if (ambientName.Length > 0) {
				_ambientDataResource = ResourceManager.Load("system/" + ambientName + ".bin");
			}
		}

		//
		// イベント情報を破棄
		//
		
		public void Destroy()
		{
			//
			// 動的要素フィールドの破棄
			//
			
			DestroyDynamics();
			
			//
			// 動的要素テーブルの破棄
			//
			
			ResourceManager.UnloadImmidiate(_dynamicsDataResource);
			// After Apply, every resource field here is already null, so these releases matter
			// only when Apply never ran.
			_dynamicsDataResource = null;
			
			ResourceManager.UnloadImmidiate(_triggerDataResource);
			_triggerDataResource = null;
			
			ResourceManager.UnloadImmidiate(_gimmickDataResource);
			_gimmickDataResource = null;
			
			ResourceManager.UnloadImmidiate(_actionEventDataResource);
			_actionEventDataResource = null;

			ResourceManager.UnloadImmidiate(_npcDataResource);
			_npcDataResource = null;

			ResourceManager.UnloadImmidiate(_ambientDataResource);
			_ambientDataResource = null;
		}

		//
		// 準備完了状態か調べる
		//
		
		public bool IsReady()
		{
			// A table that was never requested (null) counts as ready, so skipped names never
			// block. After Apply every field is null, and this returns true.
			if (_npcDataResource != null && !_npcDataResource.IsReady()) {
				return false;
			}
			if (_gimmickDataResource != null && !_gimmickDataResource.IsReady()) {
				return false;
			}
			if (_actionEventDataResource != null && !_actionEventDataResource.IsReady()) {
				return false;
			}
			if (_triggerDataResource != null && !_triggerDataResource.IsReady()) {
				return false;
			}
			if (_dynamicsDataResource != null && !_dynamicsDataResource.IsReady()) {
				return false;
			}
			if (_ambientDataResource != null && !_ambientDataResource.IsReady()) {
				return false;
			}
			
			return true;
		}

		//
		// 適用
		//
		
		public void Apply()
		{
			//
			// マスターテーブル読み込み
			//
			
			if (_npcDataResource != null) {
				// The raw resource is released as soon as its table is parsed, leaving only the
				// parsed data.
				masterNpcData.Load(_npcDataResource.GetResource());
				ResourceManager.UnloadImmidiate(_npcDataResource);
				_npcDataResource = null;
			} else {
				// With no request, the table is emptied, so data from the previous map does not
				// carry over.
				masterNpcData.Unload();
			}
			
			if (_gimmickDataResource != null) {
				masterGimmickData.Load(_gimmickDataResource.GetResource());
				ResourceManager.UnloadImmidiate(_gimmickDataResource);
				_gimmickDataResource = null;
			} else {
				masterGimmickData.Unload();
			}

			if (_actionEventDataResource != null) {
				masterActionEventData.Load(_actionEventDataResource.GetResource());
				ResourceManager.UnloadImmidiate(_actionEventDataResource);
				_actionEventDataResource = null;
			} else {
				masterActionEventData.Unload();
			}

			if (_triggerDataResource != null) {
				masterTriggerData.Load(_triggerDataResource.GetResource());
				ResourceManager.UnloadImmidiate(_triggerDataResource);
				_triggerDataResource = null;
			} else {
				masterTriggerData.Unload();
			}
			
			if (_dynamicsDataResource != null) {
				masterDynamicsData.Load(_dynamicsDataResource.GetResource());
				ResourceManager.UnloadImmidiate(_dynamicsDataResource);
				_dynamicsDataResource = null;
			} else {
				masterDynamicsData.Unload();
			}

			if (_ambientDataResource != null) {
				masterAmbientData.Load(_ambientDataResource.GetResource());
				ResourceManager.UnloadImmidiate(_ambientDataResource);
				_ambientDataResource = null;
			} else {
				masterAmbientData.Unload();
			}
			
			//
			// 動的要素情報の構築
			//

			if (masterDynamicsData.records.Length > 0) {
				// Record 0 sets the global wind; records 1 onward each become a local wind field.
				// With three records, record 0 drives the global wind and records 1 and 2 become
				// two fields.
				MapDynamicsData record = masterDynamicsData.records[0];
				DynamicsFieldManager.GetGlobalWind().SetDirection(record.direction);
				DynamicsFieldManager.GetGlobalWind().SetStrength(record.strength);
				// Length is at least 1 here, so the array holds Length-1 fields, and none when
				// only the global record exists.
				_dynamicsFields = new DynamicsField[Mathf.Max(0, masterDynamicsData.records.Length-1)];
				for (int i = 0; i < _dynamicsFields.Length; i++) {
					MapDynamicsData win = masterDynamicsData.records[i+1];
					DynamicsWindField winField = new DynamicsWindField();
					winField.SetMaxDistanceEnabled(true);
					winField.SetMaxDistance(win.maxDistance);
					winField.SetDirection(win.direction);
					winField.SetPosition(win.position);
					winField.SetStrength(win.strength);
					DynamicsFieldManager.AddField(winField);
					_dynamicsFields[i] = winField;
				}
			} else {
				// Without dynamics records, the global wind falls back to the +X direction at
				// strength 10, and no local fields are created.
				DynamicsFieldManager.GetGlobalWind().SetDirection(new Vector3(1.0f, 0.0f, 0.0f));
				DynamicsFieldManager.GetGlobalWind().SetStrength(10.0f);
			}
		}
		
		//
		// 動的要素を破棄する
		//
		
		private void DestroyDynamics()
		{
			if (_dynamicsFields != null) {
				for (int i = 0; i < _dynamicsFields.Length; i++) {
					DynamicsField dynamicsField = _dynamicsFields[i];
					// Each field added in Apply is removed from the manager; the array is then
					// nulled, so a second call does nothing.
					DynamicsFieldManager.RemoveField(dynamicsField);
				}
				_dynamicsFields = null;
			}
		}
	}
}
