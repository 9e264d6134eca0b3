/*
 * Makes a UI element pulse its alpha as a triangle wave between a minimum and a maximum, driven by
 * the elapsed time read through uiBase.getCanvasManager() on each update.
 */
using UnityEngine;

namespace Briletro
{
    public class UIOptFuncAlphaAnime : UIOptFuncBase{
        private const float ALPHA_MAX_DEFAULT = 1.0f;
        private const int ANIMATION_FREQUENCY_SPEED_DEFAULT = 2000;

		float				alphaMax = ALPHA_MAX_DEFAULT;
        float				alphaMin;
        int					animationFrequencySpeed = ANIMATION_FREQUENCY_SPEED_DEFAULT;
        int					createdTime;

        public UIOptFuncAlphaAnime( UIBase _uiBase) : base( _uiBase)
        {
        }

        public void setAlphaRange( float min, float max)
        {
            alphaMin = min;
            alphaMax = max;
            // Resets the phase so the wave starts at alphaMin from this moment.
            createdTime = uiBase.getCanvasManager().getElapsedTime();
        }

        // 点滅周期の変更
        public void setAnimationSpeed( int frequencyMilliSeconds)
        {
            // A value of 0 makes the integer remainder in calledFromUpdate throw
            // DivideByZeroException.
            animationFrequencySpeed = frequencyMilliSeconds;
        }

        public override void calledFromInstantiateAndResume()
        {
        }
        /// <summary>
        /// With a 2000 ms period, 500 ms gives 0.5, 1000 ms gives 1, and 1500 ms gives 1.5, which
        /// folds to 0.5, so alpha rises and then falls once per period before being scaled into the
        /// min..max range.
        /// </summary>
        public override void calledFromUpdate()
        {
            // createdTimeをゼロとした相対時間
            var relativeTime = uiBase.getCanvasManager().getElapsedTime() - createdTime;

            // 相対時間を点滅周期で割った余りを計算
            var timeRemainder = relativeTime % animationFrequencySpeed;
            // 点滅周期で割って、0～2の値になるように調整
            var alphaValue = timeRemainder / (float)animationFrequencySpeed * 2.0f;
            
            // 上の計算式だと0～2という推移になるので0～1～0になるような算出式に修正
            if( alphaValue > 1.0f) alphaValue = 1.0f - (alphaValue - 1.0f);
            
            // 上の計算式だと0～1の値が帰ってくるので、最小&最大値を考慮する
            var alpha = alphaValue * (alphaMax - alphaMin) + alphaMin;
            
            // 計算したα値をＵＩに渡す
            uiBase.setAlphaColor( alpha);
        }
    }
}
