namespace Briletro
{
using UnityEngine;

/// <summary>
/// One banner of the shop's carousel: its image under shopItemChildTransfrom, which the carousel
/// places; the banner image is loaded here and held until Release.
/// </summary>
public class ShopItemBannerButton
{
    public UIBannerData BannerData;

    public RectTransform shopItemChildTransfrom;
    public LegacyUIRawImage bannerImage;

    public IResource LoadingItemResource;
    private IResource LoadingItemResourceCache;

    public ShopItemBannerButton(Object imageResources, UIBannerData bannerData, LegacyUICreator uiCreator)
    {
        BannerData = bannerData;

        GameObject itemGameObject = new GameObject("shopItemBannerChild");
        shopItemChildTransfrom = itemGameObject.AddComponent<RectTransform>();

        LoadingItemResourceCache = ResourceManager.Load(GlobalData.saveData.GetLanguagePath("ui/", bannerData.bannerFileName));
        LoadingItemResource = LoadingItemResourceCache;

        bannerImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
        bannerImage.SetParent(shopItemChildTransfrom);
        bannerImage.SetAnchor(RectTransformAnchor.Center);
        bannerImage.SetImage(imageResources);
        bannerImage.SetSize(504, 248);
    }

    public void Release()
    {
        ResourceManager.Unload(LoadingItemResourceCache);
        LoadingItemResourceCache = null;
    }
}
}
