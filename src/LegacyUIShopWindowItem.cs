/*
 * Builds one table row of up to three product buttons placed at x -172, 0 and 172, and handles the
 * per-row work the shop window delegates: icon loading, hit testing, release and purchase
 * counting. A slot with no product stays null, and every method here skips it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

namespace Briletro
{
	public class LegacyUIShopWindowItem : LegacyUITableViewItemBase
	{
		private const int WIDTH = 504;

		private const int HEIGHT = 248;

		/// <summary>
		/// There are always three slots, and a slot is null when its product data was null.
		/// </summary>
		public ShopItemButton[] ShopItemButton;

		public LegacyUIShopWindowItem(RectTransform parent, WebShopProductData[] goodsDatas, Message shopMessage, SaveData saveData, LegacyUICreator uiCreator) : base(parent)
		{
			base.rectTransform.SetAnchor(RectTransformAnchor.Center);
			UnityEngine.Object resource = UIResource.getResource(UIResource.NUM.LOGO_RES_START);
			this.ShopItemButton = new ShopItemButton[3];
			// goodsDatas may hold at most three entries, one per slot. Each button keeps its own
			// reference, so the caller can clear the array afterwards.
			for (int i = 0; i < goodsDatas.Length; i++)
			{
				if (goodsDatas[i] != null)
				{
					this.ShopItemButton[i] = new ShopItemButton(resource, goodsDatas[i], shopMessage, saveData, uiCreator);
					this.ShopItemButton[i].shopItemChildTransfrom.SetParent(base.rectTransform, false);
					switch (i)
					{
					case 0:
						this.ShopItemButton[i].shopItemChildTransfrom.anchoredPosition = new Vector2(-172f, 0f);
						break;
					case 1:
						this.ShopItemButton[i].shopItemChildTransfrom.anchoredPosition = new Vector2(0f, 0f);
						break;
					case 2:
						this.ShopItemButton[i].shopItemChildTransfrom.anchoredPosition = new Vector2(172f, 0f);
						break;
					}
				}
			}
			this.SetSize(504f, 248f);
		}

		public void Update()
		{
			for (int i = 0; i < this.ShopItemButton.Length; i++)
			{
				if (this.ShopItemButton[i] != null && this.ShopItemButton[i].LoadingItemResource != null)
				{
					// Once its load is ready, the icon is applied with a 256 by 256 UV rect and
					// the loader is cleared, so each icon is applied only once.
					if (this.ShopItemButton[i].LoadingItemResource.IsReady())
					{
						this.ShopItemButton[i].ItemIconImage.SetImage(this.ShopItemButton[i].LoadingItemResource.GetResource());
						this.ShopItemButton[i].ItemIconImage.SetUVPixel(0, 0, 256, 256);
						this.ShopItemButton[i].LoadingItemResource = null;
					}
				}
			}
			return;
		}

		public WebShopProductData GetPushedButtonFlag(PointerEventData e)
		{
			// Slots are tested left to right, and the first frame containing the pointer wins.
			// Null means no product was hit.
			if (this.ShopItemButton[0] != null && this.ShopItemButton[0].ItemFrameImage.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera))
			{
				return this.ShopItemButton[0].GoodsData;
			}
			if (this.ShopItemButton[1] != null && this.ShopItemButton[1].ItemFrameImage.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera))
			{
				return this.ShopItemButton[1].GoodsData;
			}
			if (this.ShopItemButton[2] != null && this.ShopItemButton[2].ItemFrameImage.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera))
			{
				return this.ShopItemButton[2].GoodsData;
			}
			return null;
		}

		public void Release()
		{
			for (int i = 0; i < this.ShopItemButton.Length; i++)
			{
				if (this.ShopItemButton[i] != null)
				{
					this.ShopItemButton[i].Release();
				}
			}
			return;
		}

		public void CountPurchaseNumber(int productId, UserData userData, GameConfigData gameConfigData)
		{
			for (int i = 0; i < this.ShopItemButton.Length; i++)
			{
				ShopItemButton shopItemButton = this.ShopItemButton[i];
				if (shopItemButton != null)
				{
					// Only the matching product's count grows, but every button re-checks
					// suspension against the current user and config data.
					if (shopItemButton.GoodsData.ProductIdNumber == productId)
					{
						shopItemButton.GoodsData.purchase_number++;
					}
					shopItemButton.CheckNeedsSuspend(userData, gameConfigData);
				}
			}
			return;
		}
	}
}
