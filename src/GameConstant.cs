/*
 * Builds a table of bone names once, when the type is first initialized, indexed by
 * EquipmentBoneType and filled with each member's own name.
 */
namespace Briletro
{
	/// <summary>
	/// ゲーム全体の定数。
	/// </summary>
	public static class GameConstant
	{
		/// <summary>
		/// EquipmentBoneType の値で引く、モデル上のボーン名（Transform 名は列挙子名と同じ）。
		/// </summary>
		public static readonly string[] EquipmentAreaBoneNames = CreateEquipmentAreaBoneNames();

		private static string[] CreateEquipmentAreaBoneNames()
		{
			// The array is sized ForeArm + 1 and Max is left out. Any index with no matching
			// member holds null.
			string[] names = new string[(int)EquipmentBoneType.ForeArm + 1];
			foreach (EquipmentBoneType type in System.Enum.GetValues(typeof(EquipmentBoneType))) {
				if (type != EquipmentBoneType.Max) {
					names[(int)type] = type.ToString();
				}
			}
			return names;
		}
	}
}
