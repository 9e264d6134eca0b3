namespace Briletro
{
	/// <summary>
	/// GameMain.Update の最後に呼ばれる更新後処理
	/// </summary>
	public interface IPostUpdateable
	{
		void PostUpdate();
	}
}
