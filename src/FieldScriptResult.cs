

/*
 * Holds one result array until Pop hands it over once and clears the slot.
 */
namespace Briletro
{
	public class FieldScriptResult
	{
		object[] _result;

		public FieldScriptResult()
		{
		}

		public void Set(object[] result)
		{
			_result = result;
		}

		public object[] Pop()
		{
			object[] ret = _result;
			_result = null;
			return ret;
		}
	}
}
