// Housing edit grid cell: a position (or a room's size) in whole cells along X, Y and Z.
namespace Briletro
{
	public struct HousingGridPosition
	{
		public int X;
		public int Y;
		public int Z;

		public static readonly HousingGridPosition invalidPosition = new HousingGridPosition(-1, -1, -1);

		public HousingGridPosition(int x, int y, int z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		/// <summary>
		/// The grid dimensions of a room of the given size: grade 1 (size bit 0) is 10x8x10 cells,
		/// each grade above adds 4 cells in X and Z.
		/// </summary>
		public HousingGridPosition(HousingRoomSizeFlag size)
		{
			int grade = (int)HousingUtility.HousingRoomSizeFlagToGrade(size);
			int step = grade > 0 ? grade - 1 : 0;
			X = 10 + 4 * step;
			Y = 8;
			Z = 10 + 4 * step;
		}

		public bool IsInvalidValue()
		{
			return X < 0 || Y < 0 || Z < 0;
		}

		public static HousingGridPosition operator +(HousingGridPosition a, HousingGridPosition b)
		{
			return new HousingGridPosition(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
		}

		public static HousingGridPosition operator -(HousingGridPosition a, HousingGridPosition b)
		{
			return new HousingGridPosition(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
		}
	}
}
