/*
 * Lists selection target kinds from None at 0 to Overall at 6.
 */
namespace Briletro
{
	public enum SelectType : int
	{
		None = 0,
		EnemySingle,
		EnemyOverall,
		FriendMy,
		FriendPartner,
		FriendOverall,
		Overall,
	}
}
