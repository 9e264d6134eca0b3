/*
 * One level row holding level, nextExp and base parameters, filled by MasterJobStatusData.
 */
namespace Briletro
{
	public class JobStatusLevelData
	{
		public int level;
		public int nextExp;
		public CharacterStatusBaseParameter baseParameter = default(CharacterStatusBaseParameter);
	}
}
