// Stands in for the missing script choices scene: it runs while a script's choice, list or number prompt is open and finishes once that prompt has closed
namespace Briletro
{
	public class ScriptChoicesMenuMain : IScene
	{
		private UIScriptChoices _uiScriptChoices;

		// The script player keeps the prompt and releases it once this scene has finished
		public void Start(UIScriptChoices uiScriptChoices)
		{
			_uiScriptChoices = uiScriptChoices;
		}

		public void Update()
		{
			if (_uiScriptChoices != null && _uiScriptChoices.getSuspendFlag()) {
				_uiScriptChoices = null;
			}
		}

		public bool IsFinished()
		{
			return _uiScriptChoices == null;
		}

		public void Destroy()
		{
			_uiScriptChoices = null;
		}
	}
}
