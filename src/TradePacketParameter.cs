/*
 * Describes everything one side of a trade moves: item data, several currencies, experience,
 * recipe and skill IDs, and various quotas. Read accepts fourteen codes in any order and skips the
 * rest. Write sends a version-dependent subset: five core values always, plus seven more when
 * IsNetworkVersionLater(2) holds. The declared count is chosen to match.
 */
namespace Briletro {
    public class TradePacketParameter : ParameterPacketBase {
        public ItemDataPacketParameter[] itemDatas;

        public int gold;

        public int kariGold;

        public int gem;

        public int bazarQuota;

        public int baseExp;

        public int[] recipeIds;

        public int[] skillIds;

        public int composeQuota;

        public int bagQuota;

        public int bondQuota;

        public int likePoint;

        public int casinoMedal;

        public int itemStorageQuota;

        public TradePacketParameter() {
        }

        public override void Read(NetworkReader reader) {
            reader.ReadEventCode();
            int parameterCount = reader.ReadParameterCount();
            for (int i = 0; i < parameterCount; i++) {
                switch (reader.ReadParameterCode()) {
                case 44:
                    this.itemDatas = reader.ReadParameterPacketArray<ItemDataPacketParameter>();
                    break;
                case 41:
                    this.gold = reader.ReadPackInt32();
                    break;
                case 242:
                    this.kariGold = reader.ReadPackInt32();
                    break;
                case 234:
                    this.gem = reader.ReadPackInt32();
                    break;
                case 6:
                    this.bazarQuota = reader.ReadPackInt32();
                    break;
                case 7:
                    this.baseExp = reader.ReadPackInt32();
                    break;
                case 8:
                    this.recipeIds = reader.ReadIntArray();
                    break;
                case 9:
                    this.skillIds = reader.ReadIntArray();
                    break;
                case 10:
                    this.composeQuota = reader.ReadPackInt32();
                    break;
                case 11:
                    this.bagQuota = reader.ReadPackInt32();
                    break;
                case 12:
                    // Code order does not follow declaration order: likePoint uses code 12 and
                    // bondQuota uses code 13.
                    this.likePoint = reader.ReadPackInt32();
                    break;
                case 13:
                    this.bondQuota = reader.ReadPackInt32();
                    break;
                case 14:
                    this.itemStorageQuota = reader.ReadPackInt32();
                    break;
                case 15:
                    this.casinoMedal = reader.ReadPackInt32();
                    break;
                default:
                    reader.SkipParameter();
                    break;
                }
            }
        }
        public override void Write(NetworkWriter writer) {
            int count;
            // The count must equal the number of parameters actually written. That is 5 core ones
            // (codes 44, 41, 242, 234 and 7), plus 7 more (6, 8, 9, 10, 11, 12 and 13) on the
            // newer path, giving 12.
            if (GlobalData.gameConfigData.IsNetworkVersionLater(2)) {
                count = 12;
            }
            else {
                count = 5;
            }
            writer.WriteRequestCode(RequestCode.Parameter);
            writer.WriteParameterCount(count);
            writer.WriteParameterCode(44);
            // itemDatas must be non-null on both paths, because its Length is read.
            writer.WriteParameterPacketArray<ItemDataPacketParameter>(this.itemDatas, 0, this.itemDatas.Length);
            writer.WriteParameterCode(41);
            writer.WriteInt(this.gold);
            writer.WriteParameterCode(242);
            writer.WriteInt(this.kariGold);
            writer.WriteParameterCode(234);
            writer.WriteInt(this.gem);
            // baseExp, code 7, belongs to the core set and is written before bazarQuota, code 6,
            // so the wire order here is not numeric.
            writer.WriteParameterCode(7);
            writer.WriteInt(this.baseExp);
            // This repeats the version check. It must agree with the check that chose count, or
            // the declared count and the written parameters would differ.
            if (GlobalData.gameConfigData.IsNetworkVersionLater(2)) {
                writer.WriteParameterCode(6);
                writer.WriteInt(this.bazarQuota);
                // A null array is replaced with an empty one on this object itself, so Write
                // changes the packet: afterwards recipeIds is non-null even if it was null before.
                if (this.recipeIds == null) {
                    this.recipeIds = new int[0];
                }
                writer.WriteParameterCode(8);
                writer.WriteIntArray(this.recipeIds, 0, this.recipeIds.Length);
                // skillIds gets the same substitution. On the older path, neither array is touched
                // or sent.
                if (this.skillIds == null) {
                    this.skillIds = new int[0];
                }
                writer.WriteParameterCode(9);
                writer.WriteIntArray(this.skillIds, 0, this.skillIds.Length);
                writer.WriteParameterCode(10);
                writer.WriteInt(this.composeQuota);
                writer.WriteParameterCode(11);
                writer.WriteInt(this.bagQuota);
                writer.WriteParameterCode(12);
                writer.WriteInt(this.likePoint);
                writer.WriteParameterCode(13);
                writer.WriteInt(this.bondQuota);
            }
        }
    }
}
