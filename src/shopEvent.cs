// Shop event ids: the gacha ids whose avatar previews the shop pages offer (keys of WebShopMenu.gachaAvatarDic).
namespace Briletro
{
	public static class shopEvent
	{
		public static class EventID
		{
			// Nothing in src fixes the real numbers; numbered in the order callers first use them.
			public const int EXCHANGE_ERASER = 1;
		}
	}
}
