/*
 * Turns a hit area and a separate image into a press-and-hold button. updateNormal polls the hit
 * area every frame and forwards double clicks to their own callback. A press fires the click
 * callback once; if the press is held past a start delay, it fires again at a fixed interval. The
 * SetImage and SetCol methods position and size the image and the hit area independently.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class UIRepeatButton : UIBase
	{
		public delegate void ClickCallback();
		public delegate void DoubleClickCallback();
		private UIWrapButton button;
		private UIWrapImage image;
		private float clickTimer;
		private float clickInterval;
		private float repeatStartTimer;
		private float repeatStartInterval;
		private UIRepeatButton.ClickCallback onClick;
		private UIRepeatButton.DoubleClickCallback onDoubleClick;
		/// <summary>
		/// Resetting clickTimer makes the first repeat fire on the frame the start delay runs out.
		/// </summary>
		public float ClickInterval
		{
			set
			{
				this.clickInterval = value;
				this.clickTimer = 0f;
			}
		}
		public float RepeatStartInterval
		{
			set
			{
				this.repeatStartInterval = value;
			}
		}
		public UIRepeatButton.ClickCallback OnClick
		{
			set
			{
				this.onClick = value;
			}
		}
		public UIRepeatButton.DoubleClickCallback OnDoubleClick
		{
			set
			{
				this.onDoubleClick = value;
			}
		}
		public UIRepeatButton(UICanvas _canvas) : base(_canvas)
		{
			this.button = new UIWrapButton(this.uiCanvas);
			this.image = new UIWrapImage(this.uiCanvas);
		}
		protected override void createObjects()
		{
			this.addOptionalUIAndInstantiate(this.button);
			this.addOptionalUIAndInstantiate(this.image);
		}
		/// <summary>
		/// Both callbacks are invoked directly, so both must be assigned before the button is
		/// pressed.
		/// </summary>
		protected override void updateNormal()
		{
			this.UpdateRepeatPush();
			this.CheckDoubleClick();
		}
		/// <summary>
		/// Example with start delay 0.5 and interval 0.1: a click fires on the first held frame,
		/// while repeatStartTimer still equals the start interval. Another fires once 0.5 s have
		/// been subtracted, then one every 0.1 s. Releasing restores both timers.
		/// </summary>
		private void UpdateRepeatPush()
		{
			if (this.button.getPushingFlag())
			{
				if (this.repeatStartTimer <= 0f)
				{
					this.clickTimer -= Time.deltaTime;
					if (this.clickTimer <= 0f)
					{
						this.onClick();
						this.clickTimer = this.clickInterval;
					}
				}
				else
				{
					if (this.repeatStartTimer == this.repeatStartInterval)
					{
						this.onClick();
					}
					this.repeatStartTimer -= Time.deltaTime;
				}
			}
			else
			{
				this.repeatStartTimer = this.repeatStartInterval;
				this.clickTimer = 0f;
			}
		}
		private void CheckDoubleClick()
		{
			if (this.button.getDoubleClick())
			{
				this.onDoubleClick();
			}
		}
		public void SetImage(UnityEngine.Object _tex)
		{
			this.image.setImage(_tex);
		}
		public void SetImageUV(int _u, int _v, int _width, int _height)
		{
			this.image.setUVPixel(_u, _v, _width, _height);
		}
		public void SetImagePos(int _x, int _y)
		{
			this.image.setPosition(_x, _y);
		}
		public void SetImageSize(int _width, int _height)
		{
			this.image.setSize(_width, _height);
		}
		public Vector2 GetImageSize()
		{
			return new Vector2(this.image.getWidth(), this.image.getHeight());
		}
		public void SetColPos(int _x, int _y)
		{
			this.button.setPosition(_x, _y);
		}
		public void SetColSize(int _width, int _height)
		{
			this.button.setSize(_width, _height);
		}
		public Vector2 GetColSize()
		{
			return new Vector2(this.button.getWidth(), this.button.getHeight());
		}
	}
}
