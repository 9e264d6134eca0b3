namespace Briletro
{
	/// <summary>
	/// One page of the status menu, switched by StatusMenuMain.
	/// </summary>
	public interface IStatusMenuState
	{
		void Start();
		void End();
		void Update();
		void ChangeCharacter();
	}
}
