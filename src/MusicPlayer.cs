// Stands in for the missing music player front: the background music, played on SoundManager's BGM tracks
namespace Briletro
{
	public static class MusicPlayer
	{
		// 鳴っているBGMをフェードアウトして止める
		public static void Stop()
		{
			SoundManager.StopBGM(SoundManager.FadeDuration);
		}

		// フェードアウトが終わるまでは鳴っているとみなす
		public static bool IsPlay()
		{
			return SoundManager.IsActiveBGM();
		}
	}
}
