/*
 * Wraps a canvas button part and turns its raw pointer state into button behaviour: a push flag
 * that can come from key-down entering, an enlarged hit area, a z-depth priority, a press scale
 * that snaps up and eases back, and double-click detection. The push flag is withheld once a long
 * push passes LONG_PUSHING_TIME. updateNormal runs the scaling first and then CheckDoubleClick,
 * which polls getPushedFlag. Size and position set on the wrapper are forwarded to the button
 * part, and the enable state reaches it through totalizedEnableStatedChanged.
 */
namespace Briletro {
	public sealed class UIWrapButton : UIControllable {
		public enum COLLIDER_PRIORITY {
			LOW,
			MIDDLE,
			BIT_HIGH,
			HIGH,
		}
		public enum COLLIDER_BIG_LEVEL {
			NONE,
			BIG,
			VERY_BIG,
		}

		private const float DOUBLE_CLICK_INTERVAL = 0.15f;
		public const float LONG_PUSHING_TIME = 0.3f;
		private COLLIDER_PRIORITY colliderPriority;
		private COLLIDER_BIG_LEVEL colliderBigLevel;
		private CanvasPartsButton objButton;
		private bool enteringTypeAuto = true;
		private bool changeEnteringScaleFlag;
		private float enteringScale = 1.0f;
		private float currentEnteringScale = 1.0f;
		private bool absolutelyEnteringFlag;
		private bool actionByKeyDownFlag;
		private bool enableLongPushing;
		private float lastPushTime = 0;
		private bool isDoubleClick = false;

		public UIWrapButton(UICanvas _canvasPartsManager) : base(_canvasPartsManager) {
			objButton = (CanvasPartsButton)uiCanvas.create(UICanvas.PARTS_TYPE.BUTTON);
			CalledFromConstructor();
		}

		public UIWrapButton(UICanvas _canvasPartsManager, bool DraggableFlag)
		: base(_canvasPartsManager) {
			if (DraggableFlag) {
				objButton = (CanvasPartsButton)uiCanvas.create(UICanvas.PARTS_TYPE.BUTTON_DRAGGABLE);
			} else {
				objButton = (CanvasPartsButton)uiCanvas.create(UICanvas.PARTS_TYPE.BUTTON);
			}
			CalledFromConstructor();
		}

		/// <summary>
		/// Shared tail of both constructors; it needs objButton to exist already, because it
		/// registers it as an optional object.
		/// </summary>
		private void CalledFromConstructor() {
			setIndependentColorFlag(true);
			addOptionalObj(objButton);
			colliderPriority = COLLIDER_PRIORITY.MIDDLE;
		}

		protected override void resetParamtersAtSuspend() {
			base.resetParamtersAtSuspend();
			clearPushedFlag();
		}

		public override void setSize(int _width, int _height) {
			base.setSize(_width, _height);
			calculateColliderSize();
		}
		public void setColliderBig(COLLIDER_BIG_LEVEL _colliderBigLevel) {
			colliderBigLevel = _colliderBigLevel;
			calculateColliderSize();
		}
		/// <summary>
		/// Grows the button part's hit area past the visible size by the same amount on both axes.
		/// A 100x40 button set BIG gets a 120x60 part, and set VERY_BIG it gets a 140x80 part.
		/// </summary>
		private void calculateColliderSize() {
			int newSize = 0;
			if (colliderBigLevel == COLLIDER_BIG_LEVEL.VERY_BIG) {
				newSize = 40;
			} else if (colliderBigLevel == COLLIDER_BIG_LEVEL.BIG) {
				newSize = 20;
			} else {
				newSize = 0;
			}
			objButton.setSize(width + newSize, height + newSize);
		}

		public override void setPosition(int _x, int _y) {
			base.setPosition(_x, _y);
			objButton.setPosition(x, y);
		}

		/// <summary>
		/// Higher priority moves the part toward negative z. Only this method sets the z, so the
		/// MIDDLE value chosen in the constructor leaves the part's z as it was.
		/// </summary>
		public void setColliderPriority(COLLIDER_PRIORITY _priority) {
			colliderPriority = _priority;
			int z = 0;

			switch (colliderPriority) {
				case COLLIDER_PRIORITY.HIGH:
					z = -75;
				break;
				case COLLIDER_PRIORITY.BIT_HIGH:
					z = -50;
				break;
				case COLLIDER_PRIORITY.LOW:
					z = 75;
				break;
				default: //MIDDLE
					z = 0;
				break;
			}
			objButton.setPositionZ(z);
		}

		public bool getPushedFlag() {
			bool isPushed = false;
			// With key-down action enabled, the enter flag alone counts as a push, and it is
			// checked before the part's own pushed flag.
			if (actionByKeyDownFlag && objButton.getEnterFlag()) {
				isPushed = true;
			} else if (objButton.getPushedFlag()) {
				isPushed = true;
			}

			if (isPushed) {
				if (enableLongPushing && getPushingTime() >= LONG_PUSHING_TIME) {
					//長押し判定が有効かつ指定時間以上押されていたら押下されていない扱いにする
					return false;
				} else {
					return true;
				}
			} else {
				return false;
			}
		}
		public void clearPushedFlag() {
			objButton.clearPushedStatus();
		}
		public void setPushedFlagAbsolutely() {
			objButton.setPushedFlagAbsolutely();
		}
		public void setEnterFlagAbsolutelyOnlyOneFrame() {
			objButton.setEnterFlagAbsolutelyOnlyOneFrame();
		}
		public bool getLongPushingFlag() {//長押し判定を行っていて、一定時間以上押されてたらTrueが返ります
			if (enableLongPushing && objButton.getPushingFlag() && getPushingTime() >= LONG_PUSHING_TIME) {
				return true;
			}
			return false;
		}

		public bool getPushingFlag() {
			return objButton.getPushingFlag();
		}
		public float getPushingTime() {
			return objButton.getPushingTime();
		}
		public bool getDraggingFlag() {
			return objButton.getDraggingFlag();
		}
		public int getDragX() {
			return objButton.getDragX();
		}
		public int getDragY() {
			return objButton.getDragY();
		}
		private int getLastDragX() {
			return objButton.getLastDragX();
		}
		private int getLastDragY() {
			return objButton.getLastDragY();
		}
		/// <summary>
		/// Manhattan distance of the last drag offset: a last drag of (-3, 4) gives 7.
		/// </summary>
		public int getTotalDraggedDistance() {
			return MathHelper.Abs(getLastDragX()) + MathHelper.Abs(getLastDragY());
		}
		public int getPointerX() {
			return (int)objButton.getPointerX();
		}
		public int getPointerY() {
			return (int)objButton.getPointerY();
		}
		public float getDraggingTime() {
			return (float)objButton.getDraggingTime();
		}

		public bool getEnterFlag() {
			return objButton.getEnterFlag();
		}

		protected override void updateNormal() {
			// Runs only when setEnteringScale was given a value other than 1. The enter flag
			// counts only while control is enabled, and the one-shot absolute flag is consumed
			// here.
			if (changeEnteringScaleFlag) {
				bool enterFlag = false;
				if (getEnableControl()) {
					if (enteringTypeAuto) {
						if (getEnterFlag()) {
							enterFlag = true;
						}
					}

					if (absolutelyEnteringFlag) {
						absolutelyEnteringFlag = false;
						enterFlag = true;
					}
				}


				if (enterFlag) {
					currentEnteringScale = enteringScale;
					setEnteringScale(enteringScale, enteringScale);
				} else {
					// Without entering, the scale falls by a third of the extra scale each update:
					// with 1.3 it goes 1.3, 1.2, 1.1, then is clamped at 1.
					currentEnteringScale -= (enteringScale - 1) / 3.0f;
					if (currentEnteringScale < 1) {
						currentEnteringScale = 1;
					}
					setEnteringScale(currentEnteringScale, currentEnteringScale);
				}
			}
			CheckDoubleClick();
		}

		private void CheckDoubleClick() {
			isDoubleClick = false;
			// Runs every update after the scaling. A push within 0.15 seconds of the previous
			// push, measured on unscaled time, sets isDoubleClick for this update only, and the
			// next update clears it again.
			if (getPushedFlag()) {
				float current = UnityEngine.Time.unscaledTime;
				isDoubleClick = DOUBLE_CLICK_INTERVAL > (current - lastPushTime);
				lastPushTime = current;
			}
		}

		private void setEnteringScale(float enteringScaleX, float enteringScaleY) {
			// Scales relative to the normal scale, so an entering scale of 1 puts the button back
			// at its normal scale.
			setScale(getNormalScaleX() * enteringScaleX, getNormalScaleY() * enteringScaleY, false);
		}
		public void setEnteringScale(float _enteringScale) {
			if (_enteringScale != 1.0f) {
				changeEnteringScaleFlag = true;
			} else {
				changeEnteringScaleFlag = false;
			}
			enteringScale = _enteringScale;
		}

		public void setEnteringTypeAuto(bool _flag) {
			enteringTypeAuto = _flag;
		}
		public void setAbsolutelyEnteringFlag() {
			absolutelyEnteringFlag = true;
		}

		public void setEnablePush(bool _enablePushFlag) {
			setEnableControl(_enablePushFlag);
		}
		public bool isEnablePush() {
			return getEnableControl();
		}
		public void setActionByKeyDown(bool _flag) {
			actionByKeyDownFlag = _flag;
		}
		public void setEnableLongPush(bool _enableLongPushing) {
			this.enableLongPushing = _enableLongPushing;
		}

		/// <summary>
		/// Forwards the combined enable state to the button part, skipping it while objButton is
		/// not yet assigned.
		/// </summary>
		protected override void totalizedEnableStatedChanged(bool enable) {
			base.totalizedEnableStatedChanged(enable);
			if (objButton != null) objButton.setEnablePush(enable);
		}

		public CanvasPartsButton getMainObj() {
			return objButton;
		}

		public bool getDoubleClick() {
			return isDoubleClick;
		}
	}
}
