// Stands in for the missing battle effect controller (BattleMain.effectController): loads battle effects once by name and destroys
// the effects handed to it once they have finished playing.
using System.Collections.Generic;

namespace Briletro
{
	public class BattleEffectController
	{
		private Dictionary<string, IResource> _resources = new Dictionary<string, IResource>();
		private List<IEffect> _autoDestroyEffects = new List<IEffect>();

		public IResource LoadEffect(string filename)
		{
			IResource resource;
			if (!_resources.TryGetValue(filename, out resource))
			{
				resource = ResourceManager.Load("effects/" + filename);
				_resources.Add(filename, resource);
			}
			return resource;
		}

		public void AddAutoDestroyEffect(IEffect effect)
		{
			_autoDestroyEffects.Add(effect);
		}

		public void Update()
		{
			for (int i = _autoDestroyEffects.Count - 1; i >= 0; i--)
			{
				if (_autoDestroyEffects[i].IsFinished())
				{
					EffectManager.DestroyEffect(_autoDestroyEffects[i]);
					_autoDestroyEffects.RemoveAt(i);
				}
			}
		}

		public void Destroy()
		{
			for (int i = 0; i < _autoDestroyEffects.Count; i++)
			{
				EffectManager.DestroyEffect(_autoDestroyEffects[i]);
			}
			_autoDestroyEffects.Clear();
			foreach (IResource resource in _resources.Values)
			{
				ResourceManager.UnloadImmidiate(resource);
			}
			_resources.Clear();
		}
	}
}
