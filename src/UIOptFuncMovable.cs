/*
 * Holds a movement target for a UI element; movingToDestinationPositionFlag stays true until
 * cancelMoving or subclass code clears it. When auto-repeat is on, this base restarts the trip
 * from a fixed start point.
 */
using UnityEngine;

namespace Briletro
{
	public abstract class UIOptFuncMovable : UIOptFuncBase
	{
		protected int destinationX;
		protected int destinationY;
		protected bool movingToDestinationPositionFlag;
		protected float totalDistance;

		bool	autoRepeatFlag;
		int		repeatStartPositionX;
		int		repeatStartPositionY;

		public UIOptFuncMovable( UIBase _uiBase) : base( _uiBase)
		{
		}

		public virtual void setDestinationPosition( int _x, int _y)
		{
			destinationX = _x;
			destinationY = _y;
			movingToDestinationPositionFlag = true;

			int X = destinationX - uiBase.getX();
			int Y = destinationY - uiBase.getY();
			int absX = MathHelper.Abs( X);
			int absY = MathHelper.Abs( Y);
			// Straight-line distance from the current position, so moving from (0,0) to (30,40)
			// gives 50.
			totalDistance = Mathf.Sqrt((absX * absX) + (absY * absY));
		}
		public override void calledFromUpdate()
		{
			if( autoRepeatFlag)
			{
				if( getEndMovingFlag())
				{
					// On arrival it jumps back to the repeat start and targets the same
					// destination again, which also recomputes totalDistance.
					uiBase.setPosition( repeatStartPositionX, repeatStartPositionY);
					setDestinationPosition( destinationX, destinationY);
				}
			}
		}
		public void cancelMoving()
		{
			movingToDestinationPositionFlag = false;
		}
		public bool getEndMovingFlag()
		{
			return ( movingToDestinationPositionFlag == false);
		}
		public void setAutoRepeat( bool _flag)
		{
			autoRepeatFlag = _flag;
		}
		public void setAutoRepeatPosition( int _x, int _y)
		{
			repeatStartPositionX = _x;
			repeatStartPositionY = _y;
		}
	}
}
