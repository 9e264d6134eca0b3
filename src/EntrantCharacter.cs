namespace Briletro
{
	/// <summary>
	/// フィールドに現れた参加者 (NetworkControllerForWalk が FieldEntrant から作る): 参加情報と、シンボルを表示してよいか
	/// </summary>
	public class EntrantCharacter
	{
		public FieldEntrantEvent entrant;
		public bool visible;

		public EntrantCharacter(FieldEntrantEvent entrant, bool visible)
		{
			this.entrant = entrant;
			this.visible = visible;
		}
	}
}
