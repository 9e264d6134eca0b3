/*
 * Plain ride record; IsRideActive simply returns isActive, and every other field is set by its
 * owner.
 */
namespace Briletro
{
	// 所持している騎獣 1 体の状態 (CharacterRideParameter から)
	public class CharacterRideStatus
	{
		public int rideMasterId;
		public int level;
		public int exp;
		public int limitBreakCount;
		public int nowAvatarLookId;
		public int[] openLookIds;
		public bool isActive;

		// 騎乗に登録されているか
		public bool IsRideActive()
		{
			return isActive;
		}
	}
}
