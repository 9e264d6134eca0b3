namespace Briletro
{
	// ハウジング NPC UI メッセージ (housingNpcuiMessage) の番号。実際の番号を決めるものが src にないので、呼び出し側の初出順に振った
	public enum HousingMessageNo
	{
		RemoveFavoriteTitle = 1,
		RemoveFavoriteMessage,
	}
}
