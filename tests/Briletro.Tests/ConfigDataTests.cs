/*
 * These tests check config save and load. One test writes a file that keeps only the changed
 * settings, then checks that the others come back as defaults after SetDefault and LoadBinary.
 * Another flips settings and checks that they survive SaveBinary and LoadBinary. A third corrupts
 * the version and expects loading to leave the defaults untouched.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Briletro.Tests
{
	// Config save and load: defaults hold where the file lacks a setting, and a saved setting comes back.
	public class ConfigDataTests
	{
		// A saved file that lists only the settings that differ from a fresh config's.
		private static byte[] SaveOnlyChanged(ConfigData config)
		{
			var all = new BinaryReader(new MemoryStream(config.SaveBinary()));
			var fresh = new BinaryReader(new MemoryStream(new ConfigData().SaveBinary()));
			// The layout read here is a version int, a count int, then one key and value int pair
			// per setting.
			int version = all.ReadInt32();
			int count = all.ReadInt32();
			// One Int64 skips the fresh file's version and count together, since they are two
			// Int32 values.
			fresh.ReadInt64();
			var pairs = new List<int[]>();
			// The loop assumes both files list the same keys in the same order, and it compares
			// only values; with only the chat type changed, the result is version, 1, then that
			// single pair.
			for (int i = 0; i < count; i++) {
				int[] pair = { all.ReadInt32(), all.ReadInt32() };
				int[] freshPair = { fresh.ReadInt32(), fresh.ReadInt32() };
				if (pair[1] != freshPair[1]) {
					pairs.Add(pair);
				}
			}
			var stream = new MemoryStream();
			using (var writer = new BinaryWriter(stream)) {
				writer.Write(version);
				writer.Write(pairs.Count);
				foreach (var pair in pairs) {
					writer.Write(pair[0]);
					writer.Write(pair[1]);
				}
			}
			return stream.ToArray();
		}

		[Fact]
		public void DefaultsHoldWhereSavedFileLacksSetting()
		{
			var saved = new ConfigData();
			saved.SetChatSpeakType(ChatType.Party);
			byte[] file = SaveOnlyChanged(saved);

			// Boot: config reset to its defaults (one default changed, as the title does for the
			// software keyboard), then the file read over it.
			var config = new ConfigData();
			// The asserts below expect SetDefault to undo the duel change but keep the keyboard
			// default that was set before it.
			config.SetDuelEnable(false);
			config.SetDefaultSoftwareKeyboardEnabled(true);
			config.SetDefault();
			config.LoadBinary(file);

			var defaults = new ConfigData();
			Assert.Equal(ChatType.Party, config.GetChatSpeakType());
			Assert.Equal(defaults.IsDuelEnable(), config.IsDuelEnable());
			Assert.True(config.IsSoftwareKeyboardEnabled());
			Assert.Equal(defaults.GetVolumeBGM(), config.GetVolumeBGM());
			Assert.Equal(defaults.GetShadowType(), config.GetShadowType());
			Assert.Equal(defaults.IsTouchEffectEnabled(), config.IsTouchEffectEnabled());
		}

		[Fact]
		public void SavedSettingRoundTrips()
		{
			var config = new ConfigData();
			// Each value is flipped from its default, so the round trip proves the save whatever
			// the defaults are.
			bool duel = !config.IsDuelEnable();
			bool startup = !config.IsChatLogWindowVisibleStartup();
			config.SetDuelEnable(duel);
			config.SetChatLogWindowVisibleStartup(startup);
			config.SetGroupBattleHelpConfirmed(true);
			config.SetFirstJobChangeConfirm(true);
			config.SetChatSpeakType(ChatType.Guild);

			var loaded = new ConfigData();
			loaded.SetDefault();
			loaded.LoadBinary(config.SaveBinary());

			Assert.Equal(duel, loaded.IsDuelEnable());
			Assert.Equal(startup, loaded.IsChatLogWindowVisibleStartup());
			Assert.True(loaded.IsGroupBattleHelpConfirmed());
			Assert.True(loaded.IsFirstJobChangeConfirm());
			Assert.Equal(ChatType.Guild, loaded.GetChatSpeakType());
		}

		[Fact]
		public void FileOfAnotherVersionLeavesDefaults()
		{
			var config = new ConfigData();
			config.SetDuelEnable(!config.IsDuelEnable());
			byte[] file = config.SaveBinary();
			// BinaryWriter writes little-endian, so this replaces the low byte of the version int.
			file[0] = 99;

			var loaded = new ConfigData();
			// Loading goes straight into a fresh config, with no SetDefault, so any value that
			// changes comes from the file.
			loaded.LoadBinary(file);
			Assert.Equal(new ConfigData().IsDuelEnable(), loaded.IsDuelEnable());
		}
	}
}
