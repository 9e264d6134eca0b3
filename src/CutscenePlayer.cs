// Stands in for the missing CutscenePlayer: plays one cutscene (a CutsceneData record) over the field. FieldSceneList holds it
// while IsRun is true (ScriptEventPlayer waits on that); CutsceneScriptSingleton points at the one playing.
namespace Briletro
{
	public class CutscenePlayer
	{
		private CutsceneData _data;
		private bool _run;

		public CutscenePlayer(CutsceneData data)
		{
			_data = data;
			_run = true;
			CutsceneScriptSingleton.instance = this;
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
			if (CutsceneScriptSingleton.instance == this)
			{
				CutsceneScriptSingleton.instance = null;
			}
		}
	}
}
