namespace Briletro
{
	/// <summary>
	/// GameMain.Update でシーン更新の前に呼ばれる更新処理
	/// </summary>
	public interface IBehaviourUpdateable
	{
		void BehaviourUpdate();
	}
}
