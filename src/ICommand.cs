namespace Briletro
{
	/// <summary>
	/// A job run a frame at a time by CommandContainer: Start marks it running, Stop ends it, and
	/// the tag lets a caller remove every command of one kind.
	/// </summary>
	public abstract class ICommand
	{
		private bool _isRun;
		private int _tag;

		public virtual void Start()
		{
			_isRun = true;
		}

		public virtual void Stop()
		{
			_isRun = false;
		}

		public virtual void Update()
		{
		}

		public bool IsRun()
		{
			return _isRun;
		}

		public void SetTag(int tag)
		{
			_tag = tag;
		}

		public int GetTag()
		{
			return _tag;
		}
	}
}
