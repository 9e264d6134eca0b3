using KeraLua;

namespace Briletro
{
	/// <summary>
	/// Reads a native function's arguments from the Lua stack (index 1 is the first argument) and
	/// pushes the values it hands back to the script.
	/// </summary>
	public static class LuaHelper
	{
		public static void FromStack(LuaState vm, out int value, int index)
		{
			value = (int)vm.Lua.ToNumber(index);
		}

		public static void FromStack(LuaState vm, out float value, int index)
		{
			value = (float)vm.Lua.ToNumber(index);
		}

		public static void FromStack(LuaState vm, out bool value, int index)
		{
			value = vm.Lua.ToBoolean(index);
		}

		public static void Push(LuaState vm, int value)
		{
			vm.Lua.PushInteger(value);
		}

		public static void Push(LuaState vm, string value)
		{
			vm.Lua.PushString(value);
		}

		/// <summary>
		/// Suspends the running script, handing the top resultCount values to whoever resumed it;
		/// a native function returns this value.
		/// </summary>
		public static int Yield(LuaState vm, int resultCount)
		{
			return vm.Lua.Yield(resultCount);
		}
	}
}
