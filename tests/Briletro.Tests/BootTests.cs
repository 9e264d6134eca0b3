using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's data are static, as in the engine: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Briletro.Tests
{
	// Job 1: boot loads the save data and config from the player's data folder and applies them.
	[Collection("GameMain")]
	public class BootTests
	{
		class EntryPoint : MonoBehaviour { }

		[Fact]
		public void BootLoadsSaveDataAndConfigFromDataFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "briletro-boot-" + System.Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Application.persistentDataPath = dir;

			// As GameMain's Awake: the device layer (sound buses included) first, with GameMain as its entry point.
			Hardware.Initialize(new HardwareInitParam { entryPoint = new GameObject("GameMain").AddComponent<EntryPoint>() });
			// A previous run: GameMain's start made the game data, the config was changed from its default and saved on quit.
			GlobalData.Initialize(new LegacyUICreatorResources());
			GlobalData.saveData.configData.SetDefault();
			bool duel = !GlobalData.saveData.configData.IsDuelEnable();
			GlobalData.saveData.configData.SetDuelEnable(duel);
			GlobalData.Save();
			Assert.True(File.Exists(Path.Combine(dir, "config.dat")));

			// The next start: fresh game data, then the boot scene GameMain starts runs until it finishes.
			GlobalData.Terminate();
			GlobalData.Initialize(new LegacyUICreatorResources());
			Assert.NotEqual(duel, GlobalData.saveData.configData.IsDuelEnable());
			var boot = new BootMain();
			boot.Start(new TrackingTool(), new PushTool(), GlobalData.saveData, GlobalData.gameConfigData);
			for (int i = 0; i < 10 && !boot.IsFinished(); i++) {
				boot.Update();
			}

			Assert.True(boot.IsFinished());
			Assert.Equal(duel, GlobalData.saveData.configData.IsDuelEnable());
			// Applied: the frame rate of the config's default (Middle).
			Assert.Equal(30, Application.targetFrameRate);
			// The game runs in Simplified Chinese whatever was saved.
			Assert.Equal(Language.ChineseSimplified, GlobalData.saveData.language);
			Directory.Delete(dir, true);
		}
	}
}
