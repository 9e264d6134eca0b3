namespace Briletro
{
	/// <summary>
	/// Takes over an animation object's close: t runs 0 to 1.
	/// </summary>
	public interface IUIAnimationClose
	{
		void UpdateCloseAnimation(float t);
	}
}
