/*
 * Plain bag of shared references and flags plus one derived value; members are public fields
 * assigned by the owner and read by the menus, with no checks of their own.
 */
using System;

namespace Briletro
{
	/// <summary>
	/// フィールドの各メニューが共有する参照のまとめ (FieldMain が作って渡す)
	/// </summary>
	public class FieldContext
	{
		public LegacyUICanvasAutorotation canvasOrientation;
		public UIField uiField;
		public LegacyUIConnectingIcon connectingIcon;
		public FieldMessageResource messageResource;
		public NetworkCommandBuffer sendBuffer;
		public UILogWindowController uiLogWindowController;

		// サーバー時刻 (FieldMain が毎フレーム更新する)
		public DateTime serverDateTime;
		// 通信エラーの確認を止めている間 true
		public bool networkErrorCheckDisabled;
		// プレゼントボックスだけを読み直す
		public bool onlyPresentBoxReload;

		public CharacterManager characterManager;
		public CharacterLoader characterLoader;
		public CharacterShadowManager shadowManager;
		public MapManager mapManager;
		public MapObjectResource mapObjectResource;
		public MapActionPointManager actionPointManager;
		public TriggerManager triggerManager;
		public NavigateManager navigateManager;
		public RouteTableManager routeTableManager;
		public QuestEventManager questEventManager;
		public WarehouseManager warehouseManager;
		public HousingManager housingManager;
		public GroupBattleInfo groupBattleInfo;
		public MissionAchievementManager missionManager;
		public PvPManager pvpManager;
		public RaidRewardAnnounceList raidRewardAnnounceList;
		public AchievementInfoList achievementInfoList;

		// サーバー時刻の時 (0 以上 24 未満、分と秒は端数)
		public float GetCurrentDayNightTime()
		{
			// Example: a server time of 18:30:36 gives 18 plus 0.5 plus 0.01, that is 18.51.
			return serverDateTime.Hour + serverDateTime.Minute / 60.0f + serverDateTime.Second / 3600.0f;
		}
	}
}
