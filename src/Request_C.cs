/*
 * Defines the compose requests: cancel, list, shortening, start, and a start variant that adds a
 * string identifier. Each class pairs a GetRequestCode override with a Write that emits that code,
 * a parameter count, and then code/value pairs in a fixed order. ComposeStartReq2 reuses its base
 * class's fields and constructor but overrides both methods. Its Write therefore rewrites the base
 * pairs itself before appending the identifier under code 200.
 */
namespace Briletro
{
    public class ComposeCancelReq : RequestPacketBase
    {
        public int slotIndex;
        public ComposeCancelReq(int slotIndex)
        {
            this.slotIndex = slotIndex;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.ComposeCancel;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            // Code 237 carries the slot index as an int here and in ComposeStartReq.
            // ComposeShorteningReq instead sends its slot as a single byte under code 2.
            writer.WriteParameterCode(237);
            writer.WriteInt(slotIndex);
        }
    }
    public class ComposeListReq : RequestPacketBase
    {
        public ComposeListReq()
        {
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.ComposeList;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(0);
        }
    }
    public class ComposeShorteningReq : RequestPacketBase
    {
        /// <summary>
        /// The slot is stored and sent as a byte, so this request can only address slots 0–255.
        /// </summary>
        public byte SlotIndex;
        public string Identifier;
        public ComposeShorteningReq(byte slot, string token)
        {
            SlotIndex = slot;
            Identifier = token;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.ComposeShortening;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(2);
            writer.WriteByte(SlotIndex);
            writer.WriteParameterCode(200);
            writer.WriteString(Identifier);
        }
    }
    public class ComposeStartReq : RequestPacketBase
    {
        public int recipeId;
        public int slotIndex;
        public ComposeStartReq(int recipeId, int slotIndex)
        {
            this.recipeId = recipeId;
            this.slotIndex = slotIndex;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.ComposeStart;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(235);
            writer.WriteInt(recipeId);
            writer.WriteParameterCode(237);
            writer.WriteInt(slotIndex);
        }
    }
    public class ComposeStartReq2 : ComposeStartReq
    {
        public string Identifier;
        public ComposeStartReq2(int recipeId, int slotIndex, string identifier)
            : base(recipeId, slotIndex)
        {
            Identifier = identifier;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.ComposeStart2;
        }

        /// <summary>
        /// This Write does not call base.Write, so the recipe and slot pairs are duplicated here.
        /// Any change to ComposeStartReq's layout must be mirrored. The count rises from 2 to 3 to
        /// cover the identifier.
        /// </summary>
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(3);
            writer.WriteParameterCode(235);
            writer.WriteInt(recipeId);
            writer.WriteParameterCode(237);
            writer.WriteInt(slotIndex);
            writer.WriteParameterCode(200);
            writer.WriteString(Identifier);
        }
    }
}
