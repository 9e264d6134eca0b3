using UnityEngine;
using Xunit;

namespace Briletro.Tests
{
	// Issue 6 / job 51: a camera script runs in Lua (KeraLua) with the camera commands registered, as CutscenePlayer runs it.
	public class LuaTests
	{
		[Fact]
		public void CameraScriptCommandMovesScriptCameraByWhatItWasGiven()
		{
			CameraManager.Initialize(new GameObject("main").AddComponent<Camera>(), new GameObject("sub").AddComponent<Camera>(), new GameObject("stereo").AddComponent<Camera>());
			CameraManager.SetScriptCamera(false);
			CameraManager.active = true;
			var script = new LuaScript();
			script.Create();
			script.SetRegister(CameraScriptCommands.Commands);
			script.ExecuteString("function Start() CameraSetPosition(1000, 1, 2, 3) CameraMoveBy(0.5, 1000, 4, 0, -2) end");
			script.ExecuteGlobalFunction("Start");

			Assert.True(CameraManager.IsScriptCameraProcess());
			for (int i = 0; i < 20; i++) {
				EngineLoop.Step(0.05f);
				CameraManager.Update();
			}
			script.Destroy();

			Assert.False(CameraManager.IsScriptCameraProcess());
			Assert.Equal(new Vector3(5f, 2f, 1f), CameraManager.CameraPos);
		}
	}
}
