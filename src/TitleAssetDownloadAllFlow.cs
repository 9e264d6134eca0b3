/*
 * Fetches the platform config, applies it to GameConfigData, points AssetManager at the asset
 * bundle URL and then downloads the asset manifest while a connecting icon is shown. Start opens
 * the request, the connection callbacks move the flow on, and Update only polls for the manifest.
 * IsFinished becomes true once the manifest has arrived and AssetManager is ready, and also after
 * a failed config request.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 設定を読み込みアセットのマニフェストをダウンロードするフロー
	/// </summary>
	public class TitleAssetDownloadAllFlow
	{
		//
		// Static
		//

		
		enum StateId
		{
			Null,
			LoadConfig,
			LoadResourceGroup,
		}
		
		
		
		//
		// Member
		//
		
		private StateId _state;
		
		private LegacyUIConnectingIcon _connectingIcon;
		
		private GameConfigData _gameConfigData;
		
		private SaveData _saveData;
		
		private UrlConnection _connection;

		private bool _downloadManifest;

		public TitleAssetDownloadAllFlow()
		{

		}
		
		public void Start(LegacyUIConnectingIcon connectingIcon, GameConfigData gameConfigData, SaveData saveData)
		{
			_connectingIcon = connectingIcon;
			_gameConfigData = gameConfigData;
			_saveData = saveData;
			
			SetState(StateId.LoadConfig);
		}
		
		public void Update()
		{
			switch(_state)
			{
			case StateId.LoadConfig:
				StateLoadConfig();
				break;
			case StateId.LoadResourceGroup:
				StateLoadResourceGroup();
				break;
			}
		}
		
		public bool IsFinished()
		{
			return _state == StateId.Null ? true : false;
		}
		
		private void SetState(StateId state)
		{
			_state = state;
			switch(_state)
			{
			case StateId.LoadConfig:
				StartLoadConfig();
				break;
			case StateId.LoadResourceGroup:
				// Cleared before DownloadManifest is called, so that a completion reported during
				// that call is not lost and an earlier true value cannot end the wait.
				_downloadManifest = false;
				AssetManager.DownloadManifest(OnCompleteManifest);
				break;
			}
		}
		
		/// <summary>
		/// Nothing to poll here; the connection callbacks end this state.
		/// </summary>
		private void StateLoadConfig()
		{
		}

		private void StateLoadResourceGroup()
		{
			// Both the manifest callback and AssetManager.IsReady must hold before the icon hides.
			if (_downloadManifest == true && AssetManager.IsReady() == true)
			{
				_connectingIcon.Hide();
				SetState(StateId.Null);
			}
		}

		private void StartLoadConfig()
		{
			_connection = new UrlConnection(UrlConnectionType.Url, _gameConfigData.GetPlatformConfigUrl(_saveData, SaveData.GetSystemLanguageToLanguage(_saveData.currentSystemLanguage)));
			_connection.SetRetryCount(-1); // 失敗したらリトライしつづける。
			_connection.didFailWithError = OnDidFailWithErrorForLoadConfig;
			_connection.connectionDidFinishLoading = OnConnectionDidFinishLoadingForLoadConfig;
			_connection.Start();
			
			_connectingIcon.Show();
		}

		private void OnDidFailWithErrorForLoadConfig(UrlConnection connection)
		{
			// A failed config load hides the icon and ends the flow without a manifest, reaching
			// the same Null state as success.
			_connectingIcon.Hide();
			SetState(StateId.Null);
		}
		
		private void OnConnectionDidFinishLoadingForLoadConfig(UrlConnection connection)
		{
			MasterPlatformConfigData masterPlatformConfigData = new MasterPlatformConfigData();
			// The response bytes are parsed as binary config. The asset URL must be set before the
			// next state starts the manifest download.
			masterPlatformConfigData.LoadBinary(connection.GetData());
			_gameConfigData.InitWithConfig(masterPlatformConfigData, false);

			AssetManager.SetDownloadURL(_gameConfigData.GetAssetBundleUrl());
			
			SetState(StateId.LoadResourceGroup);
		}

		private void OnCompleteManifest()
		{
			_downloadManifest = true;
		}
	}
}
