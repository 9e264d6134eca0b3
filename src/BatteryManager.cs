/*
 * Reports battery status and charge by reading the status and capacity text files of the first
 * battery under the Linux power-supply directory.
 */
using System.IO;

namespace Briletro
{
	/// <summary>
	/// 端末のバッテリー状態。このマシンの電源情報 (/sys/class/power_supply/BAT0) を読み、
	/// バッテリーが無ければ状態は不明・残量は100%。
	/// </summary>
	public static class BatteryManager
	{
		private const string BatteryPath = "/sys/class/power_supply/BAT0";

		public static BatteryStatus GetStatus()
		{
			// A missing file gives null, which matches no case and yields Unknown.
			switch (Read("status")) {
				case "Charging": return BatteryStatus.Charging;
				case "Discharging": return BatteryStatus.DisCharging;
				case "Full": return BatteryStatus.Full;
				case "Not charging": return BatteryStatus.NotCharging;
				default: return BatteryStatus.Unknown;
			}
		}

		// 残量(0～100)
		public static int GetLevel()
		{
			int level;
			// A missing or unparsable capacity falls back to 100, while a file holding 57 gives
			// 57.
			return int.TryParse(Read("capacity"), out level) ? level : 100;
		}

		private static string Read(string name)
		{
			string path = Path.Combine(BatteryPath, name);
			return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
		}
	}
}
