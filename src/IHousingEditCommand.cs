namespace Briletro
{
	/// <summary>
	/// One housing edit that can be undone and redone.
	/// </summary>
	public interface IHousingEditCommand
	{
		void Invoke();
		void Undo();
		void Redo();
	}
}
