using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// 部屋の鍵設定メニュー
    /// A window on the popup canvas, opened by the room-lock button of the room editor.
    /// </summary>
    public class LegacyUIRoomingLockMenu : LegacyUIAnimationObject
    {
        private readonly LegacyUIMenuWindow _window;

        public LegacyUIRoomingLockMenu(RectTransform parent, LegacyUICreator uiCreator, FieldMessageResource message)
            : base(parent, "RoomLockMenu")
        {
            this.SetAnchor(RectTransformAnchor.Center);
            this._window = new LegacyUIMenuWindow(this._rectTransform, uiCreator);
            this._window.SetTitle(message.housingNpcuiMessage.GetMessage(5002));
        }
    }
}
