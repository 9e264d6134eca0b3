/*
 * Serializes battle, field, room and equipment requests. Each Write emits its request code, a
 * parameter count matching the pairs written, and then the code/value pairs. EquipAllReq2,
 * EquipAvatarReq2, EquipMainReq2 and EquipSubReq2 inherit fields and constructors but override
 * both GetRequestCode and Write. They repeat the base pairs and append an Identifier string under
 * code 200. EquipMainReq, EquipSubReq and EquipAvatarReq share one layout, with the character id
 * under 30 and item ids under 44, and differ only in request code. EquipAllReq and
 * EquipTemplateReq name their codes with nested enums instead of literals.
 */
namespace Briletro
{
    public class EnterBattleAckReq : RequestPacketBase
    {
        public EnterBattleAckReq()
        {
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.EnterBattleAck;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            // Sends no parameters, only the request code and a zero count.
            writer.WriteParameterCount(0);
        }
    }
    public class EnterFieldReq : RequestPacketBase
    {
        public int readyMapId;
        public EnterFieldReq(int readyMapId)
        {
            this.readyMapId = readyMapId;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.EnterField;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(17);
            writer.WriteInt(readyMapId);
        }
    }
    public class EnterRoomReq : RequestPacketBase
    {
        /// <summary>
        /// The constructor does not set this, so a request sent without assigning RoomId writes 0,
        /// the default for long.
        /// </summary>
        public long RoomId;
        public EnterRoomReq()
        {
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.EnterRoom;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(0);
            // RoomId is written as a 64-bit long, unlike the int ids used by most other requests.
            writer.WriteLong(RoomId);
        }
    }
    public class EquipAllReq : RequestPacketBase
    {
        /// <summary>
        /// This enum is protected so EquipAllReq2 can reuse the same codes. Each value is cast to
        /// byte when written, so codes must stay within 0–255.
        /// </summary>
        protected enum LocalParameterCode : int
        {
            CharacterId = 0,
            MainEquipItemUniqueId = 1,
            SubEquipItemUniqueId = 2,
            AvatarEquipItemUniqueId = 3,
        }
        public int CharacterId;
        /// <summary>
        /// Each of the three arrays is written whole, from index 0 to its Length. Each must be
        /// non-null when Write runs, or reading Length throws NullReferenceException.
        /// </summary>
        public long[] MainEquipUniquItemIds;
        public long[] SubEquipUniquItemIds;
        public long[] AvatarEquipUniquItemIds;
        /// <summary>
        /// The constructor stores the caller's array references as given, and Write reads their
        /// contents when it runs.
        /// </summary>
        public EquipAllReq(int characterId, long[] mainEquipItemUniqueIds, long[] subEquipItemUniqueIds, long[] avatarEquipItemUniqueIds)
        {
            this.CharacterId = characterId;
            this.MainEquipUniquItemIds = mainEquipItemUniqueIds;
            this.SubEquipUniquItemIds = subEquipItemUniqueIds;
            this.AvatarEquipUniquItemIds = avatarEquipItemUniqueIds;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.EquipAll;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(4);
            writer.WriteParameterCode((byte)LocalParameterCode.CharacterId);
            writer.WriteInt(CharacterId);
            writer.WriteParameterCode((byte)LocalParameterCode.MainEquipItemUniqueId);
            // The main, sub and avatar arrays go out under codes 1, 2 and 3, in that order. An
            // empty array is still written under its code, with a length of 0 passed.
            writer.WriteLongArray(MainEquipUniquItemIds, 0, MainEquipUniquItemIds.Length);
            writer.WriteParameterCode((byte)LocalParameterCode.SubEquipItemUniqueId);
            writer.WriteLongArray(SubEquipUniquItemIds, 0, SubEquipUniquItemIds.Length);
            writer.WriteParameterCode((byte)LocalParameterCode.AvatarEquipItemUniqueId);
            writer.WriteLongArray(AvatarEquipUniquItemIds, 0, AvatarEquipUniquItemIds.Length);
        }
    }
    public class EquipAllReq2 : EquipAllReq
    {
        public string Identifier;
        /// <summary>
        /// Passes the four equipment arguments to the EquipAllReq constructor and stores only the
        /// identifier itself.
        /// </summary>
        public EquipAllReq2(int characterId, long[] mainEquipItemUniqueIds, long[] subEquipItemUniqueIds, long[] avatarEquipItemUniqueIds, string identifier)
            : base(characterId, mainEquipItemUniqueIds, subEquipItemUniqueIds, avatarEquipItemUniqueIds)
        {
            Identifier = identifier;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.EquipAll2;
        }

        /// <summary>
        /// Repeats EquipAllReq's four pairs instead of calling base.Write. It then adds the
        /// identifier under the literal code 200, which is outside LocalParameterCode, raising the
        /// count to 5.
        /// </summary>
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(5);
            writer.WriteParameterCode((byte)LocalParameterCode.CharacterId);
            writer.WriteInt(CharacterId);
            writer.WriteParameterCode((byte)LocalParameterCode.MainEquipItemUniqueId);
            writer.WriteLongArray(MainEquipUniquItemIds, 0, MainEquipUniquItemIds.Length);
            writer.WriteParameterCode((byte)LocalParameterCode.SubEquipItemUniqueId);
            writer.WriteLongArray(SubEquipUniquItemIds, 0, SubEquipUniquItemIds.Length);
            writer.WriteParameterCode((byte)LocalParameterCode.AvatarEquipItemUniqueId);
            writer.WriteLongArray(AvatarEquipUniquItemIds, 0, AvatarEquipUniquItemIds.Length);
            writer.WriteParameterCode(200);
            writer.WriteString(Identifier);
        }
    }
    public class EquipAvatarReq : RequestPacketBase
    {
        public int characterId;
        /// <summary>
        /// Item unique ids are 64-bit, while the character id is a 32-bit int.
        /// </summary>
        public long[] itemUniqueIds;
        public EquipAvatarReq(int characterId, long[] itemUniqueIds)
        {
            this.characterId = characterId;
            this.itemUniqueIds = itemUniqueIds;
        }
        public override RequestCode GetRequestCode()
        {
            // Only this request code distinguishes avatar equipping from EquipMainReq and
            // EquipSubReq, whose pairs are identical.
            return RequestCode.AvatarEquip;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(30);
            writer.WriteInt(characterId);
            writer.WriteParameterCode(44);
            // The whole itemUniqueIds array is sent. A null array throws NullReferenceException
            // when Length is read.
            writer.WriteLongArray(itemUniqueIds, 0, itemUniqueIds.Length);
        }
    }
    public class EquipAvatarReq2 : EquipAvatarReq
    {
        public string Identifier;
        /// <summary>
        /// The base constructor stores characterId and itemUniqueIds, and this class adds only
        /// Identifier.
        /// </summary>
        public EquipAvatarReq2(int characterId, long[] itemUniqueIds, string identifier) : base (characterId, itemUniqueIds)
        {
            Identifier = identifier;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.AvatarEquip2;
        }

        /// <summary>
        /// This overrides the base Write instead of extending it, so the character and item pairs
        /// appear twice in the source and must be kept in step.
        /// </summary>
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(3);
            writer.WriteParameterCode(30);
            writer.WriteInt(characterId);
            writer.WriteParameterCode(44);
            writer.WriteLongArray(itemUniqueIds, 0, itemUniqueIds.Length);
            writer.WriteParameterCode(200);
            writer.WriteString(Identifier);
        }
    }
    public class EquipAwakenReq : RequestPacketBase
    {
        public long TargetItemUniqueId;
        public int AwakenId;
        /// <summary>
        /// Each cost item is a nested parameter packet. The array must be non-null because Write
        /// reads its Length.
        /// </summary>
        public ItemUniqueIdWithStackParameter[] CostItems;
        public EquipAwakenReq(long targetItemUniqueId, int awakenId, ItemUniqueIdWithStackParameter[] costItems)
        {
            TargetItemUniqueId = targetItemUniqueId;
            AwakenId = awakenId;
            CostItems = costItems;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.EquipAwaken;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(3);
            writer.WriteParameterCode(0);
            writer.WriteLong(TargetItemUniqueId);
            writer.WriteParameterCode(1);
            // AwakenId is narrowed to a byte. In the default unchecked context, values above 255
            // keep only their low 8 bits (300 becomes 44), so ids must stay within 0–255.
            writer.WriteByte((byte)AwakenId);
            writer.WriteParameterCode(2);
            writer.WriteParameterPacketArray<ItemUniqueIdWithStackParameter>(CostItems, 0, CostItems.Length);
        }
    }
    public class EquipLevelLimitBreakReq : RequestPacketBase
    {
        public long selectUId;
        public long materialUId;
        /// <summary>
        /// The constructor arguments equipIndex and costIndex are stored as selectUId and
        /// materialUId and sent as longs under codes 0 and 1.
        /// </summary>
        public EquipLevelLimitBreakReq(long equipIndex, long costIndex)
        {
            this.selectUId = equipIndex;
            this.materialUId = costIndex;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.EquipLevelLimitBreak;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(0);
            // Both ids go out as longs: code 0 is the selected item and code 1 is the material.
            writer.WriteLong(selectUId);
            writer.WriteParameterCode(1);
            writer.WriteLong(materialUId);
        }
    }
    public class EquipMainReq : RequestPacketBase
    {
        public int characterId;
        public long[] itemUniqueIds;
        public EquipMainReq(int characterId, long[] itemUniqueIds)
        {
            this.characterId = characterId;
            this.itemUniqueIds = itemUniqueIds;
        }
        public override RequestCode GetRequestCode()
        {
            // Main equipping uses the RequestCode named Equip, and its variant below uses Equip2.
            return RequestCode.Equip;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(30);
            writer.WriteInt(characterId);
            writer.WriteParameterCode(44);
            writer.WriteLongArray(itemUniqueIds, 0, itemUniqueIds.Length);
        }
    }
    public class EquipMainReq2 : EquipMainReq
    {
        public string Identifier;
        public EquipMainReq2(int characterId, long[] itemUniqueIds, string identifier) : base(characterId, itemUniqueIds)
        {
            Identifier = identifier;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.Equip2;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(3);
            writer.WriteParameterCode(30);
            writer.WriteInt(characterId);
            writer.WriteParameterCode(44);
            // Code 44 holds an array of item ids here, while GachaExecReq uses 44 for a single
            // long id. The type a code carries depends on the request.
            writer.WriteLongArray(itemUniqueIds, 0, itemUniqueIds.Length);
            writer.WriteParameterCode(200);
            writer.WriteString(Identifier);
        }
    }
    public class EquipSubReq : RequestPacketBase
    {
        public int characterId;
        public long[] itemUniqueIds;
        public EquipSubReq(int characterId, long[] itemUniqueIds)
        {
            this.characterId = characterId;
            this.itemUniqueIds = itemUniqueIds;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.SubEquip;
        }
        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(30);
            writer.WriteInt(characterId);
            writer.WriteParameterCode(44);
            writer.WriteLongArray(itemUniqueIds, 0, itemUniqueIds.Length);
        }
    }
    public class EquipSubReq2 : EquipSubReq
    {
        public string Identifier;
        public EquipSubReq2(int characterId, long[] itemUniqueIds, string identifier) : base(characterId, itemUniqueIds)
        {
            Identifier = identifier;
        }
        /// <summary>
        /// Adds Identifier under code 200 after the two EquipSubReq pairs. The Write below is a
        /// full copy, not a call to the base.
        /// </summary>
        public override RequestCode GetRequestCode()
        {
            return RequestCode.SubEquip2;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(3);
            writer.WriteParameterCode(30);
            writer.WriteInt(characterId);
            writer.WriteParameterCode(44);
            writer.WriteLongArray(itemUniqueIds, 0, itemUniqueIds.Length);
            writer.WriteParameterCode(200);
            writer.WriteString(Identifier);
        }
    }
    public class EquipTemplateReq : RequestPacketBase
    {
        /// <summary>
        /// Starts as string.Empty, so Write never passes a null name unless a caller assigns null.
        /// </summary>
        public string TemplateName = string.Empty;
        public EquipTemplateOperationCode Operation;
        public byte TemplatePosition;
        public EquipTemplateSaveSource SaveFrom;
        public byte TemplateNewPosition;
        /// <summary>
        /// Only Operation is required. Position, new position, name and save source keep their
        /// defaults (0 or empty) unless set, and all five are written whatever the operation.
        /// </summary>
        public EquipTemplateReq(EquipTemplateOperationCode operation)
        {
            Operation = operation;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.EquipTemplate;
        }

        public override void Write(NetworkWriter writer)
        {
            // The pairs go out in ParameterCode order, 0 to 4. Each code is cast to byte for the
            // parameter slot, and the enum fields are cast to byte for their values.
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(5);
            writer.WriteParameterCode((byte)ParameterCode.Operation);
            writer.WriteByte((byte)Operation);
            writer.WriteParameterCode((byte)ParameterCode.TemplatePosition);
            writer.WriteByte(TemplatePosition);
            writer.WriteParameterCode((byte)ParameterCode.TemplateNewPosition);
            writer.WriteByte(TemplateNewPosition);
            // TemplateName goes out as a string under code 3, between byte-valued codes. Its place
            // in the sequence follows the enum, not the field declaration order.
            writer.WriteParameterCode((byte)ParameterCode.TemplateName);
            writer.WriteString(TemplateName);
            writer.WriteParameterCode((byte)ParameterCode.SaveFrom);
            writer.WriteByte((byte)SaveFrom);
        }

        /// <summary>
        /// This enum is private to the class, so these codes have meaning only inside EquipTemplate
        /// requests.
        /// </summary>
        private enum ParameterCode : int
        {
            Operation = 0,
            TemplatePosition = 1,
            TemplateNewPosition = 2,
            TemplateName = 3,
            SaveFrom = 4,
        }
    }
    public class ExitBattleReq : RequestPacketBase
    {
        public ExitBattleReq()
        {
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.ExitBattle;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(0);
        }
    }
    public class ExitFieldAckReq : RequestPacketBase
    {
        public ExitFieldAckReq()
        {
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.ExitFieldAck;
        }

        public override void Write(NetworkWriter writer)
        {
            // ExitBattleReq and this class use the same empty layout as EnterBattleAckReq.
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(0);
        }
    }
}
