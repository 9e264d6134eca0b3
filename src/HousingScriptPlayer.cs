// Runs the housing script of a character touched in a housing room: Start queues it, the next Update
// starts it from the housing script table, later Updates tick it until it ends.
namespace Briletro
{
	public class HousingScriptPlayer
	{
		private ScriptEventPlayer _scriptEventPlayer;
		private bool _isLoad;
		private bool _isRun;
		private int _scriptId;
		private int _actorId;

		public HousingScriptPlayer(ScriptEventPlayer scriptEventPlayer)
		{
			_scriptEventPlayer = scriptEventPlayer;
		}

		public void Start(Character target)
		{
			_actorId = target.NetworkId;
			_scriptId = target.scriptId;
			_isLoad = true;
			_isRun = true;
		}

		public void Update()
		{
			if (_isLoad)
			{
				_scriptEventPlayer.StartScript(ScriptEventType.Housing, _scriptId, ScriptEventTiming.ActorActivate, _actorId, 0);
				_isLoad = false;
				return;
			}
			if (!_isRun)
			{
				return;
			}
			_scriptEventPlayer.Update();
			if (!_scriptEventPlayer.IsRun())
			{
				Destroy();
			}
		}

		public bool IsRun()
		{
			return _isRun;
		}

		public void Destroy()
		{
			if (_isRun)
			{
				_isRun = false;
				_scriptEventPlayer.Destroy();
			}
		}
	}
}
