namespace Briletro.AI
{

	/// <summary>
	/// AI_ノードの実行インターフェース
	/// </summary>
	public interface IAINodeExecuter
	{
		/// <summary>
		/// ノードが終了しているかを返す
		/// </summary>
		/// <returns>終了しているか</returns>
		bool IsEnd();

		/// <summary>
		/// ノードの初期化
		/// </summary>
		/// <param name="character">自分</param>
		/// <param name="master">AIのマスターデータ</param>
		void Initiate(Character character, AIMasterData master);

		/// <summary>
		/// ノードの終了
		/// </summary>
		/// <param name="character">自分</param>
		/// <param name="master">AIのマスターデータ</param>
		void Terminate(Character character, AIMasterData master);

		/// <summary>
		/// ノードの更新
		/// </summary>
		/// <param name="character">自分</param>
		/// <param name="master">AIのマスターデータ</param>
		/// <param name="deltaTime">フレームの時間</param>
		void Update(Character character, AIMasterData master, float deltaTime);

		/// <summary>
		/// 作成
		/// </summary>
		/// <param name="stream">ストリーム</param>
		void Create(ByteArrayInputStream stream);
	}

	/// <summary>
	/// AIリンクのフラグインターフェース
	/// </summary>
	public interface AILinkFlag
	{
		/// <summary>
		/// 生成
		/// </summary>
		/// <param name="stream">バイナリ情報</param>
		void Create(ByteArrayInputStream stream);

		/// <summary>
		/// 活性状態か
		/// </summary>
		/// <param name="character">AIをもつキャラクター</param>
		/// <param name="master">AIのマスターデータ</param>
		/// <returns>活性状態か</returns>
		int IsActivate(Character character, AIMasterData master);
	}
}
