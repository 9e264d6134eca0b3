/*
 * Base for pose controllers: it stores the Skeleton that a subclass edits in SkeletalUpdate, plus
 * an enabled flag that this class only stores.
 */
using UnityEngine;

namespace Briletro
{
	public abstract class SkeletalController
	{
		protected Skeleton skeleton;
		private bool _enabled;

		public abstract void SkeletalUpdate();

		protected SkeletalController()
		{
		}

		public void SetSkeleton(Skeleton skeleton)
		{
			this.skeleton = skeleton;
		}

		public void SetEnabled(bool b)
		{
			_enabled = b;
		}

		public bool IsEnabled()
		{
			return _enabled;
		}
	}
}
