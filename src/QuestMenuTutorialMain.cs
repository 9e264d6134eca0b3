/*
 * Runs a quest-menu tutorial as a per-frame state machine over a supplied context. Start stores
 * the input and context and begins loading at once. Each Update then waits for the context to be
 * ready, applies and starts it in one frame, updates it until it finishes, and finally destroys it
 * and re-enables character input. IsFinished is true once the state returns to Null, which is also
 * its value before Start.
 */
namespace Briletro
{
	public class QuestMenuTutorialMain : IScene
	{

		enum StateId 
		{
			Null,
			Load,
			Init,
			Update,
			Release,
		}
		private StateId _state;

		private CharacterInput _characterInput;

		QuestMenuTutorialContext _tutorialContext;

		public QuestMenuTutorialMain()
		{

		}


		public void Start(CharacterInput characterInput, QuestMenuTutorialContext tutorialContext)
		{
			_characterInput = characterInput;
			_tutorialContext = tutorialContext;

			SetState( StateId.Load );
		}

		public void Destroy()
		{
			Release();
		}

		public void Update ()
		{
			switch( _state )
			{
			case StateId.Load:		StateLoad();	break;
			case StateId.Init:		StateInit();	break;
			case StateId.Update:	StateUpdate();	break;
			case StateId.Release:	StateRelease();	break;
			}
		
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}

		public QuestMenuTutorialContext GetContext(){
			return _tutorialContext;
		}

		private void SetState( StateId state )
		{
			_state = state;
			switch( _state )
			{
			case StateId.Load:		Load();		break;
			}
		}

		private void Load()
		{
			_tutorialContext.Load();
		}

		private void Init()
		{
			_tutorialContext.Apply();
			_tutorialContext.Start();
		}

		private void Release()
		{
			_tutorialContext.Destroy();
			_characterInput.SetEnabled(true);
		}

		private void StateLoad()
		{
			if( !_tutorialContext.IsReady() ) { return; }

			SetState( StateId.Init );
		}

		private void StateInit()
		{
			// Init runs exactly once, because the state leaves Init in the same frame.
			Init();

			SetState( StateId.Update );
		}

		private void StateUpdate()
		{
			_tutorialContext.Update();
			if (_tutorialContext.IsFinished()) {
				SetState( StateId.Release );
			}
		}

		private void StateRelease()
		{
			Release();

			SetState( StateId.Null );
		}


	}
}
