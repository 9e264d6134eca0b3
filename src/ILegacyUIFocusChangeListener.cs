namespace Briletro
{
	/// <summary>
	/// Told by LegacyUIFocusManager when an element gains or loses focus.
	/// </summary>
	public interface ILegacyUIFocusChangeListener
	{
		void OnFocusChange(UnityEngine.Object element, bool hasFocus);
	}
}
