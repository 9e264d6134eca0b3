/*
 * Base class for optional behaviours attached to a UIBase, with one hook for each frame and one
 * for instantiate or resume.
 */
using UnityEngine;

namespace Briletro
{
	public abstract class UIOptFuncBase
	{
		protected UIBase uiBase;

		private UIOptFuncBase()
		{
		}

        public UIOptFuncBase( UIBase _uiBase)
		{
			uiBase = _uiBase;
		}
		public abstract void calledFromUpdate();
		public abstract void calledFromInstantiateAndResume();
	}
}
