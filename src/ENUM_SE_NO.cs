// Sound effect cue numbers named by the visiting list menu.
namespace Briletro
{
	public enum ENUM_SE_NO : uint
	{
		SE_OK = SoundConstant.SE_UI_SCREEN_OK,
	}
}
