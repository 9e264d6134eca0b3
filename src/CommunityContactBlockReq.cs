/*
 * Serializes a contact-block operation. Write sends the operation as a byte under code 0 and the
 * TargetCharacterIds array under code 1.
 */
namespace Briletro
{
    public class CommunityContactBlockReq : RequestPacketBase
    {
        public CommunityContactBlockOperationCode Operation;
        /// <summary>
        /// The constructor does not set this. Assign it before calling Write, because reading
        /// Length on a null array throws NullReferenceException.
        /// </summary>
        public int[] TargetCharacterIds;
        public CommunityContactBlockReq(CommunityContactBlockOperationCode operation)
        {
            Operation = operation;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.CommunityContactBlock;
        }
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(0);
            writer.WriteByte((byte)Operation);
            writer.WriteParameterCode(1);
            writer.WriteIntArray(TargetCharacterIds, 0, TargetCharacterIds.Length);
        }
    }
}
