using System.Reflection;
using UnityEngine;
using Xunit;

namespace Briletro.Tests
{
	// Job 2: after boot GameMain shows the logos; when the logo scene ends it goes to the title.
	[Collection("GameMain")]
	public class LogoTests
	{
		static object Field(GameMain main, string name)
		{
			return typeof(GameMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
		}

		[Fact]
		public void LogoSceneEndsAndGameMainGoesToTitle()
		{
			EngineLoop.DataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "briletro-logo-" + System.Guid.NewGuid().ToString("N"));
			var main = new GameObject("GameMain").AddComponent<GameMain>();
			bool logoShown = false;
			// Frames as the player steps them, until GameMain leaves the logo scene (or 20 s of game time).
			for (int i = 0; i < 600 && Field(main, "state").ToString() != "Title"; i++) {
				EngineLoop.Step(1f / 30f);
				logoShown |= Field(main, "state").ToString() == "Logo";
			}
			Object.DestroyImmediate(main.gameObject);

			Assert.True(logoShown);
			Assert.Equal("Title", Field(main, "state").ToString());
			Assert.Null(Field(main, "logo"));
		}
	}
}
