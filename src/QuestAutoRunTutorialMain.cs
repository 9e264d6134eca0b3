/*
 * Runs a QuestAutoRunTutorialContext as a per-frame scene, moving Load → Init → Update → Release →
 * Null. Loading starts when Start enters Load, StateLoad waits on the context's IsReady, Init
 * calls Apply then Start, and each Update frame calls the context's Update until it reports
 * finished. Release destroys the context's guide effect, and IsFinished is true once the state is
 * back at Null.
 */
using UnityEngine;

namespace Briletro {
public class QuestAutoRunTutorialMain : IScene
{
	private enum StateId
	{
		Null,
		Load,
		Init,
		Update,
		Release,
	}

	private StateId _state;
	private QuestAutoRunTutorialContext _tutorialContext;

	public QuestAutoRunTutorialMain()
	{
	}

	public void Start(QuestAutoRunTutorialContext tutorialContext)
	{
		_tutorialContext = tutorialContext;

		// Load runs immediately inside SetState, so the context must be set first.
		SetState(StateId.Load);
	}

	public void Destroy()
	{
		Release();
	}

	public void Update()
	{
		switch(_state) {

		case StateId.Load:
			StateLoad();
			break;

		case StateId.Init:
			StateInit();
			break;

		case StateId.Update:
			StateUpdate();
			break;

		case StateId.Release:
			StateRelease();
			break;
		}
	}

	public bool IsFinished()
	{
		return (_state == StateId.Null);
	}

	public QuestAutoRunTutorialContext GetContext()
	{
		return _tutorialContext;
	}

	private void SetState(StateId state)
	{
		_state = state;
		switch(_state) {

		case StateId.Load:
			Load();
			break;

		}
	}

	private void Load()
	{
		_tutorialContext.Load();
	}

	private void Init()
	{
		// Apply creates the guide effect that the context's step 1 attaches, so it has to come
		// before Start.
		_tutorialContext.Apply();
		_tutorialContext.Start();
	}

	/// <summary>
	/// Reached from StateRelease and from Destroy.
	/// </summary>
	private void Release()
	{
		_tutorialContext.Destroy();
	}

	private void StateLoad()
	{
		if(!_tutorialContext.IsReady()) {
			return;
		}
		SetState(StateId.Init);
	}

	private void StateInit()
	{
		Init();
		SetState(StateId.Update);
	}

	private void StateUpdate()
	{
		_tutorialContext.Update();

		// When Start took the navigate path, the context is already finished, so the first Update
		// frame switches to Release.
		if(_tutorialContext.IsFinished()) {
			SetState(StateId.Release);
		}
	}

	private void StateRelease()
	{
		Release();
		SetState(StateId.Null);
	}
}

}
