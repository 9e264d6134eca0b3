/*
 * A subclass with reloadModel false whose BeginLoad rebuilds the human avatar from current data,
 * so the base polling waits for that rebuilt model.
 */
namespace Briletro
{
	/// <summary>
	/// 装備の変更をモデルに反映する: アバターを今の装備データで組み直し、読み込み終了を待つ
	/// </summary>
	public class StatusMenuLoadModelCommand : StatusMenuLoadCharacterCommand
	{
		public StatusMenuLoadModelCommand(Character target, StatusMenuContext context, LegacyUICharacterLoadAndGesture loadAndGesture, FinishCallback callBack)
			: base(target, false, context, loadAndGesture, callBack)
		{
		}

		protected override void BeginLoad()
		{
			_context.updateAvatar.UpdateHumanAvatarByCharacter(_target, true, _context.masterDatas, _context.saveData, _context.userData);
		}
	}
}
