/*
 * Shows a 16x8 arrow, flipped vertically for DOWN, that keeps moving 16 pixels from the given
 * point in its direction on a repeating, time-based motion. The image and motion are built in the
 * constructor, and createObjects only adds the image to the canvas. setPosition centres the arrow
 * on the point and resets the motion only when the point changes.
 */
using UnityEngine;

namespace Briletro
{
    public class UIIconScrollMark : UIBase
    {
        public enum DIRECTION
        {
            UP,
            DOWN,
        }

        private UIWrapImage uiImage;
        private UIOptFuncMovableTimeBaseAlpha optFuncScrollButtonMove;
        private DIRECTION direction;

        /// <summary>
        /// int.MinValue makes the first setPosition always lay out the mark.
        /// </summary>
        private int oldX = int.MinValue;
        private int oldY = int.MinValue;

        private UIIconScrollMark(UICanvas _uiCanvas) : base(_uiCanvas)
        {
        }

        public UIIconScrollMark(UICanvas _uiCanvas, DIRECTION _direction) : base(_uiCanvas)
        {
            direction = _direction;
            uiImage = new UIWrapImage(uiCanvas);

            uiImage.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
            uiImage.setUVPixel(496, 16, 16, 8);
            uiImage.setSize(16, 8);
            // The sheet holds one arrow cell; DOWN reuses it mirrored vertically.
            if (direction == DIRECTION.DOWN)
            {
                uiImage.setFlip(false, true);
            }
            optFuncScrollButtonMove = new UIOptFuncMovableTimeBaseAlpha(uiImage);
            optFuncScrollButtonMove.setMoveSpeedTimeBase(1.0f);
            optFuncScrollButtonMove.setAutoRepeat(true);
            uiImage.addOptionalfunction(optFuncScrollButtonMove);
        }

        protected override void createObjects()
        {
            addOptionalUIAndInstantiate(uiImage);
        }

        public override void setPosition(int _x, int _y)
        {
            base.setPosition(_x, _y);

            // Re-setting the same point does not restart the motion.
            if (x != oldX || y != oldY)
            {
                int frontPositionX = x;
                int frontPositionY = y;
                int scrollMarkPositionX = x;
                int scrollMarkPositionY = y;

                // UP moves toward smaller y and DOWN toward larger y.
                int scrollMarkOffset = 16;
                switch (direction)
                {
                    case DIRECTION.UP:
                        scrollMarkPositionY -= scrollMarkOffset;
                        break;
                    case DIRECTION.DOWN:
                        scrollMarkPositionY += scrollMarkOffset;
                        break;
                }
                uiImage.setPosition(frontPositionX, frontPositionY);

                //スクロールバーのマークの処理
                optFuncScrollButtonMove.setAutoRepeatPosition(frontPositionX, frontPositionY);	//始点に戻るポジション設定後に呼ばないとガタつきの原因になる
                optFuncScrollButtonMove.setDestinationPosition(scrollMarkPositionX, scrollMarkPositionY);
            }
            // The point is recorded on every call, so only a real move triggers the next layout.
            oldX = x;
            oldY = y;
        }
    }
}
