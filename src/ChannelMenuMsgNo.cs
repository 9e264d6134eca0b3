/*
 * Integer message numbers 1–28 for the channel menu, contiguous and unique within the class, and
 * inlined into callers at compile time as consts. The casino and character creation message
 * classes use the same integers, so the table a number indexes must be known separately.
 */
namespace Briletro
{
  public static class ChannelMenuMsgNo
  {
    public const int CHANNEL_MENU_MSG_TITLE = 1;
    public const int CHANNEL_MENU_MSG_CREATE_BUTTON = 2;
    public const int CHANNEL_MENU_MSG_CREATE_BUTTON_USER = 3;
    public const int CHANNEL_MENU_MSG_SELECT_BUTTON = 4;
    /// <summary>
    /// Received-alert entries 5–13 put the create title and results (5–7) ahead of the select and
    /// search ones (8–13).
    /// </summary>
    public const int CHANNEL_MENU_MSG_RECV_ALERT_CREATE_TITLE = 5;
    public const int CHANNEL_MENU_MSG_RECV_ALERT_CREATE_FAILED = 6;
    public const int CHANNEL_MENU_MSG_RECV_ALERT_CREATE_NO_CHANGE = 7;
    public const int CHANNEL_MENU_MSG_RECV_ALERT_SELECT_TITLE = 8;
    public const int CHANNEL_MENU_MSG_RECV_ALERT_SEARCH_TITLE = 9;
    public const int CHANNEL_MENU_MSG_RECV_ALERT_SELECT_PLAYER_MAX = 10;
    public const int CHANNEL_MENU_MSG_RECV_ALERT_SELECT_NOT_FOUND = 11;
    public const int CHANNEL_MENU_MSG_RECV_ALERT_SELECT_MISS_PASSWORD = 12;
    public const int CHANNEL_MENU_MSG_RECV_ALERT_SELECT_NO_CHANGE = 13;
    public const int CHANNEL_MENU_MSG_INPUT_CHANNEL = 14;
    public const int CHANNEL_MENU_MSG_INPUT_PASSWORD = 15;
    public const int CHANNEL_MENU_MSG_INPUT_CHANNEL_CONTENT = 16;
    public const int CHANNEL_MENU_MSG_INPUT_PASSWORD_CONTENT = 17;
    public const int CHANNEL_MENU_MSG_INPUT_ENTER_TITLE = 18;
    public const int CHANNEL_MENU_MSG_INPUT_ENTER_CONTENT = 19;
    public const int CHANNEL_MENU_MSG_ALERT_CREATE_TITLE = 20;
    public const int CHANNEL_MENU_MSG_ALERT_CREATE_MSG = 21;
    public const int CHANNEL_MENU_MSG_ALERT_ENTER_TITLE = 22;
    public const int CHANNEL_MENU_MSG_ALERT_ENTER_MSG = 23;
    /// <summary>
    /// Mode-change labels run 24, 25, 26 for solo, multi and bond; 27/28 are the title and content
    /// of the alert shown when changing is disabled.
    /// </summary>
    public const int CHANNEL_MENU_MSG_CHANGE_SOLOMODE = 24;
    public const int CHANNEL_MENU_MSG_CHANGE_MULTIMODE = 25;
    public const int CHANNEL_MENU_MSG_CHANGE_BONDMODE = 26;
    public const int CHANNEL_MENU_MSG_CHANGE_CHANGE_DISABLED_ALERT_TITLE = 27;
    public const int CHANNEL_MENU_MSG_CHANGE_CHANGE_DISABLED_ALERT_CONTENT = 28;
  }
}
