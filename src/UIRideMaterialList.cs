// Stands in for the missing UIRideMaterialList: what opening a mount, a look or a limit break costs (one row per item or money, needed against held) and the button that confirms it
namespace Briletro
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class UIRideMaterialList : LegacyUITableViewListener
    {
        /// <summary>
        /// Visible size of the list. Content taller than ScrollAreaHeight scrolls.
        /// </summary>
        private const int ScrollAreaWidth = 432;
        private const int ScrollAreaHeight = 150;

        private LegacyUIListBase<UIRideMaterialData, UIRideMaterialItem> scrollArea;
        /// <summary>
        /// Rows made so far. When a shorter list arrives, the extra rows are hidden rather than
        /// destroyed, so this list only ever grows.
        /// </summary>
        private List<UIRideMaterialItem> rows = new List<UIRideMaterialItem>();
        private LegacyUICreator uiCreator;
        private LegacyUIRawImageButton confirmButton;
        private RideMenuContext context;
        /// <summary>
        /// Result of the last SetList. TotalizedEnableStatedChanged combines it with the outer
        /// enable state, so re-enabling the screen never turns the button on while something is
        /// short.
        /// </summary>
        private bool enough;

        public UIRideMaterialList(RectTransform rectTransform, RideMenuContext inContext, LegacyUICreator uiCreator)
        {
            context = inContext;
            this.uiCreator = uiCreator;
            scrollArea = new LegacyUIListBase<UIRideMaterialData, UIRideMaterialItem>(rectTransform, string.Empty);
            scrollArea.CreateScrollAreaObject(ScrollAreaWidth, UIRideMaterialItem.Height, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
            scrollArea.SetReuse(true);

            // 解放・突破ボタン (確認ポップアップと同じ見出し: 開けるもの・突破ごとに InitList が付ける)
            confirmButton = new LegacyUIRawImageButton(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            // The button is parented to the scroll content, so it scrolls together with the rows.
            confirmButton.SetParent(scrollArea.GetContentRectTransform());
            confirmButton.baseImage.SetImage(UIResource.getResource(UIPreset.GetCommonTexture()) as Texture);
            confirmButton.baseImage.SetUVPixel(512, 88, 56, 56);
            confirmButton.baseImage.SetNinePatchBorder(24.0f, 0.0f, 24.0f, 0.0f);
            confirmButton.SetText(context.messageResource.rideMessage.GetMessage(501));
            confirmButton.SetSize(160.0f, 56.0f);
            confirmButton.SetColliderSize(160.0f, 56.0f);
        }

        // 騎獣を開けるのに要るアイテム
        public void InitList(RideCharacterData rideCharaData)
        {
            List<UIRideMaterialData> list = new List<UIRideMaterialData>();
            list.Add(CreateItemData(rideCharaData.itemId, rideCharaData.itemCount));
            confirmButton.SetText(context.messageResource.rideMessage.GetMessage(501));
            SetList(list);
        }

        // 見た目を開けるのに要るアイテム
        public void InitList(RideOpenLookData rideLookData)
        {
            List<UIRideMaterialData> list = new List<UIRideMaterialData>();
            list.Add(CreateItemData(rideLookData.itemId, rideLookData.itemCount));
            confirmButton.SetText(context.messageResource.rideMessage.GetMessage(518));
            SetList(list);
        }

        // 限界突破に要るお金とアイテム
        public void InitList(RideLimitBreakLevelData limitBreakData)
        {
            List<UIRideMaterialData> list = new List<UIRideMaterialData>();
            // The money row is added only when there is a money cost, and always comes first. Its
            // held amount comes from gold, not from the bag.
            if (limitBreakData.money > 0)
            {
                UIRideMaterialData zell = new UIRideMaterialData();
                zell.isZell = true;
                zell.needNum = limitBreakData.money;
                zell.haveNum = context.userData.inventory.gold.money;
                list.Add(zell);
            }
            // An empty itemCosts array leaves the money row alone, or an empty list if there is no
            // money cost either.
            for (int i = 0; i < limitBreakData.itemCosts.Length; i++)
            {
                list.Add(CreateItemData(limitBreakData.itemCosts[i].itemId, limitBreakData.itemCosts[i].itemCount));
            }
            confirmButton.SetText(context.messageResource.rideMessage.GetMessage(511));
            SetList(list);
        }

        private UIRideMaterialData CreateItemData(int itemId, int needNum)
        {
            UIRideMaterialData data = new UIRideMaterialData();
            data.itemData = context.masterDatas.masterItemData.GetById(itemId);
            data.needNum = needNum;
            // The held count is read from the bag at the moment the list is built. Later changes
            // show only after another InitList.
            data.haveNum = context.userData.inventory.bag.CheckExistCountByMstId(itemId);
            return data;
        }

        // 行を上から並べ、全部足りているときだけボタンを押せる
        private void SetList(List<UIRideMaterialData> list)
        {
            enough = true;
            for (int i = 0; i < list.Count; i++)
            {
                // A new row is created only when the list is longer than any earlier one.
                if (i >= rows.Count)
                {
                    UIRideMaterialItem row = new UIRideMaterialItem(scrollArea.GetContentRectTransform());
                    row.CreateObjects(uiCreator);
                    rows.Add(row);
                }
                rows[i].SetActive(true);
                // Row i is centred at Height / 2 + Height * i. With a row height of 60, the rows
                // sit at 30, 90 and 150.
                rows[i].SetPosition(0, UIRideMaterialItem.Height / 2 + UIRideMaterialItem.Height * i);
                rows[i].SetData(list[i], context.messageResource);
                // A single short row makes enough false. An empty list leaves it true.
                enough &= list[i].haveNum >= list[i].needNum;
            }
            for (int i = list.Count; i < rows.Count; i++)
            {
                rows[i].SetActive(false);
            }
            // The button goes 40 past the total height of the rows, and the content size adds 80
            // so the button fits inside. With 3 rows of height 60, the button is at -220 and the
            // content height is 260.
            confirmButton.SetPosition(0.0f, -(UIRideMaterialItem.Height * list.Count + 40.0f));
            confirmButton.SetEnableControlAndColor(enough);
            scrollArea.SetContentSize(ScrollAreaWidth, UIRideMaterialItem.Height * list.Count + 80);
            scrollArea.InitListSpecify();
        }

        public void Destroy()
        {
            // After the first call scrollArea is null, so a repeated Destroy does nothing.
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
            // The button is enabled only when the screen is enabled and every cost is met.
            confirmButton.SetEnableControl(b && enough);
        }

        public void UpdateLoopAnimation(float t)
        {
            scrollArea.UpdateLoopAnimation(t);
        }

        // 行は自分で並べるので、リストの呼び出しにすることはない
        public void UpdateItem(int itemIndex, int dataIndex)
        {
        }

        /// <summary>
        /// Pointer events from the list are ignored. The confirm push is read through
        /// GetPushedFlagConfirmButton instead.
        /// </summary>
        public void OnPointerDown(PointerEventData e, int viewIndex)
        {
        }

        public void OnPointerUp(PointerEventData e, int viewIndex)
        {
        }
    }
}
