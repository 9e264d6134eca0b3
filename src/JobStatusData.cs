/*
 * Groups the per-level rows for one job id; MasterJobStatusData fills levels in stream order.
 */
namespace Briletro
{
	public class JobStatusData : IdData
	{
		public JobStatusLevelData[] levels;
	}
}
