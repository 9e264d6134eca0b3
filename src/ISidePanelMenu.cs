namespace Briletro
{
	/// <summary>
	/// A menu shown in the side panel; the panel reports its button and back presses here.
	/// </summary>
	public interface ISidePanelMenu
	{
		void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag);
		void OnPointerUpMenuBackButton(bool close);
	}
}
