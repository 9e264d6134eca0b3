// Stands in for the missing SkillScriptBaseData: base of the queued skill script commands (Skill*Cmd) that SkillScriptPlayer.StackExecute runs.
namespace Briletro
{
	public abstract class SkillScriptBaseData
	{
		protected SkillScriptPlayer scriptPlayer;
		protected float waitTime;			// この時間 (秒) を過ぎてから実行する
		protected bool endFlag;				// true で終了、キューから外れる
		protected bool runBackgroundFlag;	// true なら終了後もキューに残り、スキルの継続は妨げない

		protected SkillScriptBaseData(SkillScriptPlayer scriptPlayer)
		{
			this.scriptPlayer = scriptPlayer;
		}

		public bool IsWait(float time)
		{
			return time < waitTime;
		}

		public bool IsErase()
		{
			return endFlag;
		}

		public bool IsRunBackground()
		{
			return runBackgroundFlag;
		}

		public abstract void Execute(ActionData actionData, float second);

		public abstract void Finalization();
	}
}
