// Stands in for the missing UIRideMaterialList: the item a locked mount needs to be opened (needed against held) and the button that opens it
namespace Briletro
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class UIRideMaterialList : LegacyUITableViewListener
    {
        private const int ScrollAreaWidth = 432;
        private const int ScrollAreaHeight = 150;

        private LegacyUIListBase<UIRideMaterialData, UIRideMaterialItem> scrollArea;
        private UIRideMaterialItem uiMaterial;
        private LegacyUIRawImageButton confirmButton;
        private RideMenuContext context;
        private bool enough;

        public UIRideMaterialList(RectTransform rectTransform, RideMenuContext inContext, LegacyUICreator uiCreator)
        {
            context = inContext;
            scrollArea = new LegacyUIListBase<UIRideMaterialData, UIRideMaterialItem>(rectTransform, string.Empty);
            scrollArea.CreateScrollAreaObject(ScrollAreaWidth, UIRideMaterialItem.Height, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
            scrollArea.SetReuse(true);

            uiMaterial = new UIRideMaterialItem(scrollArea.GetContentRectTransform());
            uiMaterial.CreateObjects(uiCreator);

            // 解放ボタン (確認ポップアップと同じ見出し)
            confirmButton = new LegacyUIRawImageButton(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            confirmButton.SetParent(scrollArea.GetContentRectTransform());
            confirmButton.baseImage.SetImage(UIResource.getResource(UIPreset.GetCommonTexture()) as Texture);
            confirmButton.baseImage.SetUVPixel(512, 88, 56, 56);
            confirmButton.baseImage.SetNinePatchBorder(24.0f, 0.0f, 24.0f, 0.0f);
            confirmButton.SetText(context.messageResource.rideMessage.GetMessage(501));
            confirmButton.SetSize(160.0f, 56.0f);
            confirmButton.SetColliderSize(160.0f, 56.0f);
            confirmButton.SetPosition(0.0f, UIRideMaterialItem.Height + 40.0f);
        }

        // 騎獣を開けるのに要るアイテムと、その所持数。足りなければボタンは押せない
        public void InitList(RideCharacterData rideCharaData)
        {
            UIRideMaterialData data = new UIRideMaterialData();
            data.itemData = context.masterDatas.masterItemData.GetById(rideCharaData.itemId);
            data.needNum = rideCharaData.itemCount;
            data.haveNum = context.userData.inventory.bag.CheckExistCountByMstId(rideCharaData.itemId);
            uiMaterial.SetPosition(0, UIRideMaterialItem.Height / 2);
            uiMaterial.SetData(data, context.messageResource);
            enough = data.haveNum >= data.needNum;
            confirmButton.SetEnableControlAndColor(enough);
            scrollArea.SetContentSize(ScrollAreaWidth, ScrollAreaHeight);
            scrollArea.InitListSpecify();
        }

        public void Destroy()
        {
            if (scrollArea != null) { scrollArea.Destroy(); scrollArea = null; }
        }

        public bool GetPushedFlagConfirmButton()
        {
            return confirmButton.GetPushedFlag();
        }

        public void Update()
        {
            scrollArea.Update();
        }

        public void SetAnchor(RectTransformAnchor anchor)
        {
            scrollArea.SetAnchor(anchor);
        }

        public void SetPosition(float x, float y)
        {
            scrollArea.SetPosition(x, y);
        }

        public void SetActive(bool b)
        {
            scrollArea.SetActive(b);
        }

        public bool IsActive()
        {
            return scrollArea.IsActive();
        }

        public void TotalizedEnableStatedChanged(bool b)
        {
            scrollArea.SetEnableControl(b);
            confirmButton.SetEnableControl(b && enough);
        }

        public void UpdateLoopAnimation(float t)
        {
            scrollArea.UpdateLoopAnimation(t);
        }

        // 行は固定の 1 つなので、リストの呼び出しにすることはない
        public void UpdateItem(int itemIndex, int dataIndex)
        {
        }

        public void OnPointerDown(PointerEventData e, int viewIndex)
        {
        }

        public void OnPointerUp(PointerEventData e, int viewIndex)
        {
        }
    }
}
