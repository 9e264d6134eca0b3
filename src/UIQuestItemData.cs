using System.Collections.Generic;

using Briletro;

namespace Briletro
{
	/// <summary>
	/// クエストアイテムデータクラス
	/// </summary>
	public class UIQuestItemData
	{
		/// <summary>
		/// クエストデータ
		/// </summary>
		public QuestData			questData;
		/// <summary>
		/// クエスト(単数)の進行中データ
		/// </summary>
		public QuestProgressData	progress;
		/// <summary>
		/// クエスト(複数)の進行中データ
		/// </summary>
		public List<QuestProgressData>	progressList;

		/// <summary>
		/// クエストのナンバリング
		/// </summary>
		public int					sequence;

		/// <summary>
		/// 期限・日
		/// </summary>
		public int					limitDay = 0;
		/// <summary>
		/// 期限・時
		/// </summary>
		public int					limitHour = 0;
		/// <summary>
		/// 期限・分
		/// </summary>
		public int					limitMinute = 0;

		/// <summary>
		/// 分子
		/// </summary>
		public int numerator  = 0;
		/// <summary>
		/// 分母
		/// </summary>
		public int denominator  = 0;

		/// <summary>
		/// 引き受け中であればtrue
		/// </summary>
		public bool isOffer;

		/// <summary>
		/// 帰還転送料
		/// </summary>
		public int	fare;

		/// <summary>
		/// ワープ先
		/// </summary>
		public WarpData		warpData;
		/// <summary>
		/// ワープ先の場所名
		/// </summary>
		public string		warpPlaceName;
		/// <summary>
		/// クエスト達成状況を１つでも達成していなければtrue
		/// </summary>
		public bool			needQuestAllComplete;
		/// <summary>
		/// 凱旋場所に帰還に成功していればtrue
		/// </summary>
		public bool			keyQuest;

		/// <summary>
		/// 選択中であればtrue
		/// </summary>
		public bool			selected = false;

		/// <summary>
		/// 生成
		/// </summary>
		/// <param name="data">クエスト情報</param>
		public UIQuestItemData(QuestData data)
		{
			// Only questData is set; progress, progressList and warpData stay null until a caller
			// assigns them.
			questData = data;
		}
	}
}
