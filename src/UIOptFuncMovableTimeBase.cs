/*
 * Moves a UI element toward a destination, scaling speed by elapsed time so that values count per
 * 60th of a second, with optional acceleration, a speed cap and braking. The setters configure the
 * motion, setDestinationPosition restarts it, and calledFromUpdate advances it each frame through
 * the inherited destination, totalDistance and moving flag, keeping a float position beside the
 * integer one.
 */
using UnityEngine;

/**
 * àÍíË‘¨ïbÇ≈ìÆÇ≠ópê›íueBÇﬂé°‚Á‚÷èôópÇ…ê∂Ç‹ÇÍïœÇÌÇ¡ÇΩ
 * çƒÇ‡ÇﬂÇÃàÈé–ÇÃÇΩÇﬂÇÃÉNÉâÉXÅB
 */
namespace Briletro {
	public class UIOptFuncMovableTimeBase : UIOptFuncMovable {
		// Ç±Ç¡ÇøÇégÇ§ê›íu
		private float accelerationSpeed = 0.0f;		// â¡ë¨ìx
		/// <summary>
		/// Distance travelled when the speed first hit maxSpeed, or -1 before that; braking waits
		/// until less than this remains, so slowing down mirrors the speed-up.
		/// </summary>
		private float acceleratedDistance = 0.0f;	// â¡ë¨ÇµÇΩãóó£

		private float startSpeed = 0.0f;			// üÇóÕäJénéûÇÃë¨Ç≥

		private float currentSpeed = 0.0f;			// åªç›ÇÃë¨êx

		/// <summary>
		/// -1 means no cap.
		/// </summary>
		private float maxSpeed = -1.0f;				// ç≈ë¨ë¨ìx

		private bool breakFlag;						// ÉuÉåÅ[ÉLílÇégÇ§ÇÃÇ©Ç«Ç§Ç©

		protected float floatX;						// ’ºê⁄ìÆÇ©ÇπÇÈÇÊÇ§Ç…è¨êîÇ…ÇµÇƒÇ®Ç≠
		protected float floatY = 0;

		/// <summary>
		/// Integer position at the end of the last update; a mismatch means something else moved
		/// the element, and the float position is resynced from it.
		/// </summary>
		private int backupX = 0;					// à·Ç§ílÇ™ì¸óÕÇ≥ÇÍÇΩÇ∆Ç´ópÇÃóöÇﬂ
		private int backupY = 0;

		public UIOptFuncMovableTimeBase( UIBase _uiBase ) : base( _uiBase ){
		}

		/**
		 * instantiateÇ‹ÇΩÇÕresumeÇ≥ÇÍÉwÉãÉpÅ[ÇÃèàóùÇ™åƒÇŒÇÍÇΩÇ∆Ç´Ç…é©ï™ÇÕÇ«Ç§Ç∑ÇÍÇŒÇÊÇ¢ÇÃÇ©ÇÃÉRÅ[ÉãÉoÉbÉNÉÅÉ\ÉbÉh
		 */
		public override void calledFromInstantiateAndResume(){
		}

		/**
		 * ÉZÉbÉgîpé~
		 */
		public override void setDestinationPosition(int _x,int _y){
			base.setDestinationPosition( _x, _y );
			// Restarts the speed profile for each new trip: cap not yet reached and speed back to
			// the start value.
			acceleratedDistance = -1.0f;
			currentSpeed = startSpeed;
		}

		public void setAccelerationTimeBase( float _acceleration ){
			accelerationSpeed = _acceleration;
		}

		public void setMaxSpeed( float _maxSpeed ){
			maxSpeed = _maxSpeed;
		}

		public void setBrakeFlag( bool _flag ){
			breakFlag = _flag;
		}


		public void setMoveSpeedTimeBase(float _speed){
			currentSpeed = _speed;
			startSpeed = _speed;
		}

		/**
		 * íÜÇ≈ëºÇ©ÇÁójÇ»Ç¢ÇÊÇ§Ç…ä˘êßëO
		 */
		public override void calledFromUpdate(){
			base.calledFromUpdate();
			if( backupX != uiBase.getX() ){
				backupX = uiBase.getX();
				floatX = uiBase.getX();
			}
			if( backupY != uiBase.getY() ){
				backupY = uiBase.getY();
				floatY = uiBase.getY();
			}

			if( movingToDestinationPositionFlag ){
				// At 30 fps deltaTime is about 0.0333, so m is 2 and each per-frame rate counts
				// twice.
				float m = Time.deltaTime * 60.0f;

				float speed;

				if(accelerationSpeed != 0.0f) {
					float nowSpeed = currentSpeed;

					int x = destinationX - (int)floatX;
					int y = destinationY - (int)floatY;

					int absX = MathHelper.Abs( x );
					int absY = MathHelper.Abs( y );

					float distance = Mathf.Sqrt(absX * absX + absY * absY);

					if( breakFlag ){
						if( distance >= totalDistance/2.0f ){
							currentSpeed += accelerationSpeed*m;
						}else if( acceleratedDistance == -1.0f || distance < acceleratedDistance ){
							currentSpeed -= accelerationSpeed*m;
						}
					}else{
						currentSpeed += accelerationSpeed*m;
					}

					if( maxSpeed != -1.0f && currentSpeed > maxSpeed ){
						currentSpeed = maxSpeed;
						if( acceleratedDistance == -1.0f ){
							// E.g. totalDistance 100 with 80 remaining when the cap is hit gives
							// 20, so braking begins once under 20 remains.
							acceleratedDistance = totalDistance - distance;
						}
					}

					// Averaging old and new speed makes this frame's step the trapezoid under the
					// changing speed.
					speed = (nowSpeed + currentSpeed)/2.0f;
				}else{
					speed = currentSpeed;
				}

				float movingDistance = speed * m;

				int moveX = destinationX - (int)floatX;
				int moveY = destinationY - (int)floatY;
				Vector2 moveVector = new Vector2(moveX,moveY);
				float sqrMagnitude = moveVector.sqrMagnitude;

				moveVector.Normalize();
				moveVector *= movingDistance;

				// Squared lengths avoid a square root; if this step reaches or passes the target,
				// snap to it exactly and end the move.
				if( sqrMagnitude <= movingDistance * movingDistance ){
					uiBase.setPosition(destinationX,destinationY);
					movingToDestinationPositionFlag = false;
				}else{
					floatX += moveVector.x;
					floatY += moveVector.y;
					uiBase.setPosition((int)floatX,(int)floatY);
				}
			}

			backupX = uiBase.getX();
			backupY = uiBase.getY();
		}

		public bool getArrivedFlag(){
			if( movingToDestinationPositionFlag ){
				return false;
			}else{
				return true;
			}
		}
	}
}
