namespace Briletro
{
	/// <summary>
	/// Called each frame while an animation object rests open; t is the place in its loop cycle.
	/// </summary>
	public interface IUIAnimationLoop
	{
		void UpdateLoopAnimation(float t);
	}
}
