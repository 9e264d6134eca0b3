// Stands in for the missing screenshot scene: saves one screenshot (named by the time) through Screenshot and finishes when the save has ended
namespace Briletro
{
	public class ScreenshotMain : IScene
	{
		private bool _saving;

		public void Start(ScreenshotType type)
		{
			Screenshot.Save("screenshot_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".png");
			_saving = true;
		}

		public void Update()
		{
			Screenshot.Update();
			if (_saving && Screenshot.IsFinished()) {
				_saving = false;
			}
		}

		public bool IsFinished()
		{
			return !_saving;
		}

		public void Destroy()
		{
			_saving = false;
		}
	}
}
