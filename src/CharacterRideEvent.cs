/*
 * Decodes a ride event: operation and result bytes, the rideable characters, reward and cost items
 * for a harvest, a time limit and an object ID. Parameter codes are named through the private
 * ParameterCode enum instead of literals, and each raw code is cast to it before the switch.
 */
namespace Briletro
{
    public class CharacterRideEvent : EventPacketBase
    {
        /// <summary>
        /// Only Operation is given a value and the rest count up from it, so the wire codes are 1
        /// through 7 in declaration order, with RideCharacterObjectId at 7. Inserting or reordering
        /// a member would shift every code after it and mismatch the stream.
        /// </summary>
        private enum ParameterCode
        {
            Operation = 1,
            Result,
            RideCharacterList,
            RideHarvestRewardItemParameter,
            RideHarvestCostItemParameter,
            RideHarvestTimeLimit,
            RideCharacterObjectId,
        }

        public override EventCode GetEventCode()
        {
            return EventCode.CharacterRide;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            int paramCount = reader.ReadParameterCount();
            for (int i = 0; i < paramCount; ++i)
            {
                switch ((ParameterCode)reader.ReadParameterCode())
                {
                    case ParameterCode.Operation:
                        Operation = (CharacterRideOperationCode)reader.ReadByte();
                        break;
                    case ParameterCode.Result:
                        Result = (CharacterRideOperationResult)reader.ReadByte();
                        break;
                    case ParameterCode.RideCharacterList:
                        RideCharacters = reader.ReadParameterPacketArray<CharacterRideParameter>();
                        break;
                    case ParameterCode.RideHarvestRewardItemParameter:
                        RideHarvestRewardItems = reader.ReadParameterPacketArray<ItemDataPacketParameter>();
                        break;
                    case ParameterCode.RideHarvestCostItemParameter:
                        // Unlike the reward items at code 4, code 5 is read as a single packet, so
                        // RideHarvestCostItems holds one item even though its name is plural.
                        RideHarvestCostItems = reader.ReadParameterPacket<ItemDataPacketParameter>();
                        break;
                    case ParameterCode.RideHarvestTimeLimit:
                        RideHarvestTimeLimit = reader.ReadParameterPacket<DateTimePacket>();
                        break;
                    case ParameterCode.RideCharacterObjectId:
                        RideCharacterObjectId = reader.ReadPackInt32();
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }

        public CharacterRideOperationCode Operation;
        public CharacterRideOperationResult Result;
        public CharacterRideParameter[] RideCharacters;
        public ItemDataPacketParameter[] RideHarvestRewardItems;
        public ItemDataPacketParameter RideHarvestCostItems;
        public DateTimePacket RideHarvestTimeLimit;
        public int RideCharacterObjectId;

    }
}
