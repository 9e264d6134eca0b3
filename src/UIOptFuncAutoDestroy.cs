/*
 * Ends a UI element after a set lifetime: on each update, once the element's passed time reaches
 * lifeTime, it is either suspended or marked for destruction, depending on the chosen mode.
 */
using UnityEngine;

namespace Briletro
{
    public class UIOptFuncAutoDestroy : UIOptFuncBase
    {
		public enum AFTERLIFETIME_MODE
		{
			SUSPEND = 0,
			DESTROY
		}

		/// <summary>
		/// -1 is the no-limit marker, so the element never expires until setLifeTime runs.
		/// </summary>
		float lifeTime = -1f;
		AFTERLIFETIME_MODE afterLifeTimeMode = AFTERLIFETIME_MODE.SUSPEND;

        public UIOptFuncAutoDestroy( UIBase _uiBase) : base( _uiBase)
        {
        }

        public override void calledFromInstantiateAndResume()
        {
        }
        public override void calledFromUpdate()
        {
			// The check is skipped while the element is suspended, so SUSPEND mode acts once
			// instead of on every frame.
			if( uiBase.getSuspendFlag())
			{
				return;
			}

			if( lifeTime != -1f && uiBase.getPassedTime() >= lifeTime)
			{
				if( afterLifeTimeMode == AFTERLIFETIME_MODE.SUSPEND)
				{
					uiBase.setSuspend();
				}
				else if( afterLifeTimeMode == AFTERLIFETIME_MODE.DESTROY)
				{
					uiBase.setDestroy();
				}
			}
        }

        // ライフタイムを設定
        // 設定しなければ無期限、
        // 経過後は_afterLifeTimeModeに従って停止または破棄する
        public void setLifeTime( float _lifeTime, AFTERLIFETIME_MODE _afterLifeTimeMode)
        {
            lifeTime = _lifeTime;
            afterLifeTimeMode = _afterLifeTimeMode;
        }
    }
}
