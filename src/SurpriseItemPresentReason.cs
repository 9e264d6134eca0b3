/*
 * Byte-backed enum with a single member, ItemEffectByField, whose value is 0.
 */
namespace Briletro
{
	public enum SurpriseItemPresentReason : byte
	{
		ItemEffectByField
	}
}
