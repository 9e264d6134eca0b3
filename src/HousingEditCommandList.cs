/*
 * Keeps an undo and redo history of at most ten edit commands. executedCommandNum splits the list
 * in two: entries below it are done and can be undone, and entries at or above it were undone and
 * can be redone. Invoke runs a command at once, then drops any redo tail and any oldest entries
 * past the capacity.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{
	public class HousingEditCommandList
	{
		private const int CommandCapacity = 10;

		private List<IHousingEditCommand> commandList;
		private int executedCommandNum;

		public HousingEditCommandList()
		{
			commandList = new List<IHousingEditCommand>();
		}

		public void Invoke( IHousingEditCommand command )
		{
			// The command runs before it is recorded, so if it throws, the history is left
			// unchanged.
			command.Invoke();

			// Undoした位置以降のコマンドを削除
			if ( executedCommandNum < commandList.Count )
			{
				// For example, with 5 entries and 2 undone, the marker is 3, so the 2 entries from
				// index 3 on are removed.
				int removeRange = commandList.Count - executedCommandNum;
				commandList.RemoveRange( executedCommandNum, removeRange );
			}

			// 実行したコマンドを追加
			commandList.Add( command );

			// Trims from the front, discarding the oldest entries. With 11 entries, index 0 is
			// dropped and the marker becomes 10.
			if ( commandList.Count > CommandCapacity )
			{
				int removeRange = commandList.Count - CommandCapacity;
				commandList.RemoveRange( 0, removeRange );
			}

			// 最新の実行コマンド番号更新
			executedCommandNum = commandList.Count;
		}

		public void Undo()
		{
			if ( CanUndo() == false )
			{
				return;
			}

			// Undo uses the entry just below the marker, while Redo uses the entry at the marker.
			IHousingEditCommand command = commandList[ executedCommandNum - 1 ];
			command.Undo();

			--executedCommandNum;
		}

		public void Redo()
		{
			if ( CanRedo() == false )
			{
				return;
			}

			IHousingEditCommand command = commandList[ executedCommandNum ];
			command.Redo();

			++executedCommandNum;
		}

		public bool CanUndo()
		{
			return executedCommandNum >= 1;
		}

		public bool CanRedo()
		{
			return executedCommandNum < commandList.Count;
		}
	}
}
