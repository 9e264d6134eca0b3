namespace Briletro
{
	// RequestAsyncList に積むリクエスト。Update が true を返したら終了
	public interface IRequestAsync
	{
		bool Update();
	}
}
