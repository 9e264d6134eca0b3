/*
 * After each movement step, sets the element's alpha to the share of totalDistance still
 * remaining, fading from 1 toward 0 on arrival.
 */
using UnityEngine;

/**
 * àÍíË‘¨ïb-ìÆÇ±Ç§ÉJÉâÅ[ÇìÆ
 */
namespace Briletro {
	public class UIOptFuncMovableTimeBaseAlpha : UIOptFuncMovableTimeBase {
		public UIOptFuncMovableTimeBaseAlpha( UIBase _uiBase ) : base( _uiBase ){
		}

		/**
		 * íÜÇ≈ëºÇ©ÇÁójÇ»Ç¢ÇÊÇ§Ç…ä˘êßëO
		 */
		public override void calledFromUpdate(){
			base.calledFromUpdate();

			int x = destinationX - (int)floatX;
			int y = destinationY - (int)floatY;

			int absX = MathHelper.Abs( x );
			int absY = MathHelper.Abs( y );

			float distance = Mathf.Sqrt(absX * absX + absY * absY);
			// E.g. 25 left of 100 gives 0.25.
			float rate = (distance)/totalDistance;

			uiBase.setAlphaColor(rate);
		}
	}
}
