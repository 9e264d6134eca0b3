namespace Briletro
{
	/// <summary>
	/// Runs a command again from its start each time it ends, until this wrapper is stopped.
	/// </summary>
	public class RepeatForeverCommand : ICommand
	{
		private ICommand _command;

		public RepeatForeverCommand(ICommand command)
		{
			_command = command;
		}

		public override void Start()
		{
			base.Start();
			_command.Start();
		}

		public override void Stop()
		{
			base.Stop();
			if (_command.IsRun()) _command.Stop();
		}

		public override void Update()
		{
			_command.Update();
			if (!_command.IsRun())
			{
				_command.Start();
			}
		}
	}
}
