namespace Briletro
{
	/// <summary>
	/// ドレッサーメニュー: 選んだ装備を所持鞄からドレッサーへ移し、結果が届いたら閉じる
	/// </summary>
	public class DresserMenuMain
	{
		private FieldContext _fieldContext;
		private MasterDatas _masterDatas;
		private UserData _userData;
		private SaveData _saveData;
		private GameConfigData _gameConfigData;
		private LegacyUICreator _uiCreator;

		private bool _waitResponse;
		private bool _finished;

		public ItemDresserMoveResultParameter[] moveResults;

		public void Start(FieldContext fieldContext, MasterDatas masterDatas, UserData userData, SaveData saveData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			_fieldContext = fieldContext;
			_masterDatas = masterDatas;
			_userData = userData;
			_saveData = saveData;
			_gameConfigData = gameConfigData;
			_uiCreator = uiCreator;
			_finished = false;
		}

		// 選択を決定: 選んだ装備のユニークIDをまとめて送る
		public void Decide(long[] itemUniqueIds)
		{
			_fieldContext.sendBuffer.SendItemDresserMoveReq(itemUniqueIds);
			_waitResponse = true;
		}

		public void OnRecvItemDresserMoveEvent(ItemDresserMoveEvent packet)
		{
			moveResults = packet.results;
			_waitResponse = false;
			_finished = true;
		}

		public void Update()
		{
		}

		public bool IsFinished()
		{
			return _finished && !_waitResponse;
		}

		public void Destroy()
		{
			_finished = true;
		}
	}
}
