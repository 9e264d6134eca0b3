namespace Briletro
{
	// システム SE のキュー番号。実際の番号を決めるものが src にないので、呼び出し側の初出順に振った
	public enum SystemSeID
	{
		CasinoCardDeal = 1,
		CasinoCardOpen,
	}
}
