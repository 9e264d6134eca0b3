/*
 * Builds and updates a top-right HUD panel for a timed quest event, showing the target enemy name,
 * the subdued/goal count and a countdown. CalcureteBeforeStartBattle loads the remaining time, the
 * count and the name from the quest event manager. Update then counts down by unscaled frame time,
 * redraws the clock and reactivates the panel if it was hidden. IsTimeOut turns true once the time
 * drops below zero. Text positions are recomputed from screen coordinates on creation, after each
 * name change and on resize.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
public class QuestEventPanel
{
	/// <summary>
	/// Name length in characters that fits without shifting the left column.
	/// </summary>
	private const int DEFAULT_ENEMYCHARACTER_NUMBER = 5;

	private CustomText targetEnemyNameText;
	private CustomText subdueRateText;
	private CustomText remainOfTimeTitleText;
	private CustomText remainOfTimeText;
	private RectTransform rectTransform;
	private float questEventRemainOfTime;
	private QuestEventManager questEventManager;
	private FieldContext uiFieldContext;
	/// <summary>
	/// Extra leftward shift of the left column; for example, an 8-character name gives (8-5)*22 =
	/// 66.
	/// </summary>
	private float marginX;

	public QuestEventPanel(UICanvas uiCanvas, FieldContext uiFieldContext, LegacyUICreator uiCreator)
	{
		var go = new GameObject("QuestEventPanel");
		rectTransform = go.AddComponent<RectTransform>();
		rectTransform.SetParent(uiCanvas.canvasTransform, false);
		rectTransform.SetAnchor(RectTransformAnchor.TopRight);
		
		rectTransform.sizeDelta = Vector2.zero;
		rectTransform.anchoredPosition = new Vector2(-300, -100);

		this.uiFieldContext = uiFieldContext;

		questEventManager = uiFieldContext.questEventManager;

		createUI(uiCreator);
	}

	public void Update()
	{
		// Unscaled time keeps the countdown running even when Time.timeScale is lowered or zero.
		questEventRemainOfTime -= Time.unscaledDeltaTime;
		showRemainOfTime();
	}
	
	public bool IsTimeOut()
	{
		return questEventRemainOfTime < 0;
	}

	public void CalcureteBeforeStartBattle(FieldMessageResource message, System.DateTime dateTimeNow, MasterDatas masterDatas)
	{
		questEventRemainOfTime = questEventManager.GetQuestEventRemainOfTime(dateTimeNow);

		setSubdueCount();

		int enemyCharacterid = questEventManager.EventData.masterData.targetEnemyId;

		var row = masterDatas.masterEnemyData.GetById(enemyCharacterid);		

		string name;
		// An unknown enemy id leaves the name empty, so marginX becomes 0.
		if(row != null){
			name = message.displayNameMessage.GetMessage(row.nameId);
		}else{
			name = string.Empty;
		}
		targetEnemyNameText.text = name;

		var targetEnemyNameTextLength = name.Length;
		marginX = (targetEnemyNameTextLength > DEFAULT_ENEMYCHARACTER_NUMBER)? (targetEnemyNameTextLength - DEFAULT_ENEMYCHARACTER_NUMBER) * 22 : 0;

		LocateObjects();
	}

	private void setSubdueCount()
	{
		int nowSubduedEnemyCount = questEventManager.EventData.subduedEnemyCount;

		int goalSubduedEnemyCount = questEventManager.EventData.masterData.targetCount;

		string rateString = string.Format("{0}/{1}", nowSubduedEnemyCount, goalSubduedEnemyCount);

		subdueRateText.text = rateString;
	}

	private void showRemainOfTime()
	{
		// Both parts truncate toward zero; for example, 125.7 seconds shows as 2 minutes and 5
		// seconds.
		int remainOfTimeMinute = (int)(questEventRemainOfTime / 60);
		int remainOfTimeSecond = (int)(questEventRemainOfTime % 60);
		remainOfTimeText.text = TextUtil.GetTimeStringMS(remainOfTimeMinute, remainOfTimeSecond);
		
		// Update therefore reverses Hide on its next call, so the panel stays hidden only while
		// Update is not being called.
		if(!rectTransform.gameObject.activeSelf){
			rectTransform.gameObject.SetActive(true);
		}
	}

	public void Destroy()
	{
		// Destroying the root object also removes the four text objects parented to it.
		Object.DestroyImmediate(rectTransform.gameObject);
	}

	public void Hide()
	{
		rectTransform.gameObject.SetActive(false);
	}

	/// <summary>
	/// All four texts share one style. Only the title gets its text here; the others are filled in
	/// by later calls.
	/// </summary>
	private void createUI(LegacyUICreator uiCreator)
	{
		targetEnemyNameText = uiCreator.CreateClipRectText();
		targetEnemyNameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
		targetEnemyNameText.SetFontSize(22);
		targetEnemyNameText.alignment = TextAnchor.MiddleLeft;
		targetEnemyNameText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
		targetEnemyNameText.SetOutlineEnabled(true);
		targetEnemyNameText.rectTransform.SetParent(rectTransform, false);

		subdueRateText = uiCreator.CreateClipRectText();
		subdueRateText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
		subdueRateText.SetFontSize(22);
		subdueRateText.alignment = TextAnchor.MiddleLeft;
		subdueRateText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
		subdueRateText.SetOutlineEnabled(true);
		subdueRateText.rectTransform.SetParent(rectTransform, false);

		remainOfTimeTitleText = uiCreator.CreateClipRectText();
		remainOfTimeTitleText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
		remainOfTimeTitleText.SetFontSize(22);
		remainOfTimeTitleText.alignment = TextAnchor.MiddleLeft;
		remainOfTimeTitleText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
		remainOfTimeTitleText.SetOutlineEnabled(true);
		remainOfTimeTitleText.rectTransform.SetParent(rectTransform, false);

		string r = uiFieldContext.messageResource.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_EVENT_PANEL_REMAIN_TIME_TITLE);
		remainOfTimeTitleText.text = r;

		remainOfTimeText = uiCreator.CreateClipRectText();
		remainOfTimeText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
		remainOfTimeText.SetFontSize(22);
		remainOfTimeText.alignment = TextAnchor.MiddleLeft;
		remainOfTimeText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
		remainOfTimeText.SetOutlineEnabled(true);
		remainOfTimeText.rectTransform.SetParent(rectTransform, false);

		LocateObjects();
	}

	/// <summary>
	/// The left column (name and title) sits 65 units left of the edge offset, minus marginX. The
	/// right column (count and time) sits 50 units to the right of it. The time row is 30 units
	/// below the name row.
	/// </summary>
	private void LocateObjects()
	{
		int s_rightX = (int)UIGlobal.uiScreen.coords.getRightX();
		int s_topY = (int)UIGlobal.uiScreen.coords.getTopY();
		
		targetEnemyNameText.rectTransform.anchoredPosition = new Vector2(-s_rightX - 65 - marginX, -s_topY);
		subdueRateText.rectTransform.anchoredPosition = new Vector2(-s_rightX + 50, -s_topY);
		
		remainOfTimeTitleText.rectTransform.anchoredPosition = new Vector2(-s_rightX - 65 - marginX, -s_topY - 30);
		remainOfTimeText.rectTransform.anchoredPosition = new Vector2(-s_rightX + 50, -s_topY - 30);
	}

	public void resize()
	{
		LocateObjects();
	}
}
}
