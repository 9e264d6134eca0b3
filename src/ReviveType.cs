/*
 * Lists integer revive choices: None is 0, the others 1 and 2.
 */
namespace Briletro
{
	public enum ReviveType : int
	{
		None = 0,
		RespawnHomePoint = 1,
		ReviveHere = 2
	};
}
