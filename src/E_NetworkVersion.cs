// Network versions named by the equip template menu.
namespace Briletro
{
	public static class E_NetworkVersion
	{
		// Nothing in src fixes this number: placed after Briletro_2_0 (9100), before the contact-list version 9102 that DuelMenuMain and TradeOPCMenuMain check
		public const int UsingMainAndSubEquip = 9101;
	}
}
