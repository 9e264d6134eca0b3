namespace Briletro
{
	/// <summary>
	/// GameMain.LateUpdate で呼ばれる最終更新処理
	/// </summary>
	public interface IBehaviourLateUpdateable
	{
		void BehaviourLateUpdate();
	}
}
