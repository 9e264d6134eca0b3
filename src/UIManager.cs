using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// Holds every instantiated UI element and updates it once a frame. One controllable element
	/// at a time may take exclusive control, which locks every other controllable element outside
	/// its own children until it releases.
	/// </summary>
	public class UIManager
	{
		private List<UIBase> _uiList = new List<UIBase>();
		private List<UIControllable> _exclusiveOwners = new List<UIControllable>();

		public void instantiateAndAdd(UIBase ui)
		{
			_uiList.Add(ui);
			ui.Instantiate();
		}

		public void update()
		{
			// Elements added or deleted while updating are seen from the next frame.
			UIBase[] uiArray = _uiList.ToArray();
			for (int i = 0; i < uiArray.Length; i++)
			{
				uiArray[i].Update();
			}
		}

		public void delete(UIBase ui)
		{
			_uiList.Remove(ui);
		}

		/// <summary>
		/// Destroys every element at once, without close animations.
		/// </summary>
		public void absoluteDeleteAll()
		{
			UIBase[] uiArray = _uiList.ToArray();
			for (int i = 0; i < uiArray.Length; i++)
			{
				if (!uiArray[i].destroyedFlag)
				{
					uiArray[i].setDestroyImmediately();
				}
			}
			_uiList.Clear();
			_exclusiveOwners.Clear();
		}

		public void calledChangedScreenSize()
		{
			UIBase[] uiArray = _uiList.ToArray();
			for (int i = 0; i < uiArray.Length; i++)
			{
				uiArray[i].CalledChangedScreenSize();
			}
		}

		public void setExclusiveControl(UIControllable owner)
		{
			_exclusiveOwners.Remove(owner);
			_exclusiveOwners.Add(owner);
			applyExclusiveControl();
		}

		/// <summary>
		/// The previous owner, if any, takes control back.
		/// </summary>
		public void releaseExclusiveControl(UIControllable owner)
		{
			if (!_exclusiveOwners.Remove(owner))
			{
				return;
			}
			for (int i = 0; i < _uiList.Count; i++)
			{
				UIControllable controllable = _uiList[i] as UIControllable;
				if (controllable != null && !controllable.destroyedFlag && controllable.getLockFlagByExclusiveControl())
				{
					controllable.setLockByExclusiveControl(false);
				}
			}
			applyExclusiveControl();
		}

		private void applyExclusiveControl()
		{
			if (_exclusiveOwners.Count == 0)
			{
				return;
			}
			UIControllable owner = _exclusiveOwners[_exclusiveOwners.Count - 1];
			for (int i = 0; i < _uiList.Count; i++)
			{
				UIControllable controllable = _uiList[i] as UIControllable;
				if (controllable == null || controllable.destroyedFlag)
				{
					continue;
				}
				bool inOwner = isUnder(controllable, owner);
				if (controllable.getLockFlagByExclusiveControl() == inOwner)
				{
					controllable.setLockByExclusiveControl(!inOwner);
				}
			}
		}

		private static bool isUnder(UIBase ui, UIBase owner)
		{
			for (UIBase current = ui; current != null; current = current.parentUI)
			{
				if (current == owner) return true;
			}
			return false;
		}
	}
}
