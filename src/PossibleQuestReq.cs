using Briletro;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Briletro
{
/// <summary>
/// 受託可能なクエストの取得リクエスト
/// </summary>
	public class PossibleQuestReq : RequestPacketBase
	{
    /// <summary>
    /// カテゴリ
    /// </summary>
    public QuestCategory Category;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="Category">カテゴリ</param>
		public PossibleQuestReq(QuestCategory Category)
		{
			this.Category = Category;
		}

    /// <summary>
    /// リクエストコードの取得
    /// </summary>
    /// <returns>リクエストコード</returns>
    public override RequestCode GetRequestCode()
		{
			return RequestCode.PossibleQuestList;
		}

    /// <summary>
    /// 出力
    /// </summary>
    public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode( GetRequestCode() );
			writer.WriteParameterCount( 1 );
			// The category uses key 1, not 0, so it shares its key with QuestOperationReq. The
			// category enum is narrowed to a byte, so its values must stay within 0–255.
			writer.WriteParameterCode( 1 );
			writer.WriteByte((byte)Category);
		}
	}
}
