/*
 * Holds one housing object's master-data fields and answers whether its flag set contains given
 * option bits.
 */
using UnityEngine;

namespace Briletro {
	public class HousingObjectData : IdData
	{
		public int itemMstId;
		public HousingObjectCategory category;
		public string modelName;
		public HousingBlockCollider colliderType;
		public int adjustLimitX;
		public int adjustLimitY;
		public int adjustLimitZ;
		public HousingObjectFlag flags;
		public int point;
		public int gimmickId;
        public int triggerId;
        public int ambientId;
		public HousingObjectShapeData shapeData;

		/// <summary>
		/// True only when every bit of flag is set in flags. A combined flag needs all of its bits,
		/// and a zero flag always yields true.
		/// </summary>
		public bool HasOptionFlag(HousingObjectFlag flag)
		{
			return (flags & flag) == flag;
		}
	}
}
