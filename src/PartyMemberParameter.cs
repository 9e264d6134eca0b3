/*
 * Holds one party member's summary: character ID, name, job, job level, map and minutes since
 * logout. Read accepts these six codes in any order. Write sends all six pairs with a count of
 * six, writing the name as a string and every number as a packed int.
 */
using Briletro;


namespace Briletro
{
    /// <summary>
    /// パーティメンバーの情報
    /// </summary>
    public partial class PartyMemberParameter : ParameterPacketBase
    {
        /// <summary>
        /// キャラクターID
        /// </summary>
        public int CharacterId;

        /// <summary>
        /// キャラクター名
        /// </summary>
        public string CharacterName;

        /// <summary>
        /// 職業
        /// </summary>
        public int JobId;

        /// <summary>
        /// JobLevel
        /// </summary>
        public int JobLevel;

        /// <summary>
        /// MapId
        /// </summary>
        public int MapId;

        /// <summary>
        /// LogOutMinute
        /// </summary>
        public int LogOutMinute;

        /// <summary>
        /// 取り出し用バッファよりデータを取得
        /// </summary>
        /// <param name="reader">クラス化データ</param>
        public override void Read(NetworkReader reader)
        {
            // The leading code is discarded, and the pair count controls the loop.
            reader.ReadEventCode();
            int iParameterCount = reader.ReadParameterCount();
            for (int i = 0; i < iParameterCount; i++)
            {
                // Each code fills one field. A code that never arrives leaves its field at 0, or
                // null for the name, on a new instance.
                switch (reader.ReadParameterCode())
                {
                    case (byte)ParameterCode.CharacterId         :      CharacterId = reader.ReadPackInt32();  break;
                    case (byte)ParameterCode.CharacterName       :      CharacterName = reader.ReadString();break;
                    case (byte)ParameterCode.JobId               :      JobId = reader.ReadPackInt32();     break;
                    case (byte)ParameterCode.JobLevel            :      JobLevel = reader.ReadPackInt32();  break;
                    case (byte)ParameterCode.MapId               :      MapId = reader.ReadPackInt32();     break;
                    // LogOutMinute is read as a packed int like the other numbers.
                    case (byte)ParameterCode.LogOutMinute        :      LogOutMinute = reader.ReadPackInt32(); break;
                    // Codes other than these six are skipped so the block stays aligned.
                    default                                             :      reader.SkipParameter();             break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
            // Six pairs follow, in the same order as the fields are declared.
            int par = 6;

            //--------------
            // リクエストコードの指示
            //--------------
            writer.WriteRequestCode(RequestCode.Parameter);

            //--------------
            // パラメータ数の指示
            //--------------
            writer.WriteParameterCount((byte) par);

            writer.WriteParameterCode((byte)ParameterCode.CharacterId);
            // Every numeric value is written with WritePackInt32, the counterpart of ReadPackInt32
            // in Read.
            writer.WritePackInt32(CharacterId);
            writer.WriteParameterCode((byte)ParameterCode.CharacterName);
            // The name goes out with WriteString and can be null if it was never set.
            writer.WriteString(CharacterName);
            writer.WriteParameterCode((byte)ParameterCode.JobId);
            writer.WritePackInt32(JobId);
            writer.WriteParameterCode((byte)ParameterCode.JobLevel);
            writer.WritePackInt32(JobLevel);
            writer.WriteParameterCode((byte)ParameterCode.MapId);
            writer.WritePackInt32(MapId);
            writer.WriteParameterCode((byte)ParameterCode.LogOutMinute);
            // LogOutMinute is the sixth and last pair, which matches the count of six.
            writer.WritePackInt32(LogOutMinute);

        }
    }
}
