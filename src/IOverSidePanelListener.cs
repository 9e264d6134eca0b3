namespace Briletro
{
	/// <summary>
	/// Told when another panel is pushed over its side panel, and when that panel is popped.
	/// </summary>
	public interface IOverSidePanelListener
	{
		void PushOverPanel();
		void PopOverPanel();
	}
}
