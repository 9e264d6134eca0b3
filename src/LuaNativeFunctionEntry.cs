using KeraLua;

namespace Briletro
{
	/// <summary>
	/// A Lua global name bound to the native function a script calls by that name.
	/// </summary>
	public class LuaNativeFunctionEntry
	{
		public string name;
		public LuaNativeFunction function;

		public LuaNativeFunctionEntry(string name, LuaNativeFunction function)
		{
			this.name = name;
			this.function = function;
		}
	}
}
