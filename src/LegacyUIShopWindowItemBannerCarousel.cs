/*
 * Shows banners in a horizontal strip 512 units apart and advances it by one banner every five
 * seconds with a 0.2 second eased slide, wrapping from the last banner to the first. Update drives
 * the timer, the slide and the banner textures. StartScroll chooses the start and target positions
 * and the loop flags, UpdateScroll interpolates between them, and SetScroll lays out the buttons
 * for the current position. The timer, index, position and loop flags are state shared by these
 * steps.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

namespace Briletro
{
	public class LegacyUIShopWindowItemBannerCarousel : LegacyUITableViewItemBase
	{
		private const int WIDTH = 504;

		private const int HEIGHT = 248;

		private const float AutoScrollDuration = 5f;

		private const float ScrollDuration = 0.2f;

		public ShopItemBannerButton[] ShopItemBannerButtons;

		/// <summary>
		/// This is the strip offset in units; banner i sits at i * 512 minus this value.
		/// </summary>
		private float nowScrollPos;

		private int nowScrollIndex;

		/// <summary>
		/// These flags are set while wrapping past the last banner (left) or before the first
		/// (right), and SetScroll then places banner 0 after the last one.
		/// </summary>
		private bool leftLoopFlag;

		private bool rightLoopFlag;

		/// <summary>
		/// Counts seconds since the last slide started or ended, and serves as both the idle timer
		/// and the slide timer.
		/// </summary>
		private float _updateTime;

		private float _startPos;

		private float _targetPos;

		private bool _autoScroll;

		public LegacyUIShopWindowItemBannerCarousel(RectTransform parent, List<UIBannerData> bannerDataList, LegacyUICreator uiCreator) : base(parent)
		{
			this.nowScrollIndex = 0;
			this.nowScrollPos = 0f;
			this._autoScroll = false;
			base.rectTransform.SetAnchor(RectTransformAnchor.Center);
			UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
			this.ShopItemBannerButtons = new ShopItemBannerButton[bannerDataList.Count];
			for (int i = 0; i < bannerDataList.Count; i++)
			{
				ShopItemBannerButton shopItemBannerButton = new ShopItemBannerButton(resource, bannerDataList[i], uiCreator);
				shopItemBannerButton.shopItemChildTransfrom.SetParent(base.rectTransform, false);
				shopItemBannerButton.shopItemChildTransfrom.anchoredPosition = new Vector2(i * 512 - this.nowScrollPos, 0f);
				this.ShopItemBannerButtons[i] = shopItemBannerButton;
			}
			this.SetSize(504f, 248f);
		}

		private void SetScroll(float pos)
		{
			if (this.ShopItemBannerButtons.Length == 0)
			{
				return;
			}
			// Both loop cases use the same layout: banner 0 goes to Length * 512 - pos, after the
			// last banner, and the rest keep i * 512 - pos.
			if (this.leftLoopFlag)
			{
				this.ShopItemBannerButtons[0].shopItemChildTransfrom.anchoredPosition = new Vector2(this.ShopItemBannerButtons.Length * 512 - pos, 0f);
				for (int i = 1; i < this.ShopItemBannerButtons.Length; i++)
				{
					this.ShopItemBannerButtons[i].shopItemChildTransfrom.anchoredPosition = new Vector2(i * 512 - pos, 0f);
				}
			}
			else
			{
				if (this.rightLoopFlag)
				{
					this.ShopItemBannerButtons[0].shopItemChildTransfrom.anchoredPosition = new Vector2(this.ShopItemBannerButtons.Length * 512 - pos, 0f);
					for (int j = 1; j < this.ShopItemBannerButtons.Length; j++)
					{
						this.ShopItemBannerButtons[j].shopItemChildTransfrom.anchoredPosition = new Vector2(j * 512 - pos, 0f);
					}
				}
				else
				{
					for (int k = 0; k < this.ShopItemBannerButtons.Length; k++)
					{
						this.ShopItemBannerButtons[k].shopItemChildTransfrom.anchoredPosition = new Vector2(k * 512 - pos, 0f);
					}
				}
			}
			return;
		}

		public void Update()
		{
			this.UpdateCarousel();
			for (int i = 0; i < this.ShopItemBannerButtons.Length; i++)
			{
				if (this.ShopItemBannerButtons[i] != null && this.ShopItemBannerButtons[i].LoadingItemResource != null && this.ShopItemBannerButtons[i].LoadingItemResource.IsReady())
				{
					this.ShopItemBannerButtons[i].bannerImage.SetImage(this.ShopItemBannerButtons[i].LoadingItemResource.GetResource());
					// Banner textures are applied with a 504 by 248 UV rect once loaded, and the
					// loader is then cleared.
					this.ShopItemBannerButtons[i].bannerImage.SetUVPixel(0, 0, 504, 248);
					this.ShopItemBannerButtons[i].LoadingItemResource = null;
				}
			}
			return;
		}

		private void UpdateCarousel()
		{
			this._updateTime += Time.deltaTime;
			if (!this._autoScroll)
			{
				// A single banner or an empty list never auto-scrolls.
				if (this.ShopItemBannerButtons.Length > 1)
				{
					if (this._updateTime > 5f)
					{
						this.StartScroll(1);
					}
				}
			}
			else
			{
				this.UpdateScroll();
				if (this._updateTime >= 0.2f)
				{
					this._autoScroll = false;
					this._updateTime = 0f;
					// After a wrap to index 0, the offset resets to 0. Banner 0 ended at
					// Length*512 - Length*512 = 0, which the normal layout also gives, so the next
					// slide starts from a matching layout.
					if (this.nowScrollIndex == 0)
					{
						this.nowScrollPos = 0f;
					}
				}
			}
			return;
		}

		private void StartScroll(int addIndex)
		{
			int num = this.nowScrollIndex + addIndex;
			// With three banners at index 2 (pos 1024), num becomes 3 and wraps to 0 with
			// leftLoopFlag. The slide runs from 1024 to 1536, moving banner 0 from 512 to 0 while
			// banner 2 leaves from 0 to -512.
			if (num == this.ShopItemBannerButtons.Length)
			{
				num = 0;
				this.leftLoopFlag = true;
				this.rightLoopFlag = false;
			}
			else
			{
				// Stepping back from index 0 wraps to the last banner with rightLoopFlag. With
				// three banners the slide runs from 1536 to 1024, moving banner 0 from 0 to 512
				// and banner 2 from -512 to 0.
				if (num == -1)
				{
					num = this.ShopItemBannerButtons.Length - 1;
					this.leftLoopFlag = false;
					this.rightLoopFlag = true;
				}
				else
				{
					this.leftLoopFlag = false;
					this.rightLoopFlag = false;
				}
			}
			this.nowScrollIndex = num;
			if (this.rightLoopFlag)
			{
				this._startPos = this.CalcTargetPosition(num + 1);
				this._targetPos = this.CalcTargetPosition(num);
				this.nowScrollPos = this._startPos;
			}
			else
			{
				if (this.leftLoopFlag)
				{
					this._startPos = this.nowScrollPos;
					this._targetPos = this.CalcTargetPosition(this.ShopItemBannerButtons.Length);
				}
				else
				{
					this._startPos = this.nowScrollPos;
					this._targetPos = this.CalcTargetPosition(num);
				}
			}
			// Resetting the timer starts the 0.2 second slide that UpdateCarousel runs.
			this._autoScroll = true;
			this._updateTime = 0f;
			return;
		}

		private float CalcTargetPosition(int index)
		{
			return index * 512;
		}

		private void UpdateScroll()
		{
			// t runs from 0 to 1 over 0.2 seconds and is clamped, so the last frame lands exactly
			// on the target.
			float t = Mathf.Clamp(this._updateTime / 0.2f, 0f, 1f);
			this.nowScrollPos = Mathf.Lerp(this._startPos, this._targetPos, EaseHelper.QuadEaseInOut(t));
			this.SetScroll(this.nowScrollPos);
			return;
		}

		public UIBannerData GetPushedBannerData(PointerEventData e)
		{
			for (int i = 0; i < this.ShopItemBannerButtons.Length; i++)
			{
				// Returns the first banner whose image contains the pointer, or null if none does.
				if (this.ShopItemBannerButtons[i] != null && this.ShopItemBannerButtons[i].bannerImage.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera))
				{
					return this.ShopItemBannerButtons[i].BannerData;
				}
			}
			return null;
		}

		public void Release()
		{
			for (int i = 0; i < this.ShopItemBannerButtons.Length; i++)
			{
				if (this.ShopItemBannerButtons[i] != null)
				{
					this.ShopItemBannerButtons[i].Release();
				}
			}
			// With the array nulled, Update, the hit test and SetScroll must not run on this item
			// afterwards.
			this.ShopItemBannerButtons = null;
			return;
		}
	}
}
