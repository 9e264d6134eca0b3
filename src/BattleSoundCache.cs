// Stands in for the missing battle sound cache (BattleMain.soundCache): loads each SE cue's sound once, from the SE cue sheet.
using System.Collections.Generic;

namespace Briletro
{
	public class BattleSoundCache
	{
		private Dictionary<int, IResource> _resources = new Dictionary<int, IResource>();

		// キューシートにない SE は null
		public IResource LoadSE(int seId)
		{
			IResource resource;
			if (!_resources.TryGetValue(seId, out resource))
			{
				SoundCueInfo cueInfo = SoundManager.seCueSheet.GetCueInfo(seId);
				resource = cueInfo == null ? null : ResourceManager.LoadSound(SoundManager.seCueSheet.path + cueInfo.cueName);
				_resources.Add(seId, resource);
			}
			return resource;
		}

		public void Destroy()
		{
			foreach (IResource resource in _resources.Values)
			{
				if (resource != null)
				{
					ResourceManager.UnloadImmidiate(resource);
				}
			}
			_resources.Clear();
		}
	}
}
