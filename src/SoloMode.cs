/*
 * Play modes 0 to 3, plus Cancel = 0x100 (256), which makes None 257.
 */
namespace Briletro
{
	public enum SoloMode : int
	{
		Multi = 0,
		Solo = 1,
		Bond = 2,
		UserChannel = 3,
		Cancel = 0x100,
		None
	}
}
