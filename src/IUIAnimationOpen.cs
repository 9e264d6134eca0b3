namespace Briletro
{
	/// <summary>
	/// Takes over an animation object's open: t runs 0 to 1, then EndOpenAnimation once.
	/// </summary>
	public interface IUIAnimationOpen
	{
		void UpdateOpenAnimation(float t);
		void EndOpenAnimation();
	}
}
