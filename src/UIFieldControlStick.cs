namespace Briletro
{
	/// <summary>
	/// The on-screen stick shown while the field is dragged: a ring where the drag began and a
	/// knob toward the finger, kept inside the ring. Positions come in screen pixels.
	/// </summary>
	public class UIFieldControlStick : UIBase
	{
		private const int RING_SIZE = 160;
		private const int KNOB_SIZE = 64;

		private UIWrapImage uiRing;
		private UIWrapImage uiKnob;

		public UIFieldControlStick(UICanvas _uiCanvas) : base(_uiCanvas)
		{
		}

		protected override void createObjects()
		{
			uiRing = new UIWrapImage(uiCanvas);
			addOptionalUIAndInstantiate(uiRing);
			uiRing.setSize(RING_SIZE, RING_SIZE);
			uiRing.setAlphaColor(UIGlobal.ALPHA_50);
			uiKnob = new UIWrapImage(uiCanvas);
			addOptionalUIAndInstantiate(uiKnob);
			uiKnob.setSize(KNOB_SIZE, KNOB_SIZE);
			uiKnob.setAlphaColor(UIGlobal.ALPHA_75);
		}

		public void startDrag(int startX, int startY, int currentX, int currentY)
		{
			UICoordinateSystem coords = uiCanvas.getCoords();
			int ringX = coords.convertFromActualScreenX(startX);
			int ringY = coords.convertFromActualScreenY(startY);
			int dx = coords.convertFromActualScreenX(currentX) - ringX;
			int dy = coords.convertFromActualScreenY(currentY) - ringY;
			float length = UnityEngine.Mathf.Sqrt(dx * dx + dy * dy);
			float limit = (RING_SIZE - KNOB_SIZE) / 2;
			if (length > limit)
			{
				dx = (int)(dx * limit / length);
				dy = (int)(dy * limit / length);
			}
			if (getSuspendFlag()) resume();
			uiRing.setPosition(ringX, ringY);
			uiKnob.setPosition(ringX + dx, ringY + dy);
		}

		public void endDrag()
		{
			if (objectsCreatedFlag && !getSuspendFlag()) setSuspendImmediately();
		}
	}
}
