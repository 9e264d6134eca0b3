/*
 * Builds one shop tile for a WebShopProductData entry under a new "shopItemChild" GameObject: an
 * icon, a frame and a caption plate with the price, its cost icon and the product name. The frame,
 * caption and cost icon are cut from the shared imageResources atlas, while the icon is loaded by
 * name through ResourceManager and must be freed with Release. CheckNeedsSuspend can run later to
 * re-evaluate the product against user and config data. When the product ends up suspended, it
 * replaces the price text and hides the cost icon.
 */
namespace Briletro
{
using UnityEngine;
using UnityEngine.UI;

public class ShopItemButton
{
    /// <summary>
    /// Shared with callers by reference; CheckNeedsSuspend writes NeedsSuspend back into this
    /// object.
    /// </summary>
    public WebShopProductData   GoodsData;

    public RectTransform         shopItemChildTransfrom;
    public LegacyUIRawImage      ItemIconImage;
    public LegacyUIRawImage      ItemFrameImage;

    private LegacyUIRawImage      itemCaptionImage;
    private LegacyUIRawImage      itemCostIconImage;
    private CustomText           itemCostText;
	private CustomText           itemNameText;

    private Message shopMessage;

    // 商品アイコンのリソース
    public IResource LoadingItemResource;
    /// <summary>
    /// Private copy of the loaded handle, so Release unloads what the constructor loaded even if
    /// LoadingItemResource is reassigned from outside.
    /// </summary>
    private IResource LoadingItemResourceCache;

    public ShopItemButton(Object imageResources, WebShopProductData goodsData, Message shopMessage, SaveData saveData, LegacyUICreator uiCreator)
    {
        this.shopMessage = shopMessage;

        GameObject itemGameObject = new GameObject("shopItemChild");

        shopItemChildTransfrom = itemGameObject.AddComponent<RectTransform>();

        GoodsData = goodsData;

        ItemIconImage = new LegacyUIRawImage(
                (LegacyUIRawImage.ImageType.ClipRect), uiCreator);
        ItemIconImage.SetParent(shopItemChildTransfrom);
        ItemIconImage.SetAnchor(RectTransformAnchor.Center);
        ItemIconImage.GetRectTransform().anchoredPosition = new Vector2(0, 20);
        // Sale items use saleIconId instead of iconId; for example, iconId 12 yields the name
        // "009_itemicon_12", which GetLanguagePath resolves under "ui/".
        if (!goodsData.saleFlag)
        {
            LoadingItemResourceCache = ResourceManager.Load(saveData.GetLanguagePath("ui/", string.Format("009_itemicon_{0}", goodsData.iconId)));
        }
        else
        {
            LoadingItemResourceCache = ResourceManager.Load(saveData.GetLanguagePath("ui/", string.Format("009_itemicon_{0}", goodsData.saleIconId)));
        }
        LoadingItemResource = LoadingItemResourceCache;
        ItemIconImage.SetSize(144, 144);

        ItemFrameImage = new LegacyUIRawImage(
                (LegacyUIRawImage.ImageType.ClipRect), uiCreator);
        ItemFrameImage.SetParent(shopItemChildTransfrom);
        ItemFrameImage.SetAnchor(RectTransformAnchor.Center);
        ItemFrameImage.SetImage(imageResources);
        // The source region is 160x240, the same as the drawn size, so the frame is drawn at 1:1
        // scale.
        ItemFrameImage.SetUVPixel(0, 744, 160, 240);
        ItemFrameImage.SetSize(160, 240);

        itemCaptionImage = new LegacyUIRawImage(
                (LegacyUIRawImage.ImageType.NinePatchClipRect), uiCreator);
        itemCaptionImage.SetParent(shopItemChildTransfrom);
        itemCaptionImage.SetAnchor(RectTransformAnchor.Center);
        itemCaptionImage.SetImage(imageResources);
        itemCaptionImage.SetUVPixel(0 + 512, 88, 56, 56);
        // The 24-pixel borders keep the corners of the 56x56 source intact while it stretches to
        // 144x48.
        itemCaptionImage.SetNinePatchBorder(24, 24, 24, 24);
        itemCaptionImage.SetSize(144, 48);
        itemCaptionImage.GetRectTransform().anchoredPosition = new Vector2( 0, -72);

        itemCostIconImage = new LegacyUIRawImage((LegacyUIRawImage.ImageType.ClipRect), uiCreator);
        // The cost icon and cost text are children of the caption plate, so their positions are
        // relative to it; the icon sits 40 units left of its centre.
        itemCostIconImage.SetParent(itemCaptionImage.GetRectTransform());
        itemCostIconImage.SetAnchor(RectTransformAnchor.Center);
        itemCostIconImage.SetImage(imageResources);
        itemCostIconImage.SetSize(32, 32);
        itemCostIconImage.GetRectTransform().anchoredPosition = new Vector2(-40, 0);

        itemCostText = uiCreator.CreateClipRectText();
        itemCostText.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
        itemCostText.SetFontSize(22);
        itemCostText.alignment = TextAnchor.MiddleCenter;
        itemCostText.rectTransform.SetParent(itemCaptionImage.GetRectTransform(),false);
        itemCostText.text = goodsData.costButtonText;
        itemCostText.rectTransform.sizeDelta = new Vector2(0, 22);
        itemNameText = uiCreator.CreateClipRectText();
        itemNameText.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
        itemNameText.SetFontSize(22);
        itemNameText.alignment = TextAnchor.MiddleCenter;
        itemNameText.rectTransform.SetParent(shopItemChildTransfrom,false);
        itemNameText.rectTransform.anchoredPosition = new Vector2(0, 93);
        itemNameText.text = goodsData.name;
        itemNameText.rectTransform.sizeDelta = new Vector2(0, 22);
        // The later assignments override the earlier ones: "sold out" by default, "subscribed"
        // when courseId is non-empty, and "unknown item" when that course product also has
        // NoTopic.
        if (goodsData.NeedsSuspend)
        {
            itemCostText.text = this.shopMessage.GetMessage(ShopMsgNo.SHOP_DISABLE_SOLDOUT);
            itemCostIconImage.SetActive(false);
            if (!string.IsNullOrEmpty(goodsData.courseId))
            {
                itemCostText.text = shopMessage.GetMessage(ShopMsgNo.SHOP_SUBSCRIBED);
                if (goodsData.NoTopic)
                {
                    itemCostText.text = shopMessage.GetMessage(ShopMsgNo.SHOP_DISABLE_UNKNOWN_ITEM);
                }
            }
        }
        // Picks the cost icon's atlas region by type, and None hides the icon. No case re-shows
        // the icon, so a suspended product keeps it hidden.
        switch (goodsData.costIcon)
        {
            case CostIconType.None:
                itemCostIconImage.SetActive(false);
                break;
            case CostIconType.Gem:
                itemCostIconImage.SetUVPixel(928, 472, 32, 32);
                break;
            case CostIconType.Money:
                itemCostIconImage.SetUVPixel(896, 472, 32, 32);
                break;
            case CostIconType.GachaTicket:
                itemCostIconImage.SetUVPixel(992, 472, 32, 32);
                break;
            case CostIconType.AlchemyStone:
                itemCostIconImage.SetUVPixel(960, 472, 32, 32);
                break;
            case CostIconType.Like:
                itemCostIconImage.SetUVPixel(960, 504, 32, 32);
                break;
        }
    }

    /// <summary>
    /// Unloads the icon resource loaded by the constructor and drops the private handle.
    /// </summary>
    public void Release()
    {
		ResourceManager.Unload(LoadingItemResourceCache);
		LoadingItemResourceCache = null;
    }
    
    // コストテキスト文字を設定
    public void SetItemCostText(string text)
    {
        itemCostText.text = text;
    }

    /// <summary>
    /// This only ever sets NeedsSuspend to true and never clears it, so a suspended product stays
    /// suspended across calls.
    /// </summary>
    public void CheckNeedsSuspend(UserData userData, GameConfigData gameConfigData)
    {
        //追加課金アイテムチェック
        if (GoodsData.purchase_limit <= GoodsData.purchase_number)
        {
            GoodsData.NeedsSuspend = true;
        }

        //倉庫拡張枠チェック
        switch(GoodsData.subCategory)
        {
            case WebShopSubCategoryInfo.WarehouseExtend:
                int curPaid;
                int paidMax;
                // When IsNetworkVersionLater(23) holds, the paid capacity and its limit come from
                // the warehouse. Otherwise, the total capacity is compared against a fixed 300.
                if (gameConfigData.IsNetworkVersionLater(23))
                {
                    curPaid = userData.warehouse.GetPaidCapacity();
                    paidMax = userData.warehouse.GetPaidCapacityLimit();
                }
                else
                {
                    curPaid = userData.warehouse.GetCapacity();
                    paidMax = 300;
                }
                // Suspends when this 5-slot extension would exceed the maximum; for example, 296 +
                // 5 = 301 > 300.
                if (curPaid + 5 > paidMax)
                {
                    GoodsData.NeedsSuspend = true;
                }
                break;
            case WebShopSubCategoryInfo.WarehouseExtend2:
                int curPaid2;
                int paidMax2;
                if (gameConfigData.IsNetworkVersionLater(23))
                {
                    curPaid2 = userData.warehouse.GetPaidCapacity();
                    paidMax2 = userData.warehouse.GetPaidCapacityLimit();
                }
                else
                {
                    curPaid2 = userData.warehouse.GetCapacity();
                    paidMax2 = 300;
                }
                // Same check for the 50-slot extension; for example, 260 + 50 = 310 > 300
                // suspends.
                if (curPaid2 + 50 > paidMax2)
                {
                    GoodsData.NeedsSuspend = true;
                }
            break;
        }

        if (GoodsData.NeedsSuspend)
        {
            // Always shows "sold out" here, without the subscribed or unknown-item wording that
            // the constructor chooses.
            itemCostText.text = shopMessage.GetMessage(ShopMsgNo.SHOP_DISABLE_SOLDOUT);
            itemCostIconImage.SetActive(false);
        }
    }
}
}
