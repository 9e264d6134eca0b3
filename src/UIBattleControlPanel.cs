// Stands in for the missing UIBattleControlPanel: the battle's control panel holding the skill panels (UIBattleSkillPanel), the
// target locks, the auto-battle button, the escape panel (UIBattleEscapePanel) and the current target's element; the skill panels
// ask it for the panel-wide locks.
namespace Briletro
{
	public class UIBattleControlPanel : UIBase
	{
		public const int SkillPanelCount = 3;
		public const int TargetCount = 4;	// UIBattleSkillPanel.UITARGET.ENEMY0..ENEMY3

		public UIBattle uiBattle;
		public UIBattleSkillPanel[] uiSkillPanel;
		public bool[] uiTargetPanelLock = new bool[TargetCount];
		public UIMenuButton uiAutoBattleEnabledButton;
		public UIBattleEscapePanel uiEscapePanel;
		public ElementalType targetElemental;
		public float criticalParam;			// クリティカル判定の振れ (-1..1)
		private bool _allLock;
		private bool _stunLock;

		public UIBattleControlPanel(UICanvas _uiCanvas, UIBattle uiBattle) : base(_uiCanvas)
		{
			this.uiBattle = uiBattle;
		}

		protected override void createObjects()
		{
			uiSkillPanel = new UIBattleSkillPanel[SkillPanelCount];
			for (int i = 0; i < uiSkillPanel.Length; i++)
			{
				uiSkillPanel[i] = new UIBattleSkillPanel(uiCanvas, this);
				addOptionalUIAndInstantiate(uiSkillPanel[i]);
			}
			uiAutoBattleEnabledButton = new UIMenuButton(uiCanvas);
			addOptionalUIAndInstantiate(uiAutoBattleEnabledButton);
			uiEscapePanel = new UIBattleEscapePanel(uiCanvas);
			addOptionalUIAndInstantiate(uiEscapePanel);
		}

		// どのパネルも押せる状態か
		public bool getAllSkillPushableFlag()
		{
			for (int i = 0; i < uiSkillPanel.Length; i++)
			{
				if (!uiSkillPanel[i].getEnablePushFlag())
				{
					return false;
				}
			}
			return true;
		}

		public bool getSkillPanelAllLock()
		{
			return _allLock;
		}

		public bool getSkillPanelStunLock()
		{
			return _stunLock;
		}

		public void setSkillPanelShortLockAll(BattleMain battle, bool value)
		{
			for (int i = 0; i < uiSkillPanel.Length; i++)
			{
				uiSkillPanel[i].setShortLock(battle, value);
			}
		}
	}
}
