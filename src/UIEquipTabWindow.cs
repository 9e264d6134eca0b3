using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Frame of the equip item list. The list parents its parts to this window's transform, and
	/// the window opens and closes them together. No caller adds tabs, so the strip stays empty:
	/// no tab is visible and none is ever pushed.
	/// </summary>
	public class UIEquipTabWindow : IUIAnimationLoop
	{
		private LegacyUIAnimationObjectNew _animObject;
		private LegacyUIRawImage _baseImage;

		public UIEquipTabWindow(RectTransform parent, LegacyUICreator uiCreator)
		{
			_animObject = new LegacyUIAnimationObjectNew(parent, "EquipTabWindow");
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromRight);
			_animObject.SetAnchor(RectTransformAnchor.Right);
			_animObject.SetActive(false);
			_animObject.SetLoopObject(this);

			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_baseImage.SetParent(_animObject.GetTransform());
			_baseImage.SetImage(UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA));
			_baseImage.SetUVPixel(426, 284, 16, 16);
			_baseImage.SetNinePatchBorder(8f, 8f, 8f, 8f);
			_baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
			_baseImage.SetAlphaColor(0.75f);
		}

		public void Destroy()
		{
			if (_animObject != null)
			{
				_animObject.Destroy();
				_animObject = null;
			}
		}

		public RectTransform GetRectTransform()
		{
			return _animObject.GetTransform();
		}

		public bool IsActive()
		{
			return _animObject.IsActive();
		}

		public void SetActive(bool b)
		{
			_animObject.SetActive(b);
		}

		public void SetSize(float width, float height)
		{
			_animObject.SetSize(width, height);
			_baseImage.SetSize(width, height);
		}

		public void SetPosition(float x, float y)
		{
			_animObject.SetPosition(x, y);
		}

		public int GetVisibleTabNum()
		{
			return 0;
		}

		public int GetPushedTag()
		{
			return -1;
		}

		public void SelectTabByTag(int tag)
		{
		}

		public void TotalizedEnableStatedChanged(bool enable)
		{
		}

		public void SetEnableControl(bool b)
		{
		}

		public void StartOpenAnimation()
		{
			_animObject.StartOpenAnimation();
		}

		public void StartCloseAnimation()
		{
			_animObject.StartCloseAnimation();
		}

		public void UpdateLoopAnimation(float t)
		{
		}
	}
}
