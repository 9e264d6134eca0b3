// Stands in for the missing UIBattle: the battle screen (control panel, start button, the enemies' head-up status) with the
// battle's UI resources and an image loader for skill icons.
namespace Briletro
{
	public class UIBattle : UIBase
	{
		public const int EnemyCount = 4;

		public BattleResource battleResource;
		public UIResourceManager uiResourceManager = new UIResourceManager(8);
		public UIBattleControlPanel uiControlPanel;
		public UIMenuButton uiBattleStartButton;
		public UIBattleCharacterStatus[] uiEnemyStatusOnHead = new UIBattleCharacterStatus[EnemyCount];

		public UIBattle(UICanvas _uiCanvas, BattleResource battleResource) : base(_uiCanvas)
		{
			this.battleResource = battleResource;
		}

		protected override void createObjects()
		{
			uiControlPanel = new UIBattleControlPanel(uiCanvas, this);
			addOptionalUIAndInstantiate(uiControlPanel);
			uiBattleStartButton = new UIMenuButton(uiCanvas);
			addOptionalUIAndInstantiate(uiBattleStartButton);
			for (int i = 0; i < uiEnemyStatusOnHead.Length; i++)
			{
				uiEnemyStatusOnHead[i] = new UIBattleCharacterStatus(uiCanvas);
				addOptionalUIAndInstantiate(uiEnemyStatusOnHead[i]);
				uiEnemyStatusOnHead[i].setSuspendImmediately();
			}
		}

		protected override void destroyObjects()
		{
			uiResourceManager.deleteAll();
		}

		// 入れ替えで捨てたスキルの演出 (パネルの位置から)
		public void StartDiscardEffect(int x, int y)
		{
			UIWrapEffect effect = new UIWrapEffect(uiCanvas);
			effect.setPrefab(battleResource.uiSkillVanishingEffectResource.GetResource());
			addOptionalUIAndInstantiate(effect);
			effect.setPosition(x, y);
		}
	}
}
