// Stands in for the missing SoundSeNo: sound effect cue numbers by name (Decide is 1004, the cue UIMenuButton plays when pressed).
namespace Briletro
{
	public enum SoundSeNo
	{
		SeNo_Decide = SoundConstant.SE_UI_SCREEN_OK,
	}
}
