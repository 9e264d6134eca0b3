/*
 * Plain data: a group id, tally id, my flag and count.
 */
namespace Briletro
{
	public class PartnerBigdataResult
	{
		public ushort groupId;

		public ushort tallyId;

		public bool my;

		public int count;
	}
}
