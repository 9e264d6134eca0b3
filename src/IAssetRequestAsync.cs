namespace Briletro
{
	// アセット管理のリクエスト。Update が true を返したら終了
	public interface IAssetRequestAsync
	{
		bool Update();
		float GetProgress();
		void Cancel();
	}
}
