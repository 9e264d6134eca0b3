/*
 * Plain record of one placed object: id, grid cell, rotation, per-axis adjustment and a fall-off
 * flag. The adjustment and the flag are set only through their setters or fields after
 * construction.
 */
using UnityEngine;

namespace Briletro
{
	public class HousingEditObjectData
	{
		public int objId;
		public int gridPosX;
		public int gridPosY;
		public int gridPosZ;
		public int rotY;
		public int adjustX;
		public int adjustY;
		public int adjustZ;
		public bool enableFallOff;

		public HousingEditObjectData(int _obj_id, int _pos_x, int _pos_y, int _pos_z, int _rot_y)
		{
			objId = _obj_id;
			gridPosX = _pos_x;
			gridPosY = _pos_y;
			gridPosZ = _pos_z;
			rotY = _rot_y;
		}

		/// <summary>
		/// Builds a new position value on each read.
		/// </summary>
		public HousingGridPosition gridPos
		{
			get{ return new HousingGridPosition(gridPosX, gridPosY, gridPosZ); }
		}

		public void SetFallOff(bool b)
		{
			enableFallOff = b;
		}

		public void SetAdjust(int x, int y, int z)
		{
			adjustX = x;
			adjustY = y;
			adjustZ = z;
		}
	}
}
