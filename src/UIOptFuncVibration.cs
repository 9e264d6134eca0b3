/*
 * Shakes a UI element for a set time: startVibration records the start and duration, and each
 * calledFromUpdate while active applies a random or fixed offset through setPosition, then hands
 * the pre-shake coordinates back via setX and setY. When the time runs out the flag clears and the
 * position is set without offset; the current offset stays readable and resets to zero while idle.
 */
using UnityEngine;

/**
 * êUìÆópÇÃä÷êîåQÉäÉvÉãÉTÉCÉgÉRÅ[Éh
 */
namespace Briletro {
	public class UIOptFuncVibration : UIOptFuncBase{
		/// <summary>
		/// Random offsets fall in [-strength, strength), since the int overload of Random.Range
		/// excludes its maximum; 3 gives -3 to 2.
		/// </summary>
		private int vibrationStrength = 3;	// êUìÆÇÃã≠Ç≥ÅiâÊñ ÇSéÊµÇ≈Ç‹ÇµÒÇ‚Ç≈ÇÈÇ±Ç∆Ç™ëÂê∏Ç»Ç±Ç∆Ç™ò_Ç¢Ç≠Ç”ÇÒÇﬂÅj

		private float vibrationStartTime = 0.0f;			// êUìÆÇµèoÇµÇΩéûä‘
		private float vibrationTime = 0.0f;					// êUìÆÇµÇƒÇ¢ÇÈéûä‘

		private bool vibratingFlag = false;					// êUìÆÇµÇƒÇ¢ÇÈÇ©Ç«Ç§Ç©
		private int vibratingX = 0;							// êUìÆÇµÇƒÇ¢ÇÈXç¿ïWÅi å„édÇ‚Ç»Ç±Ç∆Ç‚ÇÈÇ©Ç‡Çµ ÇÍÇÐÇﬂÅj
		private int vibratingY = 0;							// êUìÆÇµÇƒÇ¢ÇÈYç¿ïWÅi å„édÇ‚Ç»Ç±Ç∆Ç‚ÇÈÇ©Ç‡Çµ ÇÍÇÐÇﬂÅ@)

		private bool fixedVibrationFlag = false;			// êUìÆÇÃå¸Ç´Ç™å≈íËÇ≥ÇÍÇÈÇ©Ç«Ç§Ç©
		private int fixedVibrationX = 0;					// å≈íËêUìÆÇÃXï˚å¸
		private int fixedVibrationY = 0;					// å≈íËêUìÆÇÃYï˚å¸

		public UIOptFuncVibration( UIBase _uiBase ) : base( _uiBase ){
		}

		/**
		 * instantiateÇ‹ÇΩÇÕresumeÇ≥ÇÍÉwÉãÉpÅ[ÇÃèàóùÇ™åƒÇŒÇÍÇΩÇ∆Ç´Ç…é©ï™ÇÕÇ«Ç§Ç∑ÇÍÇŒÇÊÇ¢ÇÃÇ©ÇÃÉRÅ[ÉãÉoÉbÉNÉÅÉ\ÉbÉh
		 */
		public override void calledFromInstantiateAndResume(){
		}

		public void setVibrationStrength(int _vibrationSt){
			vibrationStrength = _vibrationSt;
		}

		/**
		 * êUìÆå¸Ç´Çà·Ç§å¸Ç´Ç…å≈íËÇ≥ÇπÇÈÇ©
		 */
		public void setFixedVibrationFlag(bool _flag){
			fixedVibrationFlag = _flag;
		}

		/**
		 * å≈íËêUìÆÇÃÉJÉEÉìÉ^êUìÆï˚å¸
		 */
		public void setFixedVibrationXY( int _x, int _y ) {
			fixedVibrationX = _x;
			fixedVibrationY = _y;
		}

		/**
		 * íÜÇ≈ëºÇ©ÇÁójÇ»Ç¢ÇÊÇ§Ç…ä˘êßëO
		 */
		public override void calledFromUpdate(){
			// êUìÆ
			if(vibratingFlag){
				int positionBufferX = uiBase.getX();			// egÇÃç¿ïWÇÃóöÇﬂ
				int positionBufferY = uiBase.getY();

				if( fixedVibrationFlag ){
					// å≈íËçËÇËå¸Ç´
					vibratingX = fixedVibrationX;
					vibratingY = fixedVibrationY;
				}else{
					// ÉâÉìÉ_ÉÄçËå¸Ç´
					int strength = vibrationStrength;
					vibratingX = Random.Range(-strength, strength);	// Ç±Ç±Ç‚Ç∑ÇÍÇŒÅ¶Ç±Ç±Ç‚Ç∑ÇÍÇŒÅ¶
					vibratingY = Random.Range(-strength, strength);	// Ç±Ç±Ç‚Ç∑ÇÍÇŒÅ¶Ç±Ç±Ç‚Ç∑ÇÍÇŒÅ¶
				}
				uiBase.setPosition(uiBase.getX() + vibratingX, uiBase.getY() + vibratingY);
				uiBase.setX(positionBufferX);
				uiBase.setY(positionBufferY);

				// Elapsed scaled game time since startVibration.
				float nowTime = Time.time - vibrationStartTime;
				if(nowTime > vibrationTime ){							// êUìÆãLå¿êÿÇÍÅ¶
					vibratingFlag = false;
					// Sets the saved coordinates again with no offset, so the element ends at
					// rest.
					uiBase.setPosition(uiBase.getX(),uiBase.getY());
				}
			}else{
				vibratingX = 0;						// êUìÆó xÇOÇ…ñﬂÇ∑
				vibratingY = 0;						// êUìÆó yÇOÇ…ñﬂÇ∑
			}
		}

		/// <summary>
		/// Calling this while already vibrating just resets the start time and duration.
		/// </summary>
		public void startVibration(float _time){
			vibrationStartTime = Time.time;
			vibrationTime = _time;
			vibratingFlag = true;
		}

		public bool getVibratingFlag(){
			return vibratingFlag;
		}

		public int getVibratingX(){
			return vibratingX;
		}

		public int getVibratingY(){
			return vibratingY;
		}
	 }
}
