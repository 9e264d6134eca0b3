/*
 * Gives the wire codes of the move result and UID parameters.
 */
namespace Briletro
{
	public partial class ItemDresserMoveResultParameter
	{
		// Read が読むパラメータコード
		private enum ParameterCode : byte
		{
			MoveResult = 0,
			UID = 1,
		}
	}
}
