using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The advertisement shown on entering the field; result tells the field which shop page to
	/// open next (NONE to stay). No campaign source is read yet, so the scene ends on its first
	/// update with NONE.
	/// </summary>
	public class AdvertisingMain : IScene
	{
		private enum StateId { Null, Init }

		private StateId _state = StateId.Null;
		public AdvertisingResult result = AdvertisingResult.NONE;

		public AdvertisingMain()
		{
			DebugGCWatcher.Register(this);
		}

		public void Start(FieldContext fieldContext, Authenticate authenticate, GameConfigData gameConfigData, SaveData saveData, LegacyUICreator uiCreator)
		{
			_state = StateId.Init;
		}

		public void Update()
		{
			if (_state == StateId.Init) {
				_state = StateId.Null;
			}
		}

		public void Destroy()
		{
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}
	}
}
