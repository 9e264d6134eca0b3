/*
 * Holds an item's display settings: sub colours as a byte array, position, rotation and scale as
 * nested Vector3Parameter packets, and a mirror flag. One constructor converts UnityEngine.Vector3
 * values into Vector3Parameter. Read accepts the five pairs in any order, and Write always sends
 * all five.
 */
using Briletro;


namespace Briletro
{
    /// <summary>
    /// インベントリの画像属性情報のベース
    /// </summary>
    public partial class ItemCustomBase : ParameterPacketBase
    {

        /// <summary>
        /// 色属性配列の定数
        /// </summary>
        private const int SubColorLen = 4;

        /// <summary>
        /// 色属性
        /// </summary>
        public byte[] SubColor;

        /// <summary>
        /// 位置属性
        /// </summary>
        public Vector3Parameter Position;

        /// <summary>
        /// 回転属性
        /// </summary>
        public Vector3Parameter Rotation;

        /// <summary>
        /// サイズ属性
        /// </summary>
        public Vector3Parameter Scale;

        /// <summary>
        /// ミラーリング属性
        /// </summary>
        public bool Mirror;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ItemCustomBase()
        {

        }

        /// <summary>
        /// コンストラクタ（Vector3形式は精度に難ありのため）
        /// </summary>
        /// <param name="subColor">色属性</param>
        /// <param name="position">位置属性</param>
        /// <param name="rotation">回転属性</param>
        /// <param name="scale">サイズ属性</param>
        /// <param name="mirror">ミラーリング属性</param>
        public ItemCustomBase(byte[] subColor, UnityEngine.Vector3 position, UnityEngine.Vector3 rotation, UnityEngine.Vector3 scale, bool mirror)
        {
            // The caller's array is stored by reference, not copied, so later edits to it change
            // what Write sends.
            this.SubColor = subColor;
            // Each vector is split into its x, y and z floats and rebuilt as a Vector3Parameter,
            // the type that Read and Write exchange.
            this.Position = new Vector3Parameter(position.x, position.y, position.z);
            this.Rotation = new Vector3Parameter(rotation.x, rotation.y, rotation.z);
            this.Scale = new Vector3Parameter(scale.x, scale.y, scale.z);
            this.Mirror = mirror;
        }
        
        /// <summary>
        /// 取り出し用バッファよりデータを取得
        /// </summary>
        /// <param name="reader">クラス化データ</param>
        public override void Read(NetworkReader reader)
        {
            // The leading code is discarded, and the pair count sets the number of loop passes.
            reader.ReadEventCode();
            int iParameterCount = reader.ReadParameterCount();
            for (int i = 0; i < iParameterCount; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    // Sub colours arrive as one byte array. A missing code leaves SubColor as it
                    // was, which is null on a new instance.
                    case (byte)ParameterCode.subColor       :    SubColor  = reader.ReadByteArray();                                  break;
                    case (byte)ParameterCode.Position       :    Position = reader.ReadParameterPacket< Vector3Parameter >();           break;
                    case (byte)ParameterCode.Rotation       :    Rotation  = reader.ReadParameterPacket< Vector3Parameter >();          break;
                    case (byte)ParameterCode.Scale          :    Scale  = reader.ReadParameterPacket< Vector3Parameter >();             break;
                    // Mirror is a bool read with ReadBool, the counterpart of WriteBool below.
                    case (byte)ParameterCode.Mirror          :    Mirror  = reader.ReadBool();                                          break;
                    default         :     reader.SkipParameter();                                        break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {

            // Five pairs follow, one for each field.
            int par = 5;

            writer.WriteRequestCode(RequestCode.Parameter);    //< リクエストコードの指示

            writer.WriteParameterCount ((byte)par);                              //< パラメータ数の指示

            writer.WriteParameterCode ((byte)ParameterCode.subColor);
            // SubColor must be non-null here, since its Length is read to send the whole array.
            writer.WriteByteArray(SubColor, 0, SubColor.Length);

            writer.WriteParameterCode ((byte)ParameterCode.Position);
            // Position, Rotation and Scale each go out as nested packets, in that order, after the
            // colours.
            writer.WriteParameterPacket(Position);

            writer.WriteParameterCode ((byte)ParameterCode.Rotation);
            writer.WriteParameterPacket(Rotation);

            writer.WriteParameterCode ((byte)ParameterCode.Scale);
            writer.WriteParameterPacket(Scale);

            writer.WriteParameterCode ((byte)ParameterCode.Mirror);
            // The mirror flag is the last pair written.
            writer.WriteBool(Mirror);
        }
    }
}
