// Housing grid helpers: room grade and size flags, grid cell numbers, cell to world placement (0.6 per cell), rotation.
using UnityEngine;

namespace Briletro
{
	public static partial class HousingUtility
	{
		public const float GRID_UNIT = 0.6f;
		public const float ADJUST_UNIT = 0.01f;

		public static readonly Vector3 GRID_WORLD_POSITION = new Vector3(0f, 0f, 0f);

		public static HousingRoomSizeFlag HousingRoomGradeToSizeFlag(HousingRoomGrade grade)
		{
			if (grade == HousingRoomGrade.None)
			{
				return HousingRoomSizeFlag.None;
			}
			return (HousingRoomSizeFlag)(1 << ((int)grade - 1));
		}

		/// <summary>
		/// The grade of the lowest size bit set; None when no bit is set.
		/// </summary>
		public static HousingRoomGrade HousingRoomSizeFlagToGrade(HousingRoomSizeFlag size)
		{
			int bits = (int)size;
			for (int i = 0; i < 31; i++)
			{
				if ((bits & (1 << i)) != 0)
				{
					return (HousingRoomGrade)(i + 1);
				}
			}
			return HousingRoomGrade.None;
		}

		public static bool IsWarpPointObject(int objectId)
		{
			return objectId >= 1 && objectId <= 4;
		}

		/// <summary>
		/// Cells are numbered X first, then Z, then Y (one floor after another).
		/// </summary>
		public static int GridPositionToObjPosNumber(int x, int y, int z, HousingGridPosition size)
		{
			return x + z * size.X + y * size.X * size.Z;
		}

		public static int GridPositionToObjPosNumber(HousingGridPosition pos, HousingGridPosition size)
		{
			return GridPositionToObjPosNumber(pos.X, pos.Y, pos.Z, size);
		}

		public static HousingGridPosition ObjPosNumberToGridPosition(int number, HousingGridPosition size)
		{
			int floor = size.X * size.Z;
			int rest = number % floor;
			return new HousingGridPosition(rest % size.X, number / floor, rest / size.X);
		}

		/// <summary>
		/// The centre of a cell on the floor of that cell, relative to the grid world position; X and Z
		/// are centred on the room.
		/// </summary>
		public static Vector3 CalcPlace(int x, int y, int z, int lengthX, int lengthY, int lengthZ)
		{
			return new Vector3((x + 0.5f - lengthX * 0.5f) * GRID_UNIT, y * GRID_UNIT, (z + 0.5f - lengthZ * 0.5f) * GRID_UNIT);
		}

		public static Vector3 CalcPlace(HousingGridPosition pos, int lengthX, int lengthY, int lengthZ)
		{
			return CalcPlace(pos.X, pos.Y, pos.Z, lengthX, lengthY, lengthZ);
		}

		/// <summary>
		/// From a shape's first cell centre to the centre of its footprint.
		/// </summary>
		public static Vector3 CalcShapeOffsetPosition(int maxPosX, int maxPosY, int maxPosZ)
		{
			return new Vector3(maxPosX * GRID_UNIT * 0.5f, 0f, maxPosZ * GRID_UNIT * 0.5f);
		}

		public static Quaternion CalcRotation(int rotY)
		{
			return Quaternion.Euler(0f, 90f * rotY, 0f);
		}

		/// <summary>
		/// The fine adjust offset in world units, turned with the block.
		/// </summary>
		public static Vector3 CalcBlockAdjustPosition(int x, int y, int z, int rotY)
		{
			return CalcRotation(rotY) * new Vector3(x * ADJUST_UNIT, y * ADJUST_UNIT, z * ADJUST_UNIT);
		}

		/// <summary>
		/// The shape turned rotY quarter turns about Y, moved back to start at cell 0 on each axis.
		/// </summary>
		public static HousingObjectShapeData RotationShape(HousingObjectShapeData shape, int rotY)
		{
			int turns = ((rotY % 4) + 4) % 4;
			HousingGridPosition[] source = shape.arrayGridPos;
			HousingGridPosition[] cells = new HousingGridPosition[source.Length];
			int maxX = shape.maxPosX;
			int maxZ = shape.maxPosZ;
			for (int i = 0; i < source.Length; i++)
			{
				HousingGridPosition p = source[i];
				int w = maxX;
				int d = maxZ;
				for (int t = 0; t < turns; t++)
				{
					p = new HousingGridPosition(p.Z, p.Y, w - p.X);
					int swap = w; w = d; d = swap;
				}
				cells[i] = p;
			}
			return new HousingObjectShapeData(cells);
		}

		public static bool IsInGrid(HousingGridPosition pos, HousingObjectShapeData shape, HousingGridPosition size)
		{
			HousingGridPosition[] cells = shape.arrayGridPos;
			for (int i = 0; i < cells.Length; i++)
			{
				HousingGridPosition p = pos + cells[i];
				if (p.X < 0 || p.Y < 0 || p.Z < 0 || p.X >= size.X || p.Y >= size.Y || p.Z >= size.Z)
				{
					return false;
				}
			}
			return true;
		}

		public static int[] AdjustValueBlockToPacket(int x, int y, int z)
		{
			return new int[] { x, y, z };
		}

		public static void AdjustValuePacketToBlock(int[] list, out int x, out int y, out int z)
		{
			x = (list != null && list.Length > 0) ? list[0] : 0;
			y = (list != null && list.Length > 1) ? list[1] : 0;
			z = (list != null && list.Length > 2) ? list[2] : 0;
		}
	}
}
