/*
 * Displays one 512 by 224 banner whose texture loads asynchronously, built either from a shop
 * product or from banner data that carries a link and a title. The image stays hidden until Update
 * finds the load ready. The constructor's resource is kept separately so Release can unload it
 * even after loading has finished.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
	public class LegacyUIShopWindowItemBanner : LegacyUITableViewItemBase
	{
		private const int WIDTH = 512;

		private const int HEIGHT = 224;

		public WebShopProductData productData;

		private LegacyUIRawImage bannerImage;

		/// <summary>
		/// This is cleared once the texture is applied, while loadingBannerResourceCache keeps the
		/// same resource for Release.
		/// </summary>
		private IResource loadingBannerResource;

		private IResource loadingBannerResourceCache;

		private string url;

		public string title;

		public LegacyUIShopWindowItemBanner(RectTransform parent, WebShopProductData goodsData, LegacyUICreator uiCreator) : base(parent)
		{
			this.productData = goodsData;
			base.rectTransform.SetAnchor(RectTransformAnchor.Center);
			int num = this.productData.bannerId;
			// A bannerId of 0 falls back to banner 1.
			if (num == 0)
			{
				num = 1;
			}
			string assetName = "009_attentionbana_" + num;
			// The asset is resolved through the save data's language path under ui/.
			this.loadingBannerResourceCache = ResourceManager.Load(GlobalData.saveData.GetLanguagePath("ui/", assetName));
			this.loadingBannerResource = this.loadingBannerResourceCache;
			this.bannerImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			this.bannerImage.SetParent(base.rectTransform);
			this.bannerImage.SetPosition(-4f, 0f);
			this.bannerImage.SetSize(512f, 224f);
			this.bannerImage.SetScale(0.98f);
			this.bannerImage.SetActive(false);
			this.SetSize(512f, 224f);
			return;
		}

		public LegacyUIShopWindowItemBanner(RectTransform parent, UIBannerData bannerData, LegacyUICreator uiCreator) : base(parent)
		{
			string assetName = bannerData.bannerFileName;
			this.loadingBannerResourceCache = ResourceManager.Load(GlobalData.saveData.GetLanguagePath("ui/", assetName));
			this.loadingBannerResource = this.loadingBannerResourceCache;
			this.bannerImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
			this.bannerImage.SetParent(base.rectTransform);
			this.bannerImage.SetPosition(-256f, 472f);
			this.bannerImage.SetSize(512f, 224f);
			this.bannerImage.SetScale(0.98f);
			this.bannerImage.SetActive(false);
			// Only this constructor sets url and title, and it leaves productData null. The
			// product constructor leaves url and title null.
			this.url = bannerData.transitionPage;
			this.title = bannerData.title;
			this.SetSize(512f, 224f);
			return;
		}

		public void Update()
		{
			if (this.loadingBannerResource != null)
			{
				if (this.loadingBannerResource.IsReady())
				{
					this.bannerImage.SetImage(this.loadingBannerResource.GetResource());
					this.bannerImage.SetUVPixel(0, 0, 512, 224);
					// The image becomes visible only here, and clearing the loader makes this run
					// once.
					this.bannerImage.SetActive(true);
					this.loadingBannerResource = null;
				}
			}
			return;
		}

		public string GetPushedBannerUrl(PointerEventData e)
		{
			// Returns url when the pointer is inside the banner image, and null otherwise. For a
			// product banner, url is null either way.
			if (this.bannerImage != null && this.bannerImage.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera))
			{
				return this.url;
			}
			return null;
		}

		public WebShopProductData GetPushedButtonFlag(PointerEventData e)
		{
			// Returns the product when the banner is hit, and null otherwise or for a banner-data
			// item.
			if (this.bannerImage != null && this.bannerImage.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera))
			{
				return this.productData;
			}
			return null;
		}

		public void Release()
		{
			ResourceManager.Unload(this.loadingBannerResourceCache);
			this.loadingBannerResourceCache = null;
			return;
		}
	}
}
