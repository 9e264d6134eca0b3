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
	}
}
