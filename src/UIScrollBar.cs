/*
 * Implements a vertical scroll bar whose pointer image tracks a position stored both as an integer
 * step and as a 0-1 fraction. setVisibleRange sizes the pointer and sets the step count. Dragging
 * the pointer, tapping the track or calling setVirticalPos changes the stored position.
 * setPointerPosition then turns the fraction back into a pixel position between the first and last
 * step. Two overlapping buttons share input: one on the pointer for dragging and one covering the
 * whole track for taps.
 */
using UnityEngine;

namespace Briletro
{
	public class UIScrollBar : UIBase
	{
		private UIWrapImage uiImagePointer;
		private UIWrapButton uiPointerButton;
		private UIWrapButton uiBackButton;
		private bool enableVerticalFlag;
		/// <summary>
		/// Number of pointer steps. It starts at 1, so step math always has one position.
		/// </summary>
		private int virticalValueMax;
		private int pointerValueY;
		private float pointerValueYFloat;
		private int visibleRange;
		private int rowMax;
		/// <summary>
		/// Pointer Y recorded on each frame without a drag; drag offsets are added to it.
		/// </summary>
		private int nonDraggingLastPointerY;
		public UIScrollBar(UICanvas _uiCanvas) : base(_uiCanvas)
		{
			this.uiImagePointer = new UIWrapImage(this.uiCanvas, UICanvas.PARTS_TYPE.IMAGE);
			this.uiImagePointer.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
			this.uiImagePointer.setUVPixel(720, 208, 8, 8);
			this.uiImagePointer.setSize(8, 8);
			// The pointer button takes HIGH collider priority and the track button LOW, because
			// the two overlap.
			this.uiPointerButton = new UIWrapButton(this.uiCanvas, true);
			this.uiPointerButton.setColliderPriority(UIWrapButton.COLLIDER_PRIORITY.HIGH);
			this.uiBackButton = new UIWrapButton(this.uiCanvas);
			this.uiBackButton.setColliderPriority(UIWrapButton.COLLIDER_PRIORITY.LOW);
			this.virticalValueMax = 1;
			this.pointerValueY = 0;
			this.pointerValueYFloat = 0f;
		}
		public void setEnableControl(bool _flag)
		{
			this.uiPointerButton.setEnableControl(_flag);
		}
		protected override void createObjects()
		{
			this.addOptionalUIAndInstantiate(this.uiImagePointer);
			this.addOptionalUIAndInstantiate(this.uiBackButton);
			this.addOptionalUIAndInstantiate(this.uiPointerButton);
			// The hit area matches the pointer image's current size.
			this.uiPointerButton.setSize(this.uiImagePointer.getWidth(), this.uiImagePointer.getHeight());
		}
		public override void setSize(int _width, int _height)
		{
			base.setSize(_width, _height);
			this.uiBackButton.setSize(this.width, this.height);
			this.setPointerSize();
		}
		/// <summary>
		/// Pointer length is the visible share of the rows: height 200 with 5 of 20 rows visible
		/// gives 50 px. A rowMax of 0 is treated as 1.
		/// </summary>
		private void setPointerSize()
		{
			int width = this.width;
			if (this.rowMax == 0)
			{
				this.rowMax = 1;
			}
			int num = this.height * this.visibleRange / this.rowMax;
			this.uiImagePointer.setSize(width, num);
			this.uiPointerButton.setSize(this.uiImagePointer.getWidth(), this.uiImagePointer.getHeight());
		}
		public override void setPosition(int _x, int _y)
		{
			base.setPosition(_x, _y);
			this.uiBackButton.setPosition(this.x, this.y);
			this.setPointerPosition();
		}
		protected override void updateNormal()
		{
			// Drag path: the new Y is the resting Y plus the drag distance, clamped to the track's
			// full height. It is then converted both to the nearest step and to a fraction.
			if (this.uiPointerButton.getDraggingFlag())
			{
				int num = this.y;
				if (this.enableVerticalFlag)
				{
					num = this.nonDraggingLastPointerY + this.uiPointerButton.getDragY();
					num = this.checkVirticalLimit(num);
					this.pointerValueY = this.getPointerValueFromPointerPos(num);
					this.pointerValueYFloat = this.getPointerValueFromPointerPosFloat(num);
				}
				// Drawn from the fraction, so the pointer follows the drag continuously instead of
				// snapping to steps.
				this.setPointerPosition();
			}
			else
			{
				if (this.uiBackButton.getPushedFlag())
				{
					int pointerY = this.uiBackButton.getPointerY();
					if (this.enableVerticalFlag)
					{
						int num2;
						// The direction depends on whether the tap's Y is smaller or larger than
						// the pointer's centre Y.
						if (pointerY < this.uiImagePointer.getY())
						{
							num2 = -1;
						}
						else
						{
							num2 = 1;
						}
						// Tapping the track moves one step toward the tap. The integer value and
						// the fraction are both updated.
						this.setVirticalPos(this.pointerValueY + num2);
					}
					this.setPointerPosition();
				}
				// Recorded only while not dragging, so a drag is measured from where the pointer
				// rested when it began.
				this.nonDraggingLastPointerY = this.uiPointerButton.getY();
			}
			this.getCurrentValue();
		}
		public void setVisibleRange(int _visibleRange, int _rowMax)
		{
			this.visibleRange = _visibleRange;
			this.rowMax = _rowMax;
			int num = _rowMax - _visibleRange;
			// Step count is rowMax - visibleRange + 1. For example, 20 rows with 5 visible gives
			// 16 positions. A result of 0 or less disables vertical control and keeps the previous
			// maximum.
			this.setMaxRangeVirtical(num + 1);
		}
		private void setMaxRangeVirtical(int _max)
		{
			// Zero or fewer steps disables dragging and tapping but still resizes the pointer.
			if (_max <= 0)
			{
				this.enableVerticalFlag = false;
			}
			else
			{
				this.enableVerticalFlag = true;
				this.virticalValueMax = _max;
			}
			this.setPointerSize();
		}
		public int getVirticalLevelMax()
		{
			return this.virticalValueMax;
		}
		/// <summary>
		/// Pointer X measured from the bar's left edge, as a fraction of the width.
		/// </summary>
		public float getCurrentValue()
		{
			float num = this.uiImagePointer.getX() - (this.x - this.width / 2);
			num /= width;
			return num;
		}
		public bool getDraggingFlag()
		{
			return this.uiPointerButton.getDraggingFlag();
		}
		public float getCurrentValueVirtical()
		{
			return pointerValueY;
		}
		public float getCurrentValueVirticalFloat()
		{
			return this.pointerValueYFloat;
		}
		/// <summary>
		/// Clamps to 0..virticalValueMax-1 and derives the fraction: step 3 of 16 gives 3/15 = 0.2.
		/// With a single step the fraction is 0.
		/// </summary>
		public void setVirticalPos(int _virticalValue)
		{
			if (_virticalValue < 0)
			{
				_virticalValue = 0;
			}
			if (_virticalValue >= this.virticalValueMax)
			{
				_virticalValue = this.virticalValueMax - 1;
			}
			this.pointerValueY = _virticalValue;
			if (this.pointerValueY < 0)
			{
				this.pointerValueY = 0;
			}
			this.pointerValueYFloat = (this.virticalValueMax > 1) ? (pointerValueY / (float)(this.virticalValueMax - 1)) : 0f;
			this.setPointerPosition();
		}
		/// <summary>
		/// Stores the fraction only. The pointer moves at the next setPointerPosition, for example
		/// on setPosition or a drag.
		/// </summary>
		public void setVirticalPosFloat(float _percentage)
		{
			this.pointerValueYFloat = _percentage;
		}
		private void setPointerPosition(int pointerX, int pointerY)
		{
			this.uiImagePointer.setPosition(pointerX, pointerY);
			this.uiPointerButton.setPosition(pointerX, pointerY);
		}
		private int checkHorizonalLimit(int newPointerX)
		{
			int result = newPointerX;
			int num = this.getX() - this.getWidth() / 2;
			int num2 = this.getX() + this.getWidth() / 2;
			if (result < num)
			{
				result = num;
			}
			else if (result > num2)
			{
				result = num2;
			}
			return result;
		}
		private int checkVirticalLimit(int newPointerY)
		{
			int result = newPointerY;
			int num = this.getY() - this.getHeight() / 2;
			int num2 = this.getY() + this.getHeight() / 2;
			if (result < num)
			{
				result = num;
			}
			else if (result > num2)
			{
				result = num2;
			}
			return result;
		}
		private void setPointerPosition()
		{
			int eachPointerPositionY = this.getEachPointerPositionY(this.pointerValueYFloat);
			this.setPointerPosition(this.x, eachPointerPositionY);
		}
		/// <summary>
		/// Pixel centre of step posY. The travel is the height minus the pointer height, split into
		/// virticalValueMax-1 gaps. With height 200, a 50 px pointer and 16 steps, the gap is 10,
		/// step 0 sits at y-75 and step 15 at y+75.
		/// </summary>
		private int getEachPointerPositionY(int posY)
		{
			int num = this.height - this.uiImagePointer.getHeight();
			int num2 = this.virticalValueMax - 1;
			if (num2 < 1)
			{
				num2 = 1;
			}
			int num3 = (int)(posY * (num / (float)num2));
			return num3 + (this.y - this.height / 2 + this.uiImagePointer.getHeight() / 2);
		}
		/// <summary>
		/// Interpolates between the first and last step centres by pointerValueYFloat.
		/// </summary>
		private int getEachPointerPositionY(float posYFloat)
		{
			int eachPointerPositionY = this.getEachPointerPositionY(0);
			int eachPointerPositionY2 = this.getEachPointerPositionY(this.virticalValueMax - 1);
			int num = eachPointerPositionY2 - eachPointerPositionY;
			return (int)(num * this.pointerValueYFloat / 1f) + eachPointerPositionY;
		}
		/// <summary>
		/// Finds the nearest step by linear scan. On a tie the lower step wins because the
		/// comparison is strict.
		/// </summary>
		private int getPointerValueFromPointerPos(int positionY)
		{
			int result = 0;
			int num = 2147483647;
			for (int i = 0; i < this.virticalValueMax; i++)
			{
				int num2 = this.getEachPointerPositionY(i);
				int num3 = MathHelper.Abs(num2 - positionY);
				if (num3 < num)
				{
					result = i;
					num = num3;
				}
			}
			return result;
		}
		/// <summary>
		/// Inverse of the interpolation, clamped to 0..1. With steps at y-75 and y+75, a position
		/// at y gives 0.5.
		/// </summary>
		private float getPointerValueFromPointerPosFloat(int positionY)
		{
			int eachPointerPositionY = this.getEachPointerPositionY(0);
			int eachPointerPositionY2 = this.getEachPointerPositionY(this.virticalValueMax - 1);
			int num = eachPointerPositionY2 - eachPointerPositionY;
			// When the first and last steps coincide, the fraction is 0.
			float num2 = (num == 0) ? 0f : ((positionY - eachPointerPositionY) / (float)num);
			if (num2 < 0f)
			{
				num2 = 0f;
			}
			else if (num2 > 1f)
			{
				num2 = 1f;
			}
			return num2;
		}
	}
}
