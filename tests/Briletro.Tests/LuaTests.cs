using UnityEngine;
using Xunit;

namespace Briletro.Tests
{
	// Job 51: a camera script runs in Lua (KeraLua) with the camera commands registered, as CutscenePlayer runs it.
	public class LuaTests
	{
		private static void InitCamera()
		{
			CameraManager.Initialize(new GameObject("main").AddComponent<Camera>(), new GameObject("sub").AddComponent<Camera>(), new GameObject("stereo").AddComponent<Camera>());
			CameraManager.active = true;
		}

		[Fact]
		public void CameraScriptCommandMovesScriptCameraByWhatItWasGiven()
		{
			InitCamera();
			CameraManager.SetScriptCamera(false);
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

		// The shipped cutscene waits (CameraWait) after its first move; the player resumes it when the move ends, as FieldMain's cutscene state runs it.
		[Fact]
		public void CutsceneThatWaitsIsResumedAndRunsToItsEnd()
		{
			InitCamera();
			var player = new CutscenePlayer(new CutsceneData());
			player.LoadCutsceneScript("camera_wait", "CutsceneOnStart", CutsceneFlag.None);
			player.Start();
			int frames = 0;
			for (; player.IsRun() && frames < 100; frames++) {
				EngineLoop.Step(1f / 30f);
				ResourceManager.Update();
				player.Update();
				CameraManager.Update();
			}
			player.Destroy();

			Assert.InRange(frames, 30, 40);
			Assert.Equal(new Vector3(2f, 2f, -3f), CameraManager.CameraPos);
		}

		// A script error after a wait is not swallowed: the resume reports it as every run does ("Lua: ..."), and the script is no longer waiting.
		[Fact]
		public void ScriptErrorAfterWaitIsReportedOnResume()
		{
			var script = new LuaScript();
			script.Create();
			script.SetRegister(CameraScriptCommands.Commands);
			script.ExecuteString("function Start() CameraWait() Missing() end");
			script.ExecuteGlobalFunction("Start");
			Assert.True(script.IsWait());

			var error = Assert.Throws<System.InvalidOperationException>(() => script.Resume());
			Assert.StartsWith("Lua: ", error.Message);
			Assert.Contains("Missing", error.Message);
			Assert.False(script.IsWait());
			script.Destroy();
		}
	}
}
