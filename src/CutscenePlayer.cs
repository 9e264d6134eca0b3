// Stands in for the missing CutscenePlayer: plays one cutscene (a CutsceneData record) over the field. FieldSceneList holds it
// while IsRun is true (ScriptEventPlayer waits on that); CutsceneScriptSingleton points at the one playing.
namespace Briletro
{
	public class CutscenePlayer
	{
		private CutsceneData _data;
		private bool _run;
		private IResource _resource;
		private LuaScript _script;
		private string _startFunction;
		private bool _started;

		public CutscenePlayer(CutsceneData data)
		{
			_data = data;
			_run = true;
			CutsceneScriptSingleton.instance = this;
		}

		// スクリプト (cutscene/名前) を読み込む。読み込めなければ再生を終える
		public void LoadCutsceneScript(string scriptName, string startFunction, CutsceneFlag flags)
		{
			_startFunction = startFunction;
			_resource = ResourceManager.Load("cutscene/" + scriptName, OnLoad);
		}

		private void OnLoad(object param, UnityEngine.Object res, Result result)
		{
			if (result.GetCode() != ResultCode.Success)
			{
				Finish();
				return;
			}
			_script = new LuaScript();
			_script.Create();
			_script.SetRegister(CameraScriptCommands.Commands);
			_script.ExecuteString(_resource.GetResource());
		}

		public void Start()
		{
			_run = true;
			_started = false;
		}

		// 読み込めたら開始関数を呼び、スクリプトカメラが終わるまで再生中。CameraWait で止まったスクリプトはカメラが終わったら続ける
		public void Update()
		{
			if (!_run || _script == null)
			{
				return;
			}
			if (!_started)
			{
				_started = true;
				_script.ExecuteGlobalFunction(_startFunction);
			}
			if (!CameraManager.IsScriptCameraProcess())
			{
				if (_script.IsWait())
				{
					_script.Resume();
					return;
				}
				Finish();
			}
		}

		// 最後まで再生した (またはスキップした)
		public void Finish()
		{
			_run = false;
		}

		public bool IsRun()
		{
			return _run;
		}

		public void Destroy()
		{
			_run = false;
			if (_script != null)
			{
				_script.Destroy();
				_script = null;
			}
			if (_resource != null)
			{
				ResourceManager.UnloadImmidiate(_resource);
				_resource = null;
			}
			if (CutsceneScriptSingleton.instance == this)
			{
				CutsceneScriptSingleton.instance = null;
			}
		}
	}
}
