/*
 * Shows ride growth stats as fixed rows in a scroll list: rank, level and max level, plus
 * experience and experience to the next level when a ride is present. The rows are created once in
 * the constructor. InitList sets their base values, clears their diffs and stacks the visible rows
 * 30 units apart. SetDiffStatus later fills in the changes. The class acts as the list's own
 * table-view listener, but its item and pointer callbacks do nothing.
 */
namespace Briletro
{
    using UnityEngine;
    using UnityEngine.EventSystems;


    public class UIRideStatusList : LegacyUITableViewListener
    {
        public const int Width = 240;
        public const int Height = 150;
        //////////////////////////////////////////////////////////////

        private const int ScrollAreaWidth = 240;
        private const int ScrollAreaHeight = 150;

        //////////////////////////////////////////////////////////////
        private LegacyUIListBase<UIRideStatusData, UIRideStatusItem> scrollArea;
        private UIRideStatusItem uiRank;
        private UIRideStatusItem uiLevel;
        private UIRideStatusItem uiMaxLevel;
        private UIRideStatusItem uiExp;
        private UIRideStatusItem uiNeedExp;
        private RideMenuContext context;
        private LegacyUICreator uiCreator;

        //////////////////////////////////////////////////////////////

        public UIRideStatusList(RectTransform rectTransform, RideMenuContext inContext, LegacyUICreator inUICreator)
        {
            context = inContext;
            uiCreator = inUICreator;
            // The list gets an empty name, is given this object as its listener, and has item
            // reuse switched on.
            scrollArea = new LegacyUIListBase<UIRideStatusData, UIRideStatusItem>(rectTransform, string.Empty);
            scrollArea.CreateScrollAreaObject(ScrollAreaWidth, 30,
                ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
            scrollArea.updateItemCallBack = UpdateItem;
            scrollArea.SetReuse(true);

            RectTransform contentRectTransform = scrollArea.GetContentRectTransform();

            // Rank and level rows are built directly on the list's content transform. The level
            // row then serves as a template.
            uiRank = new UIRideStatusRankItem(contentRectTransform);
            uiRank.CreateObjects(uiCreator);
            uiRank.SetTitle(context.messageResource.rideMessage.GetMessage(201));

            uiLevel = new UIRideStatusValueItem(contentRectTransform);
            uiLevel.CreateObjects(uiCreator);
            uiLevel.SetTitle(context.messageResource.rideMessage.GetMessage(202));

            // The last three rows are clones of uiLevel's GameObject, so uiLevel must be built
            // first. Each clone then gets its own title.
            uiMaxLevel = new UIRideStatusValueItem();
            uiMaxLevel.Duplicate(contentRectTransform, GameObject.Instantiate<GameObject>(uiLevel.gameObject));
            uiMaxLevel.SetTitle(context.messageResource.rideMessage.GetMessage(203));

            uiExp = new UIRideStatusValueItem();
            uiExp.Duplicate(contentRectTransform, GameObject.Instantiate<GameObject>(uiLevel.gameObject));
            uiExp.SetTitle(context.messageResource.rideMessage.GetMessage(204));

            uiNeedExp = new UIRideStatusValueItem();
            uiNeedExp.Duplicate(contentRectTransform, GameObject.Instantiate<GameObject>(uiLevel.gameObject));
            uiNeedExp.SetTitle(context.messageResource.rideMessage.GetMessage(205));
        }

        public void Destroy()
        {
            if (scrollArea != null) { scrollArea.Destroy(); scrollArea = null; }
        }

        public void InitList(CharacterRideGrowth rideGrowth, bool hasRide)
        {
            // Rows sit at x 120 and y = 15 + 30 * i, where i counts only shown rows: rank at 15,
            // level at 45, max level at 75, experience at 105, next at 135.
            int x = 120;
            int startY = 15;
            int deltaY = 30;
            int i = 0;

            //ランク
            uiRank.SetBaseValue(rideGrowth.rank, rideGrowth.maxRank);
            uiRank.SetDiffValue(0, context.messageResource);
            uiRank.SetPosition(x, startY + (deltaY * (i++)));
            //騎獣レベル
            uiLevel.SetBaseValue(rideGrowth.level);
            uiLevel.SetDiffValue(0, context.messageResource);
            uiLevel.SetPosition(x, startY + (deltaY * (i++)));
            //レベル上限
            uiMaxLevel.SetBaseValue(rideGrowth.maxLevel);
            uiMaxLevel.SetDiffValue(0, context.messageResource);
            uiMaxLevel.SetPosition(x, startY + (deltaY * (i++)));
            //経験値
            if (hasRide)
            {
                // Without a ride, both experience rows are hidden and use no y slot. Experience
                // left is nextExp minus exp, clamped at zero: nextExp 100 and exp 130 show 0
                // rather than -30.
                uiExp.SetBaseValue(rideGrowth.exp);
                uiExp.SetDiffValue(0, context.messageResource);
                uiExp.SetPosition(x, startY + (deltaY * (i++)));
                uiExp.SetActive(true);
                //次だレベルアップまでの経験値
                uiNeedExp.SetBaseValue(Mathf.Max(rideGrowth.nextExp - rideGrowth.exp, 0));
                uiNeedExp.SetDiffValue(0, context.messageResource);
                uiNeedExp.SetPosition(x, startY + (deltaY * (i++)));
                uiNeedExp.SetActive(true);
            }
            else
            {
                uiExp.SetActive(false);
                uiNeedExp.SetActive(false);
            }

            int heigth = deltaY;//固定で表示する必要ないのであえてこのまま
            // The content height is a single row of 30, whatever the number of rows shown.
            scrollArea.SetContentSize(ScrollAreaWidth, heigth);
            scrollArea.InitListSpecify();
        }

        public void SetDiffStatus(CharacterRideGrowth rideGrowthDiff)
        {
            // Diff values are passed through as given. The experience-left row receives the
            // nextExp diff directly.
            uiRank.SetDiffValue(rideGrowthDiff.rank, context.messageResource);
            uiLevel.SetDiffValue(rideGrowthDiff.level, context.messageResource);
            uiMaxLevel.SetDiffValue(rideGrowthDiff.maxLevel, context.messageResource);
            uiExp.SetDiffValue(rideGrowthDiff.exp, context.messageResource);
            uiNeedExp.SetDiffValue(rideGrowthDiff.nextExp, context.messageResource);
        }

        public void Update()
        {
            // Per-frame update of the scroll list.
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
            // Enable state is applied only to the scroll list's control.
            scrollArea.SetEnableControl(b);
        }

        /// <summary>
        /// Rows are filled by InitList and SetDiffStatus, so nothing happens per item here.
        /// </summary>
        public void UpdateItem(int itemIndex, int dataIndex)
        {
        }

        /// <summary>
        /// Presses and releases on the list are ignored.
        /// </summary>
        public void OnPointerDown(PointerEventData e, int viewIndex)
        {
        }

        public void OnPointerUp(PointerEventData e, int viewIndex)
        {

        }

        public void UpdateLoopAnimation(float t)
        {
            scrollArea.UpdateLoopAnimation(t);
        }
    }
}
