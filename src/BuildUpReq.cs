/*
 * Sends an upgrade request: the selected item ID as a long under code 0 and the material IDs as a
 * long array under code 1.
 */
namespace Briletro
{
	public class BuildUpReq : RequestPacketBase
	{
		public long selectId;
		public long[] materialIds;
		
		public BuildUpReq(long equipIndex, long[] costIndex)
		{
			selectId = equipIndex;
			materialIds = costIndex;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BuildUp;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(2);
			writer.WriteParameterCode(0); writer.WriteLong(selectId);
			// materialIds must be non-null because its Length is read; the whole array is written.
			writer.WriteParameterCode(1); writer.WriteLongArray(materialIds, 0, materialIds.Length);
		}
	}
}
