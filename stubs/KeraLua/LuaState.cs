// Stand-in for the Lua state handle the project's Lua code passes around (KeraLua.LuaState): a thin wrapper over the KeraLua package's Lua.
using System;

namespace KeraLua
{
	public class LuaState
	{
		public Lua Lua { get; private set; }

		public LuaState(Lua lua)
		{
			Lua = lua;
		}

		/// <summary>Wraps the state a native function is called with.</summary>
		public static LuaState FromIntPtr(IntPtr state)
		{
			return new LuaState(Lua.FromIntPtr(state));
		}
	}
}
