// Stands in for the missing quest title banner: the quest start/clear effect with the quest's name, shown for a few seconds and then closed
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// createObjects must run before SetQuestCategoryAndScenarioType and SetTitleName, which use
	/// _titleText; SetQuestTitleType then starts the timer, updateNormal begins the fade close
	/// after DisplayTime, and IsFinished reports when that close is done.
	/// </summary>
	public class UIFieldQuestTitle : UIBase
	{
		// 表示してから閉じ始めるまでの秒数
		private const float DisplayTime = 3.0f;

		private FieldResource _fieldResource;
		private UIWrapText _titleText;
		private UIWrapEffect _effect;
		private UIFieldScenarioType _scenarioType;
		private float _startTime;
		private bool _started;
		private bool _closing;

		public UIFieldQuestTitle(UICanvas canvas, FieldResource fieldResource) : base(canvas)
		{
			_fieldResource = fieldResource;
			setOpenCloseAnimation(OPEN_CLOSE_ANIMATION.FADE);
		}

		protected override void createObjects()
		{
			_titleText = new UIWrapText(uiCanvas);
			addOptionalUIAndInstantiate(_titleText);
			_titleText.setFontSize(32);
			_titleText.setAlignment(TextAnchor.MiddleCenter);
			_titleText.setOutLine(true);
			_titleText.setOutLineColor(new Color32(74, 74, 74, 255));
			// The window is centred on the screen first, and the text and effect then take its x
			// and y.
			setPosition(UIGlobal.uiScreen.getCenterX(), UIGlobal.uiScreen.getCenterY());
			_titleText.setPosition(x, y);
		}

		// クエスト種別と、それに当たるシナリオ表示種別
		public void SetQuestCategoryAndScenarioType(QuestCategory category)
		{
			switch (category) {
			case QuestCategory.Main: _scenarioType = UIFieldScenarioType.MainQuest; break;
			case QuestCategory.Sub: _scenarioType = UIFieldScenarioType.SubQuest; break;
			case QuestCategory.Job: _scenarioType = UIFieldScenarioType.JobQuest; break;
			default: _scenarioType = UIFieldScenarioType.Default; break;
			}
			// メインクエストは金色、他は白
			_titleText.setColor(_scenarioType == UIFieldScenarioType.MainQuest ? new Color32(255, 214, 90, 255) : new Color32(255, 255, 255, 255));
		}

		public void SetTitleName(string title)
		{
			_titleText.setText(title);
		}

		// 開始かクリアかの演出を出して表示を始める
		public void SetQuestTitleType(UIFieldQuestTitleType type)
		{
			// When the chosen resource is null no effect is made, but the timer still starts, so
			// the title still closes after 3 seconds.
			IResource resource = type == UIFieldQuestTitleType.Start ? _fieldResource.uiQuestStartEffectResource : _fieldResource.uiQuestClearEffectResource;
			if (resource != null) {
				_effect = new UIWrapEffect(uiCanvas);
				_effect.setPrefab(resource.GetResource());
				addOptionalUIAndInstantiate(_effect);
				_effect.setPosition(x, y);
			}
			_startTime = Time.time;
			_started = true;
			_closing = false;
		}

		protected override void updateNormal()
		{
			// _started keeps the title open until SetQuestTitleType runs, and _closing makes
			// setSuspend be called only once.
			if (_started && !_closing && Time.time - _startTime >= DisplayTime) {
				_closing = true;
				setSuspend();
			}
		}

		// 表示を終えて閉じきったら true
		public bool IsFinished()
		{
			// Needs _closing, so this is true only after updateNormal has started the close.
			return _closing && getSuspendedFlagWithOutClosing();
		}
	}
}
