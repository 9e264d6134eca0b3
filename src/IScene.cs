namespace Briletro
{
	/// <summary>
	/// シーン: 毎フレーム Update され、IsFinished が true になったら Destroy される
	/// </summary>
	public interface IScene
	{
		void Update();
		void Destroy();
		bool IsFinished();
	}
}
