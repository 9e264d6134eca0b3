using Briletro;
using ExitGames.Client.Photon;

namespace Briletro
{
/// <summary>
/// リクエスト基底クラス
/// </summary>
public abstract class RequestPacketBase
{
    /// <summary>
    /// リクエストコードの取得
    /// </summary>
    public abstract RequestCode GetRequestCode();

    /// <summary>
    /// 出力
    /// </summary>
    /// <param name="writer">書き込みストリーム</param>
    public abstract void Write( NetworkWriter writer );
}
}
