// Stands in for the missing UIBattleStartEffect: the battle-start flash UICommonField builds on the BATTLE_EFFECT canvas and keeps
// suspended until a battle resumes it.
namespace Briletro
{
	public class UIBattleStartEffect : UIBase
	{
		public UIBattleStartEffect(UICanvas _uiCanvas) : base(_uiCanvas)
		{
			setOpenCloseAnimation(OPEN_CLOSE_ANIMATION.FADE);
		}

		// 画面全体の白い閃光
		protected override void createObjects()
		{
			UIWrapImage flash = new UIWrapImage(uiCanvas);
			flash.setSize(UIGlobal.uiScreen.getWidthPlus(), UIGlobal.uiScreen.getHeightPlus());
			flash.setPosition(UIGlobal.uiScreen.getCenterX(), UIGlobal.uiScreen.getCenterY());
			addOptionalUIAndInstantiate(flash);
		}
	}
}
