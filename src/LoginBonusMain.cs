// Stands in for the missing login bonus scene: shows the bonuses the server granted on entering the field, one stamp card after another
using System.Collections.Generic;

namespace Briletro
{
	public class LoginBonusMain : IScene
	{
		private List<LoginBonusParameter> _loginBonusList;
		private LoginBonusController _controller;
		private int _index = -1;

		public void Start(List<LoginBonusParameter> loginBonusList, LoginBonusController controller, FieldContext fieldContext, FieldMain field, MasterDatas masterDatas, SaveData saveData)
		{
			_loginBonusList = loginBonusList;
			_controller = controller;
			ShowNext();
		}

		public void Update()
		{
			if (_controller != null && _controller.IsClosed()) {
				ShowNext();
			}
		}

		public bool IsFinished()
		{
			return _controller == null;
		}

		public void Destroy()
		{
			if (_controller != null) {
				_controller.Close();
				_controller = null;
			}
		}

		// 次のボーナスを表示、無ければ終了
		private void ShowNext()
		{
			_index++;
			if (_loginBonusList == null || _index >= _loginBonusList.Count) {
				Destroy();
				return;
			}
			_controller.Show(_loginBonusList[_index]);
		}
	}
}
