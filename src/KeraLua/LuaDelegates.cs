namespace KeraLua
{
	/// <summary>
	/// Luaのフック関数
	/// </summary>
	/// <param name="l">Luaの状態</param>
	/// <param name="ar">デバッグ情報</param>
	public delegate void LuaHook(LuaState l, System.IntPtr ar);

	/// <summary>
	/// Luaから呼び出されるネイティブ関数
	/// </summary>
	/// <param name="luaState">Luaの状態</param>
	/// <returns>戻り値の数</returns>
	public delegate int LuaNativeFunction(LuaState luaState);
}
