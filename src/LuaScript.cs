using System;
using System.Collections.Generic;
using KeraLua;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// One Lua state with native commands registered in it. Each run (the script body, a global
	/// function) goes in its own coroutine, so a command may yield; a yielded run stays suspended
	/// until Resume (the players resume it when what it waits for has ended).
	/// </summary>
	public class LuaScript
	{
		private Lua _lua;
		// The delegates handed to Lua are kept here so they live as long as the state.
		private List<LuaFunction> _functions = new List<LuaFunction>();
		// The run suspended by a wait (CameraWait), kept in the registry so Lua does not collect it.
		private Lua _waitThread;
		private int _waitRef;

		public void Create()
		{
			_lua = new Lua();
			_lua.OpenLibs();
		}

		public void SetRegister(LuaNativeFunctionEntry[] entries)
		{
			foreach (LuaNativeFunctionEntry entry in entries)
			{
				LuaNativeFunction function = entry.function;
				LuaFunction native = state => function(LuaState.FromIntPtr(state));
				_functions.Add(native);
				_lua.Register(entry.name, native);
			}
		}

		public void ExecuteString(string code)
		{
			Lua thread = _lua.NewThread();
			Check(thread, thread.LoadString(code));
			Run(thread, 0);
		}

		/// <summary>Runs a script loaded as a text asset.</summary>
		public void ExecuteString(UnityEngine.Object asset)
		{
			Lua thread = _lua.NewThread();
			Check(thread, thread.LoadBuffer(((TextAsset)asset).bytes));
			Run(thread, 0);
		}

		/// <summary>
		/// Calls the global function with the arguments; a script that does not define it is left
		/// alone.
		/// </summary>
		public void ExecuteGlobalFunction(string name, params object[] args)
		{
			Lua thread = _lua.NewThread();
			if (thread.GetGlobal(name) != LuaType.Function)
			{
				_lua.Pop(1);
				return;
			}
			foreach (object arg in args)
			{
				if (arg == null) thread.PushNil();
				else if (arg is bool) thread.PushBoolean((bool)arg);
				else if (arg is int) thread.PushInteger((int)arg);
				else if (arg is string) thread.PushString((string)arg);
				else thread.PushNumber(Convert.ToDouble(arg));
			}
			Run(thread, args.Length);
		}

		public bool IsWait()
		{
			return _waitThread != null;
		}

		// Continues the suspended run; the values it yielded are dropped.
		public void Resume()
		{
			Lua thread = _waitThread;
			_waitThread = null;
			_lua.RawGetInteger(LuaRegistry.Index, _waitRef);
			_lua.Unref(LuaRegistry.Index, _waitRef);
			Run(thread, 0);
		}

		public void Destroy()
		{
			_waitThread = null;
			_lua.Close();
			_lua = null;
			_functions.Clear();
		}

		private void Run(Lua thread, int argCount)
		{
			int results;
			LuaStatus status = thread.Resume(null, argCount, out results);
			if (status == LuaStatus.Yield)
			{
				thread.Pop(results);
				_waitThread = thread;
				_waitRef = _lua.Ref(LuaRegistry.Index);
				return;
			}
			Check(thread, status);
			// Dropping the coroutine from the main stack lets Lua collect it.
			_lua.Pop(1);
		}

		private void Check(Lua thread, LuaStatus status)
		{
			if (status != LuaStatus.OK)
			{
				string message = thread.ToString(-1);
				_lua.Pop(1);
				throw new InvalidOperationException("Lua: " + message);
			}
		}
	}
}
