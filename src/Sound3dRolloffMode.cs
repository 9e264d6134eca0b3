/*
 * Rolloff choice where Default is 0, Linear is 1 and Custom is 2.
 */
namespace Briletro
{
	public enum Sound3dRolloffMode : int
	{
		Default = 0,
		Linear,
		Custom
	}
}
