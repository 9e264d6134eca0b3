/*
 * Each resource passed to Add is unloaded once: a duplicate path is unloaded immediately, and a
 * stored one is unloaded by UnloadAll. Clearing the map afterwards lets the cache be filled again.
 */
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// 読み込み済みリソースを預かっておき、UnloadAll でまとめて解放する。
	/// 同じパスのものが既にあれば、預かる必要のない新しい方をその場で解放する
	/// </summary>
	public class ResourceCache
	{
		private Dictionary<string, IResource> _resources = new Dictionary<string, IResource>();

		public void Add(string path, IResource resource)
		{
			if (_resources.ContainsKey(path)) {
				ResourceManager.Unload(resource);
				return;
			}
			_resources.Add(path, resource);
		}

		public void UnloadAll()
		{
			foreach (var resource in _resources.Values) {
				ResourceManager.Unload(resource);
			}
			_resources.Clear();
		}
	}
}
