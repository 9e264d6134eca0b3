/*
 * Runs the boot sequence as a scene. Start stores the shared tools and data and enters the Load
 * state at once; entering Load clears character save data, resets the config, starts the local
 * boot load, and initializes push and tracking. Each Update then polls StateLoad. Step 0 waits
 * until the local boot data is ready, then loads the config and applies the screen resolution.
 * Step 1 applies all config, loads the AssetManager and sets the state to Null, which IsFinished
 * reports as done.
 */
using UnityEngine;

namespace Briletro
{
	public class BootMain : IScene
	{
		//---------------------------------------------
		//	型
		//---------------------------------------------

		//	--------------------
		//	ステート
		//	--------------------
		private	enum	StateId
		{
			Null = 0,
			Load,
		}


		//---------------------------------------------
		//	メンバ
		//---------------------------------------------

		// ステート
		private StateId _state;

		// 参照
		private TrackingTool			_trackingTool;
		private PushTool				_pushTool;
		private SaveData				_saveData;
		private GameConfigData			_gameConfigData;

		/// <summary>
		/// Sub-step inside the Load state: 0 waits for the local data and 1 finishes. Nothing
		/// resets it, so each instance runs the sequence only once.
		/// </summary>
		private int						_step;


		// コンストラクタ
		public BootMain()
		{
		}

		// 開始
		public void Start( TrackingTool trackingTool, PushTool pushTool, SaveData saveData, GameConfigData gameConfigData )
		{
			_trackingTool		= trackingTool;
			_pushTool			= pushTool;
			_saveData			= saveData;
			_gameConfigData		= gameConfigData;
			SetState( StateId.Load );
		}

		// 解放
		public void Destroy()
		{
		}

		// 更新
		public void Update()
		{
			switch( _state ){
			case StateId.Load:
				StateLoad();
				break;
			}
		}

		// 終了しているかどうかを返す
		public bool IsFinished()
		{
			return ( _state == StateId.Null );
		}

		//ステートセット
		private void SetState( StateId state )
		{
			_state				= state;

			// Entry actions run here, once per transition. Update only polls, so Load's one-time
			// setup is not repeated every frame.
			switch( _state ){
			case StateId.Load:
				Load();
				break;
			}
		}
		
		private void Load()
		{
			//	キャラクター固有セーブデータをクリアする(ゲスト用データが残っていて暗号鍵エラーが出ている不具合対策
			_saveData.ClearCharacterSaveData();

			//	コンフィグ初期化
			_saveData.configData.SetDefault();
			_saveData.configData.ClearChanged();

			//	セーブデータ読み込み(起動に必要な設定SaveData)
			GlobalData.LoadLocalForBoot();

			//	Push
			_pushTool.Initialize();

			//	端末のCrash対応を試みます
			FixAndroidOCrash.TryFix();

			// 外部解析系の初期化
			_trackingTool.Initialize(_gameConfigData.GetAppId());
		}

		private void StateLoad()
		{
			switch(_step)
			{
				case 0:
				{
					// Checked every frame until the load started in Load reports ready. Until then
					// Update returns with the step unchanged.
					if (GlobalData.IsReadyLocalForBoot())
					{
						//	localのSaveData読み終わったら
						
						//	Config読み込み
						GlobalData.LoadConfig();

						_saveData.configData.ApplyScreenResolution();
						_step = 1;
					}
					break;
				}
				case 1:
				{
					// Configの設定を反映する
					_saveData.configData.ApplyAll();

					// BGM音量を反映させるためにAssetManager を初期化
					AssetManager.Load();

					// Null is the state IsFinished checks, and it has no Update case, so nothing
					// further runs after this.
					SetState(StateId.Null);
					break;
				}
			}
		}

	}
}
