/*
 * Holds the state for an auto-run quest tutorial: a step counter, a guide effect and the quest ids
 * it was given. Load starts loading the guide effect, IsReady reports when that load is done, and
 * Apply then creates the effect and keeps it suspended until a target is attached. Start picks the
 * path: with a navigate quest id above 0 it jumps straight to the finished step and starts
 * navigation, otherwise it begins at step 1. Update only acts at step 1, attaching the guide to
 * the sub-menu button and moving to 2; the predicate methods let outside code test steps 2 to 6
 * and call NextSequence.
 */
using UnityEngine;

namespace Briletro {
public class QuestAutoRunTutorialContext
{
	/// <summary>
	/// Stays 0 until Start, and Update does nothing at 0.
	/// </summary>
	private int _sequence;
	private UIField _uiField;
	private FieldMain _fieldMain;
	private FieldResource _fieldResource;
	private int _targetQuestId;
	private int _navigateQuestId;

	private IResource _guideResource;
	private UIWrapEffect _guideEffect;
	private UnityEngine.RectTransform _guideAttachTransform;


	public QuestAutoRunTutorialContext(UIField uiField, FieldMain fieldMain,
		FieldResource fieldResource, int targetQuestId, int navigateQuestId)
	{
		_uiField = uiField;
		_fieldMain = fieldMain;
		_fieldResource = fieldResource;
		_targetQuestId = targetQuestId;
		_navigateQuestId = navigateQuestId;
	}

	public void Load()
	{
		_guideResource = _fieldResource.LoadGuideEffect();
	}

	public void Destroy()
	{
		if(_guideEffect != null) {
			_guideEffect.setDestroyImmediately();
			_guideEffect = null;
		}
	}

	/// <summary>
	/// Load must be called first, or the guide resource is not set.
	/// </summary>
	public bool IsReady()
	{
		return _guideResource.IsReady();
	}

	public void Apply()
	{
		_guideEffect = new UIWrapEffect(UICanvasManager.getInstance().getCanvas(UICanvasCategory.ForegroundNear));
		_guideEffect.setPrefab(_guideResource.GetResource());
		UIGlobal.uiManager.instantiateAndAdd(_guideEffect);
		_guideEffect.setSuspendImmediately();
	}

	public void Update()
	{
		switch(_sequence) {

		case 1:
			AttachGuideByTransform(_uiField.uiImproveSidePanel.GetSubMenuButton().GetTransform());
			NextSequence();
			break;

		}
	}

	public bool IsFinished()
	{
		// Uses 6 or more rather than exactly 6, so further NextSequence calls still count as
		// finished.
		return (6 <= _sequence);
	}

	public void Resize()
	{
	}

	public void Start()
	{
		// 自動移動を開始するか判断する
		if(0 < _navigateQuestId) {
			// Jumping to 6 makes IsFinished true right away, so none of the guided steps run.
			_sequence = 6;
			_fieldMain.navigateInfo.StartNavigate();
		} else {
			_sequence = 1;
		}
	}

	public bool IsOpenQuestItem()
	{
		return (_sequence == 2);
	}

	public bool IsShowQuestList()
	{
		return (_sequence == 3);
	}

	public bool IsOpenQuestMenu()
	{
		return (_sequence == 4);
	}

	public bool IsSelectedActiveQuest()
	{
		return (_sequence == 5);
	}

	public bool IsCloseQuestMenu()
	{
		return (_sequence == 6);
	}

	public void NextSequence()
	{
		_sequence++;
	}

	/// <summary>
	/// A non-null target resumes the effect, parents it to the target keeping local values, centers
	/// it and scales it by 100. A null target after an earlier attach moves it back to the root at
	/// scale 1, and a null target with nothing attached before does nothing.
	/// </summary>
	public void AttachGuideByTransform(UnityEngine.RectTransform target)
	{
		bool enableOld = (_guideAttachTransform != null);

		_guideAttachTransform = target;
		if(_guideAttachTransform != null) {
			_guideEffect.resume();
			_guideEffect.getEffect().selfTransform.SetParent(_guideAttachTransform, false);
			_guideEffect.setPosition(0, 0);
			_guideEffect.setScale(100f, 100f, false); // orthographicSizeの違いを吸収する
		} else {
			if(enableOld) {
				_guideEffect.getEffect().selfTransform.SetParent(null, false);
				_guideEffect.setPosition(0, 0);
				_guideEffect.setScale(1f, 1f, false); // orthographicSizeの違いを吸収する
			} else {
				// 特別に新規作成直後にnullなら処理しない
			}
		}
	}

	/// <summary>
	/// Does nothing when Apply has not created the effect; otherwise it suspends the effect and
	/// then detaches it.
	/// </summary>
	public void DetachGuide()
	{
		if(_guideEffect != null) {
			_guideEffect.setSuspend();
			AttachGuideByTransform(null);
		}
	}

	public int GetTargetQuestId()
	{
		return _targetQuestId;
	}
}

}
