/*
 * Groups several commands into one history entry. Invoke and Redo run the children in the order
 * they were registered. Undo runs them from last to first, so each child is undone after
 * everything registered after it has been undone. IsValid is false when the container is empty.
 */
using System.Collections.Generic;

namespace Briletro
{
	public class HousingEditCommand_Container : IHousingEditCommand
	{
		private List<IHousingEditCommand> commandContainer;

		public HousingEditCommand_Container()
		{
			commandContainer = new List<IHousingEditCommand>();
		}

		public void RegisterData( IHousingEditCommand command )
		{
			commandContainer.Add( command );
		}

		public bool IsValid()
		{
			return commandContainer.Count > 0;
		}

		public void Invoke()
		{
			for ( int i = 0, end = commandContainer.Count; i < end; i++ )
			{
				IHousingEditCommand command = commandContainer[ i ];
				command.Invoke();
			}
		}

		public void Undo()
		{
			for ( int i = commandContainer.Count - 1; i >= 0; i-- )
			{
				IHousingEditCommand command = commandContainer[ i ];
				command.Undo();
			}
		}

		public void Redo()
		{
			for ( int i = 0, end = commandContainer.Count; i < end; i++ )
			{
				IHousingEditCommand command = commandContainer[ i ];
				command.Redo();
			}
		}
	}
}
