/*
 * Return-key styles Default, Done and Send, numbered 0 to 2.
 */
namespace Briletro
{
	public enum LegacyUIReturnKeyType
	{
		Default,
		Done,
		Send,
	}
}
