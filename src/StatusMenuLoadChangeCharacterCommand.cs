/*
 * Loads the party member at a given index instead of a fixed target. The base gets a null target,
 * and BeginLoad fills it in only when loading begins.
 */
namespace Briletro
{
	/// <summary>
	/// パーティの別のキャラクターに切り替えて、そのキャラクターを読み込む
	/// </summary>
	public class StatusMenuLoadChangeCharacterCommand : StatusMenuLoadCharacterCommand
	{
		private int _nextCharaIndex;
		private StatusMenuMain _menuMain;

		/// <summary>
		/// The null passed to the base is replaced in BeginLoad, so the target stays unknown until
		/// the load starts.
		/// </summary>
		public StatusMenuLoadChangeCharacterCommand(int nextCharaIndex, StatusMenuMain menuMain, StatusMenuContext context, LegacyUICharacterLoadAndGesture loadAndGesture, FinishCallback callBack)
			: base(null, false, context, loadAndGesture, callBack)
		{
			_nextCharaIndex = nextCharaIndex;
			_menuMain = menuMain;
		}

		protected override void BeginLoad()
		{
			// UpdateCharacter switches the context's current character; it is the one loaded.
			_menuMain.UpdateCharacter(_nextCharaIndex);
			_target = _context.currentCharacter;
		}
	}
}
