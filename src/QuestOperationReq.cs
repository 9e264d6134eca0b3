/*
 * Sends a quest operation to the server: category, quest ID, operation code and a route of passage
 * indices. Write emits four tagged parameters using codes 1, 2, 4 and 10 rather than consecutive
 * ones.
 */
using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
/// <summary>
/// クエスト操作要求
/// </summary>
	public class QuestOperationReq : RequestPacketBase
	{
    /// <summary>
    /// カテゴリ
    /// </summary>
    public QuestCategory Category;

    /// <summary>
    /// クエスト識別ID
    /// </summary>
    public int QuestId;

    /// <summary>
    /// 操作識別子
    /// </summary>
    public QuestOperation OpCode;
      
    /// <summary>
    /// 経路指定
    /// 目指す先のEX-Passageに入るために通過するPassageのindex番号リスト
    /// </summary>
    public byte[] WayPassage;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public QuestOperationReq(QuestCategory Category, int QuestId, QuestOperation OpCode, byte[] WayPassage)
		{
      this.Category = Category;
      this.QuestId = QuestId;
      this.OpCode = OpCode;
      this.WayPassage = WayPassage;
    }

    /// <summary>
    /// リクエストコードの取得
    /// </summary>
    /// <returns>リクエストコード</returns>
    public override RequestCode GetRequestCode()
		{
			return RequestCode.QuestOperation;
		}

    /// <summary>
    /// 出力
    /// </summary>
    public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode( GetRequestCode() );
			writer.WriteParameterCount( 4 );
			writer.WriteParameterCode( 1 );
			// Category and OpCode are both narrowed to a byte, so their enum values must stay
			// within 0 to 255.
			writer.WriteByte((byte)Category);
			writer.WriteParameterCode( 2 );
			writer.WriteInt( QuestId );
			writer.WriteParameterCode( 4 );
			writer.WriteByte((byte)OpCode);
			writer.WriteParameterCode( 10 );
			// The whole WayPassage array is written from offset 0; it must be non-null because its
			// Length is read, while an empty array sends an empty route.
			writer.WriteByteArray(WayPassage, 0, WayPassage.Length);
		}
	}
}
