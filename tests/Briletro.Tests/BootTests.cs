using System.IO;
using UnityEngine;
using Xunit;

namespace Briletro.Tests
{
	// Job 1: boot loads the save data and config from the player's data folder and applies them.
	public class BootTests
	{
		[Fact]
		public void BootLoadsSaveDataAndConfigFromDataFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "briletro-boot-" + System.Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Application.persistentDataPath = dir;

			// A previous run: config changed from its default, then saved on quit.
			GlobalData.saveData = new SaveData();
			GlobalData.gameConfigData = new GameConfigData();
			GlobalData.saveData.configData.SetDefault();
			bool duel = !GlobalData.saveData.configData.IsDuelEnable();
			GlobalData.saveData.configData.SetDuelEnable(duel);
			GlobalData.saveData.language = Language.English;
			GlobalData.Save();
			Assert.True(File.Exists(Path.Combine(dir, "config.dat")));

			// The next start: fresh data, then the boot scene runs until it finishes.
			GlobalData.saveData = new SaveData();
			var boot = new BootMain();
			boot.Start(new TrackingTool(), new PushTool(), GlobalData.saveData, GlobalData.gameConfigData);
			for (int i = 0; i < 10 && !boot.IsFinished(); i++) {
				boot.Update();
			}

			Assert.True(boot.IsFinished());
			Assert.Equal(duel, GlobalData.saveData.configData.IsDuelEnable());
			Assert.Equal(Language.English, GlobalData.saveData.language);
			Directory.Delete(dir, true);
		}
	}
}
