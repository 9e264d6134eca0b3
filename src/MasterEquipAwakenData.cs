/*
 * Loads the weapon awakening master table, where each record id maps to a list of awakening steps
 * with their requirements and costs. The reader nests three levels: records, a byte-counted list
 * of EquipAwakenNeedData per record, and a byte-counted list of cost items per step, stored as
 * three parallel arrays. Loading, version handling and lookup by id follow the same shape as the
 * other master tables, and only version 1 is accepted.
 */
using Briletro;


namespace Briletro
{
    /// <summary>
    /// 派生解放に必要なリソースデータ
    /// </summary>
    public class EquipAwakenNeedData
    {
        public int awakenId;            //派生解放ID
        public int needBuildup;         //必要信頼度
        public int needLimitBreak;      //必要リミットブレイク回数
        public int awakenItemMstId;     //派生解放時に使用するアイテムID
        public int costZell;            //派生解放時に消費するゼル
        /// <summary>
        /// costItemMstIds, costItemBuildups and costItemNumbers are parallel arrays of equal
        /// length; index k across all three describes one consumed item.
        /// </summary>
        public int[] costItemMstIds;    //派生解放時に消費するアイテムのマスターID
        public int[] costItemBuildups;  //派生解放時に消費するアイテムの信頼度
        public int[] costItemNumbers;   //派生解放時に消費するアイテムの数量
    }

    /// <summary>
    /// 武器派生解放データ
    /// </summary>
    public class EquipAwakenData : IdData
    {
        /// <summary>
        /// One entry per awakening step in file order; the array is empty when the file gives a
        /// step count of zero.
        /// </summary>
        public EquipAwakenNeedData[] awakeness; // 派生解放のためのデータ
    }

    public class MasterEquipAwakenData
    {
        public EquipAwakenData[] records = null;

        public bool Load( UnityEngine.Object res )
        {
            var textAsset = res as UnityEngine.TextAsset;
            if (textAsset == null)
            {
                Unload();
                return false;
            }

            return LoadBinary(textAsset.bytes);
        }

        public bool LoadBinary( byte[] data )
        {
            var stream = new ByteArrayInputStream(data);

            // ファイル識別子
            stream.ReadInt();

            // ファイルバージョン
            int fileVer = stream.ReadInt();
            switch (fileVer)
            {
                case 1:
                    LoadForVersion1(stream, out records);
                    break;

                default:
                    Unload();
                    return false;
            }

            return true;
        }

        public void Unload()
        {
            // Leaves an empty array instead of null, so code that iterates records after a failed
            // load sees no entries.
            records = new EquipAwakenData[]{};
        }

        public EquipAwakenData GetById( int id )
        {
            return MasterHelper.BinarySearch<EquipAwakenData>(id, records);
        }

        private static void LoadForVersion1( ByteArrayInputStream stream, out EquipAwakenData[] records )
        {
            // 項目数
            int count = stream.ReadInt();

            var array = new EquipAwakenData[count];

            for (int i = 0; i < count; ++i)
            {
                var data = new EquipAwakenData();

                // id
                data.id = stream.ReadInt();

                // weaponAwakenInits []
                {
                    // The step count is a single ReadByte value, unlike the record count, which is
                    // a ReadInt.
                    var weaponAwakenLength = (int) stream.ReadByte();
                    data.awakeness = new EquipAwakenNeedData[weaponAwakenLength];
                    for (int j = 0; j < weaponAwakenLength; ++j)
                    {
                        var weaponAwakenInit = new EquipAwakenNeedData();

                        // awakenId
                        weaponAwakenInit.awakenId = stream.ReadByte();
                        
                        // needBuildup
                        weaponAwakenInit.needBuildup = stream.ReadShort();

                        // needLimitBreak
                        weaponAwakenInit.needLimitBreak = stream.ReadByte();

                        // awakenItemMstId
                        weaponAwakenInit.awakenItemMstId = stream.ReadInt();

                        // costZell
                        weaponAwakenInit.costZell = stream.ReadInt();

                        // costItemMstIds []
                        int costLength = stream.ReadByte();
                        // All three arrays are sized from the one count so they stay aligned, and
                        // each item is read as id, buildup and number in that order, using
                        // ReadInt, ReadShort and ReadInt.
                        weaponAwakenInit.costItemMstIds = new int[costLength];
                        weaponAwakenInit.costItemBuildups = new int[costLength];
                        weaponAwakenInit.costItemNumbers = new int[costLength];
                        for (int k = 0; k < costLength; ++k)
                        {
                            // costItemMstIds
                            weaponAwakenInit.costItemMstIds[k] = stream.ReadInt();

                            // costItemBuildups
                            weaponAwakenInit.costItemBuildups[k] = stream.ReadShort();

                            // costItemNumbers
                            weaponAwakenInit.costItemNumbers[k] = stream.ReadInt();
                        }

                        data.awakeness[j] = weaponAwakenInit;
                    }
                }

                array[i] = data;
            }

            // records is replaced only here, after every record has been read.
            records = array;
        }
    }
}
