// Filter of the job list (UIJobListMenu): each filter type is a job family id.
namespace Briletro
{
	public class LegacyUISortFilterJob
	{
		/// <summary>
		/// True hides the job. No filter shows every job; otherwise the job is kept only if one of
		/// the chosen families can use it.
		/// </summary>
		public static bool IsSkipFilter( JobData job, MasterJobFamilyRelationData familyRelation, SortFilterTypeData[] filterList )
		{
			if( filterList.Length == 0 )
			{
				return false;
			}
			for( int i = 0; i < filterList.Length; ++i )
			{
				if( familyRelation.CheckUsableJob( filterList[i].type, job.id ) )
				{
					return false;
				}
			}
			return true;
		}
	}
}
