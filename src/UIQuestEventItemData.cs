using Briletro;

namespace Briletro
{
	/// <summary>
	/// クエストイベントアイテムデータクラス
	/// UIQuestItemDataを元にしているが機能は全く別物
	/// </summary>
	public class UIQuestEventItemData
	{
		/// <summary>
		/// クエストアイテムデータ
		/// </summary>
		public UIQuestItemData	UIQuestItemData;

		/// <summary>
		/// クエストイベントデータ
		/// </summary>
		public QuestEventData	questEventData;

		/// <summary>
		/// イベント名
		/// </summary>
		public string name;

		/// <summary>
		/// 説明
		/// </summary>
		public string explanation;

		/// <summary>
		/// 期限（日）
		/// </summary>
		public int limitDay;

		/// <summary>
		/// 期限（時間）
		/// </summary>
		public int limitHour = 0;

		/// <summary>
		/// 期限（分）
		/// </summary>
		public int limitMinute = 0;

		/// <summary>
		/// 期限（秒）
		/// </summary>
		public int limitSeconds = 0;

		/// <summary>
		/// クエストイベントフラグ
		/// </summary>
		public bool	isquestEvent;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="uiQuestItemData">UIクエストアイテムパラメータ</param>
		public UIQuestEventItemData(UIQuestItemData uiQuestItemData)
		{
			// Only the wrapped item data is set here; name, explanation and the limit fields keep
			// their defaults until a caller fills them.
			UIQuestItemData = uiQuestItemData;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">クエストデータ</param>
		public UIQuestEventItemData(QuestData data)
		{
			// Wraps the quest data in a fresh UIQuestItemData, so the sort comparers can reach
			// questData through it.
			UIQuestItemData = new UIQuestItemData(data);
		}

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public UIQuestEventItemData()
		{
		}
	}
}
