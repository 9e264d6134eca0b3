/*
 * Start runs the BeginLoad hook, then either rebuilds the model or asks whether it is ready.
 * Update polls readiness each frame, and once Ready it makes the target current, sets up the
 * model, stops itself and fires the callback.
 */
namespace Briletro
{
	/// <summary>
	/// ステータスメニューの表示キャラクターを読み込む。reloadModel ならモデルを作り直す。
	/// 読み込みが終わったら FinishCallback を呼んで止まる
	/// </summary>
	public class StatusMenuLoadCharacterCommand : ICommand
	{
		public delegate void FinishCallback();

		protected Character _target;
		protected StatusMenuContext _context;
		protected LegacyUICharacterLoadAndGesture _loadAndGesture;
		protected FinishCallback _callBack;
		private bool _reloadModel;
		private LegacyUICharacterState _state;

		public StatusMenuLoadCharacterCommand(Character target, bool reloadModel, StatusMenuContext context, LegacyUICharacterLoadAndGesture loadAndGesture, FinishCallback callBack)
		{
			_target = target;
			_reloadModel = reloadModel;
			_context = context;
			_loadAndGesture = loadAndGesture;
			_callBack = callBack;
		}

		public override void Start()
		{
			base.Start();
			// BeginLoad runs before the reload or ready check, so changes a subclass makes there
			// are what the load sees.
			BeginLoad();
			_state = _reloadModel
				? _loadAndGesture.ReloadCharacter(_target, _context.saveData, _context.characterManager)
				: _loadAndGesture.CheckModelReady(_target, _context.saveData, _context.characterManager);
		}

		// 読み込み前の準備 (派生クラスで装備や表示キャラクターを変える)
		protected virtual void BeginLoad()
		{
		}

		public override void Update()
		{
			if (_state != LegacyUICharacterState.Ready)
			{
				_state = _loadAndGesture.CheckModelReady(_target, _context.saveData, _context.characterManager);
				return;
			}
			_loadAndGesture.SetCurrentCharacter(_target);
			_loadAndGesture.InitCurrentModel();
			// Stopped before the callback, so the command is already finished when the callback
			// runs.
			Stop();
			if (_callBack != null)
			{
				_callBack();
			}
		}
	}
}
