using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// Runs its commands each Update; a command is started when added and dropped once it stops.
	/// </summary>
	public class CommandContainer
	{
		private List<ICommand> _commands = new List<ICommand>();

		public void Add(ICommand command)
		{
			_commands.Add(command);
			command.Start();
		}

		public void Update()
		{
			// Copied first, so a command may add or remove commands while it updates.
			ICommand[] commands = _commands.ToArray();
			foreach (ICommand command in commands)
			{
				if (command.IsRun())
				{
					command.Update();
				}
			}
			_commands.RemoveAll(command => !command.IsRun());
		}

		public int GetRunCount()
		{
			int count = 0;
			foreach (ICommand command in _commands)
			{
				if (command.IsRun()) count++;
			}
			return count;
		}

		public bool IsRun()
		{
			return GetRunCount() > 0;
		}

		public void RemoveByTag(int tag)
		{
			List<ICommand> removed = _commands.FindAll(command => command.GetTag() == tag);
			_commands.RemoveAll(command => command.GetTag() == tag);
			foreach (ICommand command in removed)
			{
				if (command.IsRun()) command.Stop();
			}
		}

		public void RemoveAll()
		{
			ICommand[] commands = _commands.ToArray();
			_commands.Clear();
			foreach (ICommand command in commands)
			{
				if (command.IsRun()) command.Stop();
			}
		}
	}
}
