/*
 * Shows three currency items (gold, gem, kariGold) in a header anchored right, filled from the
 * inventory once at construction. LocateObjects places them at fixed offsets from the screen's
 * right and top coordinates. It must be rerun through CalledChangedScreenSize when the screen size
 * changes. The gem item is the only one built with its expand button, so its pressed flag is the
 * only one exposed.
 */
using UnityEngine;

namespace Briletro
{
    public class UIMoneyHeader : LegacyUIObjectBase
    {
        private Inventory _inventory;

        private UIMoneyHeaderItem _zell;
        private UIMoneyHeaderItem _gem;
        private UIMoneyHeaderItem _stone;

        public UIMoneyHeader(RectTransform parent, LegacyUICreator uiCreator, Inventory inventory)
            : base(parent, "MoneyHeader")
        {
            _inventory = inventory;

            SetAnchor(RectTransformAnchor.Right);

            _zell = new UIMoneyHeaderItem(_rectTransform, uiCreator);
            _zell.SetIconType(CostIconType.Money, false);
            // Values are read only here; nothing in this class refreshes them later.
            _zell.SetValue(_inventory.gold.money);

            _gem = new UIMoneyHeaderItem(_rectTransform, uiCreator);
            _gem.SetIconType(CostIconType.Gem, true);
            _gem.SetValue(_inventory.gem.money);

            _stone = new UIMoneyHeaderItem(_rectTransform, uiCreator);
            _stone.SetIconType(CostIconType.AlchemyStone, false);
            _stone.SetValue(_inventory.kariGold.money);

            LocateObjects();
        }

        /// <summary>
        /// Forwards to each item's button SetEnableControl. SetEnableControl below forwards to
        /// SetEnableControlReserve instead.
        /// </summary>
        public void TotalizedEnableStatedChanged(bool b)
        {
            _zell.TotalizedEnableStatedChanged(b);
            _gem.TotalizedEnableStatedChanged(b);
            _stone.TotalizedEnableStatedChanged(b);
        }

        public override void SetEnableControl(bool b)
        {
            _zell.SetEnableControl(b);
            _gem.SetEnableControl(b);
            _stone.SetEnableControl(b);
        }

        public bool GetPushedFlagGem()
        {
            return _gem.GetPushedFlag();
        }

        public void CalledChangedScreenSize()
        {
            LocateObjects();
        }

        private void LocateObjects()
        {
            float baseX = UIGlobal.uiScreen.coords.getRightX();
            float baseY = UIGlobal.uiScreen.coords.getTopY();

            // All three share one height. From left to right: gold at -515, kariGold at -330 and
            // gem at -124 from the right coordinate.
            _zell.SetPosition(-baseX - 515, -baseY - 32);
            _gem.SetPosition(-baseX - 124, -baseY - 32);
            _stone.SetPosition(-baseX - 330, -baseY - 32);
        }
    }
}
