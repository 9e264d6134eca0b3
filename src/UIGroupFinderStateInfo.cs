namespace Briletro
{
	// フィールドに出すグループ探しのマッチング待ち表示
	public class UIGroupFinderStateInfo
	{
		public GroupFinderData contentData;
		public int playerNum;
		private bool _active;
		private bool _enableControl;

		public void SetContentData(int mstGroupFinderId, MasterDatas masterDatas)
		{
			contentData = masterDatas.masterGroupFinderData.GetById(mstGroupFinderId);
		}

		public void SetPlayerNum(int num)
		{
			playerNum = num;
		}

		public void SetEnableControl(bool enable)
		{
			_enableControl = enable;
		}

		public void SetActiveEnabled(bool active)
		{
			_active = active;
		}

		public bool IsActive()
		{
			return _active;
		}
	}
}
