/*
 * Prepares the language, platform config and asset manifest before the title screen. If the
 * language stored in SaveData differs from the one StateCheckLanguage picks, the flow stores the
 * new one and downloads the platform config. It then applies that config and the chosen language
 * to the save data, points AssetManager at the asset bundle URL and downloads the manifest.
 * Otherwise it finishes at once, and a failed config download also finishes without loading
 * assets.
 */
using UnityEngine;

namespace Briletro
{
public class TitleLoadFlow
{
	private enum StateId
	{
		Null,
		CheckLanguage,
		LoadConfig,
		LoadResourceGroup,
	}
	private StateId _state = StateId.Null;

	private GameConfigData _gameConfigData;
	private SaveData _saveData;
	private UrlConnection _connection;
	private bool _downloadManifest;

	public TitleLoadFlow()
	{
		
	}

	public void Start(GameConfigData gameConfigData, SaveData saveData)
	{
		_gameConfigData = gameConfigData;
		_saveData = saveData;
		SetState(StateId.CheckLanguage);
	}

	public void Update()
	{
		switch(_state)
		{
			case StateId.CheckLanguage:				StateCheckLanguage();			break;
			case StateId.LoadConfig:				StateLoadConfig();				break;
			case StateId.LoadResourceGroup:			StateLoadResourceGroup();		break;
		}
	}

	public bool IsFinished()
	{
		return (_state == StateId.Null);
	}

	/// <summary>
	/// 状態を変更
	/// </summary>
	/// <param name="state"></param>
	private void SetState(StateId state)
	{
		_state = state;
		switch(_state)
		{
			case StateId.LoadConfig:				StartLoadConfig();				break;
			case StateId.LoadResourceGroup:
				// Cleared before the download starts so that a flag left from an earlier run
				// cannot end LoadResourceGroup early. OnCompleteManifest sets it again.
				_downloadManifest = false;
				AssetManager.DownloadManifest(OnCompleteManifest);
				break;
		}
	}

	private void StateCheckLanguage()
	{
		SystemLanguage currentSystemLanguage = Application.systemLanguage;
		currentSystemLanguage = SystemLanguage.ChineseSimplified;
		// The language is stored only when it changes, so a later run with the same value skips
		// the config download and the manifest.
		if(_saveData.currentSystemLanguage != currentSystemLanguage)
		{
			_saveData.currentSystemLanguage = currentSystemLanguage;
			SetState(StateId.LoadConfig);
		}
		else
		{
			SetState(StateId.Null);
		}
	}

	private void StateLoadConfig()
	{
		
	}

	private void StateLoadResourceGroup()
	{
		// Finishing needs both the manifest callback and AssetManager.IsReady. Until both hold,
		// the state is polled every Update.
		if(_downloadManifest)
		{
			if(AssetManager.IsReady())
			{
				SetState(StateId.Null);
			}
		}
	}

	/// <summary>
	/// 設定ファイルダウンロード開始
	/// </summary>
	private void StartLoadConfig()
	{
		_connection = new UrlConnection(UrlConnectionType.Url, _gameConfigData.GetPlatformConfigUrl(_saveData, SaveData.GetSystemLanguageToLanguage(_saveData.currentSystemLanguage)));
		_connection.SetRetryCount(-1);		// 無限リトライ
		_connection.didFailWithError = OnDidFailWithErrorForLoadConfig;
		_connection.connectionDidFinishLoading = OnConnectionDidFinishLoadingForLoadConfig;
		_connection.Start();
	}

	private void OnDidFailWithErrorForLoadConfig(UrlConnection connection)
	{
        // 設定ファイルがロードできなくともゲームはできるようにする
		SetState(StateId.Null);
	}

	private void OnConnectionDidFinishLoadingForLoadConfig(UrlConnection connection)
	{
		MasterPlatformConfigData masterPlatformConfigData = new MasterPlatformConfigData();
		masterPlatformConfigData.LoadBinary(connection.GetData());
		_gameConfigData.InitWithConfig(masterPlatformConfigData, false);
		// 一度でも選択していたら上書き
		int selectLanguage = (int)_saveData.language;
		// If the config has no value for this key, TryGetInt leaves selectLanguage at the saved
		// language, so the save data keeps it.
		masterPlatformConfigData.TryGetInt(25, ref selectLanguage);
		_saveData.language = (Language)selectLanguage;

		// 言語が日本語以外の場合はソフトウェアキーボードを利用
		if(_saveData.language != Language.Japanese)
		{
			_saveData.configData.SetDefaultSoftwareKeyboardEnabled(true);
			// The default is set for every non-Japanese language, but the active setting is forced
			// on only the first time, as guarded by configDataLoaded. This keeps a later user
			// choice from being overwritten.
			if(!_saveData.configDataLoaded)
			{
				_saveData.configData.SetSoftwareKeyboardEnabled(true);
				_saveData.configDataLoaded = true;
			}
		}

		// The download URL is set here, before SetState starts DownloadManifest, so the manifest
		// request uses it.
		AssetManager.SetDownloadURL(_gameConfigData.GetAssetBundleUrl());
		SetState(StateId.LoadResourceGroup);
	}

	private void OnCompleteManifest()
	{
		_downloadManifest = true;
	}
}
}
