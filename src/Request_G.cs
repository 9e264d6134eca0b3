/*
 * Serializes gacha requests as a chain of subclasses. GachaExecReq sends an item unique id,
 * GachaExecReq2 adds a gacha id, and GachaExecReq3 adds a rotation id, each with its own request
 * code. Every level overrides Write in full, repeating the inherited pairs before adding its own
 * and raising the count by one. GachaListReq sends no parameters.
 */
namespace Briletro
{
    public class GachaExecReq : RequestPacketBase
    {
        public long itemUniqueId;
        public GachaExecReq(long itemUniqueId)
        {
            this.itemUniqueId = itemUniqueId;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.GachaExec;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            // Code 44 carries a single long item id here, while in the equip requests the same
            // code holds an array of ids.
            writer.WriteParameterCode(44);
            writer.WriteLong(itemUniqueId);
        }
    }
    public class GachaExecReq2 : GachaExecReq
    {
        public int GachaId;
        public GachaExecReq2(long itemUniqueId, int gachaId) : base(itemUniqueId)
        {
            GachaId = gachaId;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.GachaExec2;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(44);
            writer.WriteLong(itemUniqueId);
            // Codes 0 and 1 follow code 44 for the gacha id and the rotation id, and GachaExecReq3
            // keeps this same order.
            writer.WriteParameterCode(0);
            writer.WriteInt(GachaId);
        }
    }
    public class GachaExecReq3 : GachaExecReq2
    {
        public int GachaRotationId;
        /// <summary>
        /// Chains to GachaExecReq2's constructor, which chains to GachaExecReq's, so itemUniqueId
        /// and GachaId are set before GachaRotationId.
        /// </summary>
        public GachaExecReq3(long itemUniqueId, int gachaId, int gachaRotationId) : base(itemUniqueId, gachaId)
        {
            GachaRotationId = gachaRotationId;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.GachaExec3;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(3);
            writer.WriteParameterCode(44);
            writer.WriteLong(itemUniqueId);
            writer.WriteParameterCode(0);
            writer.WriteInt(GachaId);
            writer.WriteParameterCode(1);
            writer.WriteInt(GachaRotationId);
        }
    }
    public class GachaListReq : RequestPacketBase
    {
        public GachaListReq()
        {
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.GachaList;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(0);
        }
    }
}
