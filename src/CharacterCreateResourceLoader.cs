/*
 * Starts loads through ResourceManager, keeps every returned handle in request order, and counts
 * loads whose completion callback has not yet fired, so callers can poll IsEmpty and later release
 * everything with UnloadAll.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	public class CharacterCreateResourceLoader
	{
		public delegate void SingleCompleteCallback(UnityEngine.Object res, Result result);

		List<IResource> _cache = null;
		int _requestCount = 0;
		public CharacterCreateResourceLoader()
		{
			this._cache = new List<IResource>();
		}

		public void Request(string filename)
		{
			IResource _resource = null;
			// Handles from Request and LoadSound share one list, so GetResource indexes follow
			// call order across both methods.
			_resource = ResourceManager.Load(filename, delegate(object param, UnityEngine.Object res, Result result)
			{
				this._requestCount--;
			});

			this._cache.Add(_resource);
			this._requestCount++;
		}

		public void LoadSound(string filename)
		{
			IResource _resource = null;
			_resource = ResourceManager.LoadSound(filename, delegate(object param, UnityEngine.Object res, Result result)
			{
				this._requestCount--;
			});

			this._cache.Add(_resource);
			this._requestCount++;
		}

		public bool IsEmpty()
		{
			return (this._requestCount < 1);
		}

		public void UnloadAll()
		{
			// Unloads and forgets every handle but leaves _requestCount unchanged.
			for (int i = 0, count = this._cache.Count; i < count; i++)
			{
				var request = this._cache[i];
				ResourceManager.Unload(request);
			}

			this._cache.Clear();
		}

		public IResource GetResource(int index)
		{
			return this._cache[index];
		}
	}
}
