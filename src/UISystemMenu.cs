/*
 * Wraps a single UISimpleButtonListMenu as the system menu and forwards size, position,
 * visibility, control and animation calls to it. UpdateItemList clears the list and rebuilds it.
 * It chooses entries from the housing and group-battle states, the save data's global flags and
 * its language, then calls CreateList. Each entry's type is an ItemType value cast to int, and
 * that value comes back through the callback set with SetPointerUpCallBack.
 */
using UnityEngine;

namespace Briletro
{
	public class UISystemMenu
	{
		/// <summary>
		/// Values travel as ints through AddData and the pointer-up callback, so reordering the
		/// members changes the numbers that callers compare against.
		/// </summary>
		public enum ItemType
		{
			ChangeMode,
			ScreenShot,
			VR,
			Config,
			ConfigCamera,
			ConfigDraw,
			ConfigSound,
			ConfigChat,
			ConfigOther,
			SettingWizard,
			EditUserDic,
			Information,
			Enquete,
			Help,
			FAQ,
			Contact,
			Terms,
			PrivacyPolicy,
			Logout,
			LiveStreaming,
			Max,
		}

		public const int Width = 552;
		public const int Height = 636;

		private FieldContext _fieldContext;
		private FieldMessageResource _message;

		/// <summary>
		/// Created in the constructor and set to null by Destroy; the other members do not check
		/// for null, so none of them may be called after Destroy.
		/// </summary>
		UISimpleButtonListMenu _listMenu = null;

		public UISystemMenu(UICanvas uiCanvas, FieldContext fieldContext, FieldMessageResource message, LegacyUICreator uiCreator)
		{
			_fieldContext = fieldContext;
			_message = message;

			_listMenu = new UISimpleButtonListMenu(uiCanvas.canvasTransform, uiCreator);
			return;
		}

		public void Destroy()
		{
			if (_listMenu != null)
			{
				_listMenu.Destroy();
				_listMenu = null;
			}
		}

		public void Update()
		{
			_listMenu.Update();
		}

		//サイズ設定
		public void SetSize(float width, float height)
		{
			_listMenu.SetSize(width, height);
		}

		//サイズ取得
		public Vector2 GetSize()
		{
			return _listMenu.GetSize();
		}

		//座標設定
		public void SetPosition(float x, float y)
		{
			_listMenu.SetPosition(x, y);
		}

		//on/off制御
		public void SetActive(bool b)
		{
			_listMenu.SetActive(b);
		}

		//on/off取得
		public bool IsActive()
		{
			return _listMenu.IsActive();
		}

		//アニメーション中フラグ取得
		public bool IsAnimation()
		{
			return _listMenu.IsAnimation();
		}

		//制御フラグをまとめて設定
		public void TotalizedEnableStatedChanged(bool b)
		{
			_listMenu.TotalizedEnableStatedChanged(b);
			return;
		}

		//制御フラグ設定
		public void SetEnableControl(bool b)
		{
			_listMenu.SetEnableControl(b);
			return;
		}

		//項目リストを構築する
		public void UpdateItemList(SaveData saveData)
		{
			//項目を一回リセット
			_listMenu.ClearData();

			//モード切替
			if (!_fieldContext.housingManager.IsActive() && !_fieldContext.groupBattleInfo.IsActive() && saveData.IsGlobalFlag(SaveData.GlobalFlagType.ENABLE_WEBVIEW))
			{
				// Added only when neither housing nor a group battle is active and the
				// ENABLE_WEBVIEW global flag is set.
				_listMenu.AddData((int)ItemType.ChangeMode, _message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_SIDE_MENU_CHANGE_PLAY_MODE));
			}

			//スクリーンショット
			_listMenu.AddData((int)ItemType.ScreenShot, _message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_SIDE_MENU_SCREENSHOT));
			// Added unconditionally, right after ScreenShot, even though its enum value comes
			// after Logout.
			_listMenu.AddData((int)ItemType.LiveStreaming, _message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_SIDE_MENU_LIVE_STREAMING)); //配信

			//VR
			if (!_fieldContext.groupBattleInfo.IsActive())
			{
				// Left out while a group battle is active.
				_listMenu.AddData((int)ItemType.VR, _message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_SIDE_MENU_VR));
			}

			//設定
			if (saveData.IsGlobalFlag(SaveData.GlobalFlagType.ENABLE_CONFIG))
			{
				// The five configuration entries all depend on the ENABLE_CONFIG global flag.
				_listMenu.AddData((int)ItemType.ConfigCamera, _message.configMessage.GetMessage(ConfigMsgNo.CONFIG_MENU_MSG_SIDE_MENU_CAMERA));
				_listMenu.AddData((int)ItemType.ConfigDraw, _message.configMessage.GetMessage(ConfigMsgNo.CONFIG_MENU_MSG_SIDE_MENU_DRAW_DETAIL));
				_listMenu.AddData((int)ItemType.ConfigSound, _message.configMessage.GetMessage(ConfigMsgNo.CONFIG_MENU_MSG_SIDE_MENU_SOUND));
				_listMenu.AddData((int)ItemType.ConfigChat, _message.configMessage.GetMessage(ConfigMsgNo.CONFIG_MENU_MSG_SIDE_MENU_CHAT_LOG));
				_listMenu.AddData((int)ItemType.ConfigOther, _message.configMessage.GetMessage(ConfigMsgNo.CONFIG_MENU_MSG_SIDE_MENU_OTHER));

				if (!_fieldContext.groupBattleInfo.IsActive())
				{
					// The wizard and user dictionary entries additionally require that no group
					// battle is active.
					_listMenu.AddData((int)ItemType.SettingWizard, _message.configMessage.GetMessage(ConfigMsgNo.CONFIG_MENU_MSG_SIDE_MENU_SETTING_WIZARD));
					_listMenu.AddData((int)ItemType.EditUserDic, _message.configMessage.GetMessage(ConfigMsgNo.CONFIG_MENU_MSG_SIDE_MENU_EDIT_USER_DIC));
				}
			}

			_listMenu.AddData((int)ItemType.Information, _message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_SIDE_MENU_INFORMATION)); //お知らせ

			if (saveData.language == Language.Japanese)
			{
				// Help and FAQ are added only when the save data's language is Japanese.
				_listMenu.AddData((int)ItemType.Help, _message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_SIDE_MENU_MANUAL_2)); //ヘルプ
				_listMenu.AddData((int)ItemType.FAQ, _message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_SIDE_MENU_FAQ)); //よくある質問
			}

			if (!_fieldContext.groupBattleInfo.IsActive())
			{
				// Logout is left out during a group battle, so the menu then offers no logout
				// entry.
				_listMenu.AddData((int)ItemType.Logout, _message.systemMenuMessage.GetMessage(SystemMenuMsgNo.SYSTEM_MENU_MSG_SIDE_MENU_LOGOUT_2)); //ログアウト
			}

			//項目を構築
			_listMenu.CreateList();
		}

		public void SetPointerUpCallBack(UISimpleButtonListMenu.OnPointerUpCallBack callBack)
		{
			// Replaces any earlier callback; the handler receives the item data whose itemType is
			// one of the ItemType ints added above.
			_listMenu.pointerUpCallBack = callBack;
		}

		public void StartOpenAnimation()
		{
			_listMenu.StartOpenAnimation();
		}

		public void StartCloseAnimation()
		{
			_listMenu.StartCloseAnimation();
		}

		public void UpdateLoopAnimation(float t)
		{
			_listMenu.UpdateLoopAnimation(t);
		}
	}
}
