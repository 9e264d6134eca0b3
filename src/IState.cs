namespace Briletro
{
	/// <summary>
	/// A state of a state machine over its owner: entered, run each frame, and left.
	/// </summary>
	public abstract class IState<T>
	{
		public abstract void Enter(T context);
		public abstract void Execute(T context);
		public abstract void Exit(T context);
	}
}
