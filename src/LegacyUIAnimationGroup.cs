/*
 * Runs a list of LegacyUIAnimationUpdater objects driven by Time.deltaTime. Each Play first stops
 * any animation with the same id, so at most one runs per id. Finished animations are removed and
 * get complete(true), while stopped ones get complete(false). The owner must call Update every
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	public class LegacyUIAnimationGroup
	{
		public void Update()
		{
			float deltaTime = Time.deltaTime;
			for (int i = 0; i < _updaters.Count; ++i)
			{
				LegacyUIAnimationUpdater updater = _updaters[i];
				// Removing the updater and then stepping i back keeps the loop from skipping the
				// next updater.
				if (updater.Update(deltaTime))
				{
					_updaters.RemoveAt(i);
					updater.complete(true);
					--i;
				}
			}
		}

		public void Play(float duration, float delay, int loopCount, int animationId, object param, LegacyUIAnimationUpdater.UpdateCallback update, LegacyUIAnimationUpdater.CompleteCallback complete)
		{
			Stop(animationId);
			_updaters.Add(new LegacyUIAnimationUpdater(duration, delay, loopCount, animationId, param, update, complete));
		}

		public void Play(float duration, float delay, int animationId, object param, LegacyUIAnimationUpdater.UpdateCallback update, LegacyUIAnimationUpdater.CompleteCallback complete)
		{
			Play(duration, delay, 1, animationId, param, update, complete);
		}

		public void Play(float duration, int animationId, object param, LegacyUIAnimationUpdater.UpdateCallback update, LegacyUIAnimationUpdater.CompleteCallback complete)
		{
			Play(duration, 0.0f, 1, animationId, param, update, complete);
		}

		/// <summary>
		/// A loop count of 0 repeats until the animation is stopped.
		/// </summary>
		public void PlayLoop(float duration, int animationId, object param, LegacyUIAnimationUpdater.UpdateCallback update, LegacyUIAnimationUpdater.CompleteCallback complete)
		{
			Play(duration, 0.0f, 0, animationId, param, update, complete);
		}

		/// <summary>
		/// Removes only the first updater with this id, then calls its complete(false).
		/// </summary>
		public void Stop(int animationId)
		{
			for (int i = 0, size = _updaters.Count; i < size; ++i)
			{
				LegacyUIAnimationUpdater updater = _updaters[i];
				if (updater.animationId == animationId)
				{
					_updaters.Remove(updater);
					updater.complete(false);
					break;
				}
			}
		}

		public void StopAll()
		{
			for (int i = 0, size = _updaters.Count; i < size; ++i)
			{
				LegacyUIAnimationUpdater updater = _updaters[i];
				updater.complete(false);
			}
			_updaters.Clear();
		}

		public bool IsPlay(int animationId)
		{
			for (int i = 0, size = _updaters.Count; i < size; ++i)
			{
				LegacyUIAnimationUpdater updater = _updaters[i];
				if (updater.animationId == animationId)
				{
					return true;
				}
			}
			return false;
		}

		public bool IsPlay()
		{
			return _updaters.Count > 0;
		}

		private List<LegacyUIAnimationUpdater> _updaters = new List<LegacyUIAnimationUpdater>();
	}
}
