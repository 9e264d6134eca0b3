// Record base of the master tables: every record carries the id the tables sort and search by.
namespace Briletro
{
	public class IdData
	{
		public int id;
	}
}
