/*
 * Provides a fading escape panel with one image button and a name text that setSkill empties.
 * Enabling or disabling escape swaps the button's sprite frame and its input, and callers poll the
 * press through getPushedFlag.
 */
using UnityEngine;

namespace Briletro
{
    public class UIBattleEscapePanel : UIBase
    {
        private const int WIDTH = 384;
        private const int HEIGHT = 256;

        private UIMenuButton uiButton;
        private UIWrapText uiTextName;

        private bool enableEscapeFlag;
        private BattleSkillData skill;

        public UIBattleEscapePanel(UICanvas _uiCanvas)
            : base(_uiCanvas)
        {
            // The panel size is fixed at 384x256.
            width = WIDTH;
            height = HEIGHT;
            setOpenCloseAnimation(OPEN_CLOSE_ANIMATION.FADE);
		}

        protected override void createObjects()
        {
            uiTextName = new UIWrapText(uiCanvas);
            addOptionalUIAndInstantiate(uiTextName);
            // A dark grey, fully opaque text colour.
            uiTextName.setColor(new Color(41.0f / 255.0f, 41.0f / 255.0f, 41.0f / 255.0f, 255.0f / 255.0f));

			uiButton = new UIMenuButton(uiCanvas);
			uiButton.setButtonType(UIMenuButton.BUTTON_TYPE.IMAGE_ONLY);
			uiButton.setImage(UIResource.getResource(UIResource.NUM.LOGO_BISHAMON));
			uiButton.setSize(104, 104);
			addOptionalUIAndInstantiate(uiButton);
        }

        public void setEnableEscapeMode(bool _flag)
        {
            enableEscapeFlag = _flag;
            // Frames are 104 px wide: x 0 when enabled, 104 when disabled, and 208 for
            // FlashEffect. The flash frame stays until the next call here.
            int x = enableEscapeFlag ? 0 : 104;
            uiButton.setUVPixel(x, 0, 104, 104);
            uiButton.setEnableControl(enableEscapeFlag);
        }

        public void FlashEffect()
        {
            uiButton.setUVPixel(208, 0, 104, 104);
        }

        public bool getPushedFlag()
        {
            return uiButton.getPushedFlag();
        }

        public void setSkill(BattleSkillData skill)
        {
            this.skill = skill;
            uiTextName.setText(string.Empty);
        }

        public BattleSkillData getSkill()
        {
            return skill;
        }

        public override void setPosition(int _x, int _y)
        {
            // _x and _y move only the panel. The button and text sit 452 px from the canvas's left
            // edge and 52 px above the screen bottom.
            int leftX = (int)uiCanvas.getCoords().getLeftX();
            int bottomY = UIGlobal.uiScreen.getBottomY();

			base.setPosition(_x, _y);
            uiButton.setPosition(leftX + 384 + 68, bottomY  - 52);
            uiTextName.setPosition(leftX + 384 + 68, bottomY  - 52);
        }

        public void startOpenAnimation()
        {
            resume();
        }

        public void startCloseAnimation()
        {
            // Disables input before the fade-out, so the button cannot be pressed while the panel
            // closes.
            uiButton.setEnableControl(false);
            setSuspend();
        }
    }
}
