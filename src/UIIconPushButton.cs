/*
 * Shows a 40x24 key icon that keeps gliding 16 pixels downward on a repeating, time-based motion,
 * and treats x and y as its top-left corner.
 */
using UnityEngine;

namespace Briletro
{
    public class UIIconPushButton : UIBase
    {
        private UIWrapImage uiImagePushKey;
        private UIOptFuncMovableTimeBaseAlpha optFuncMovablePushKey;

        public UIIconPushButton(UICanvas _uiCanvas) : base(_uiCanvas)
        {
        }

        protected override void createObjects()
        {
            uiImagePushKey = new UIWrapImage(uiCanvas);
            addOptionalUIAndInstantiate(uiImagePushKey);

            //ボタン
            uiImagePushKey.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
            uiImagePushKey.setUVPixel(584, 904, 40, 24);
            uiImagePushKey.setSize(40, 24);

            // The motion is attached to the image; its start and end points come from
            // locateObjects.
            optFuncMovablePushKey = new UIOptFuncMovableTimeBaseAlpha(uiImagePushKey);
            optFuncMovablePushKey.setAutoRepeat(true);
            optFuncMovablePushKey.setMoveSpeedTimeBase(1.0f);
            uiImagePushKey.addOptionalfunction(optFuncMovablePushKey);
        }

        public override void setPosition(int _x, int _y)
        {
            base.setPosition(_x, _y);
            // Needs createObjects to have run first, since both fields used here are assigned
            // there.
            locateObjects();
        }

        private void locateObjects()
        {
            int frontPositionX = x;
            int frontPositionY = y;
            // Centre is the corner plus half the size, i.e. (x + 20, y + 12).
            uiImagePushKey.setPosition(frontPositionX + uiImagePushKey.getWidth() / 2, frontPositionY + uiImagePushKey.getHeight() / 2);

            //スクロールボタンの処理
            optFuncMovablePushKey.setAutoRepeatPosition(uiImagePushKey.getX(), uiImagePushKey.getY() - 8);	//始点に戻るポジション設定後に呼ばないとガタつきの原因になる
            // The motion runs from 8 pixels above the centre to 8 pixels below it.
            optFuncMovablePushKey.setDestinationPosition(uiImagePushKey.getX(), uiImagePushKey.getY() + 8);
        }
    }
}
