/*
 * Loads the roulette's win, lose and spin-start effects and plays them on the UI layer of a given
 * canvas. Load starts loading every effect, and IsLoadEnd must report true before PlayEffect is
 * called, since playing reads the loaded resource. Only the most recently played effect is
 * tracked, so StopEffect and Destroy affect that one alone.
 */
using UnityEngine;

namespace Briletro
{
	public class RouletteEffectManager
	{
		/// <summary>
		/// エフェクトの種類
		/// </summary>
		public enum EffectID
		{
			Win,
			Lose,
			SpinStart,
			/// <summary>
			/// Count of effects, not a playable effect; it sizes the resource array.
			/// </summary>
			Num,
		}
		
		private UICanvas _uiCanvas;
	
		private IEffect _effectObject;
		
		private IResource[] _effectRes = new IResource[(int)EffectID.Num];
		
        public RouletteEffectManager(UICanvas uiCanvas)
        {
			_uiCanvas = uiCanvas;
        }

		public void Load()
		{
			for (int i = 0; i < (int)EffectID.Num; i++)
			{
				// Resources are numbered from 1, so Win loads system_casino_1, Lose 2 and
				// SpinStart 3; reordering the enum changes which file each effect uses.
				_effectRes[i] = ResourceManager.Load("effects/system_casino_" + (i + 1).ToString());
			}
		}

		public bool IsLoadEnd()
		{
			for (int i = 0; i < (int)EffectID.Num; i++)
			{
				// Must follow Load; before it, the array slots are null.
				if (!_effectRes[i].IsReady())
				{
					return false;
				}
			}

			return true;
		}
        
        public void Destroy()
		{
			if (_effectObject != null)
			{
				EffectManager.DestroyEffect(_effectObject);
				_effectObject = null;
			}

			for (int i = 0; i < _effectRes.Length; i++)
			{
				if (_effectRes[i] != null)
				{
					ResourceManager.UnloadImmidiate(_effectRes[i]);
					_effectRes[i] = null;
				}
			}
		}
		
		/// <summary>
		/// エフェクトを再生する
		/// </summary>
		/// <param name="id">エフェクトのID</param>
		public void PlayEffect(EffectID id)
		{
			// Effects do not loop and destroy themselves when done; playing again replaces the
			// held reference without stopping the earlier effect.
			_effectObject = EffectManager.CreateEffect(_effectRes[(int)id].GetResource());
			_effectObject.SetLayer(5);
			_effectObject.SetOrderInLayer(_uiCanvas.getOrderInLayer());
			_effectObject.SetLoop(false);
			_effectObject.SetAutoDestroy(true);
			switch (id)
			{
			case EffectID.Win:
				_effectObject.selfTransform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				break;
			// Lose is turned half a turn about Y and stretched wider than tall here, while the
			// callback overload keeps Lose at its default transform.
			case EffectID.Lose:
				_effectObject.selfTransform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
				_effectObject.selfTransform.localScale = new Vector3(3.0f,2.0f,1.0f);
				break;
			case EffectID.SpinStart:
				_effectObject.selfTransform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
				_effectObject.selfTransform.localScale = new Vector3(2.0f,2.0f,2.0f);
				break;
			}
		}
        
		/// <summary>
		/// エフェクトを再生する
		/// </summary>
		/// <param name="id">エフェクトのID</param>
		/// <param name="callback">再生終了時に呼ばれるコールバック</param>
		public void PlayEffect(EffectID id, EffectFinishedCallback callback)
		{
			_effectObject = EffectManager.CreateEffect(_effectRes[(int)id].GetResource());
			_effectObject.SetLayer(5);
			_effectObject.SetOrderInLayer(_uiCanvas.getOrderInLayer());
			_effectObject.SetLoop(false);
			_effectObject.SetAutoDestroy(true);
			_effectObject.EffectFinished = callback;
			switch (id)
			{
			case EffectID.Win:
				_effectObject.selfTransform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				break;
			case EffectID.Lose:
				break;
			case EffectID.SpinStart:
				_effectObject.selfTransform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
				_effectObject.selfTransform.localScale = new Vector3(2.0f,2.0f,2.0f);
				break;
			}
		}
        
        public void StopEffect()
		{
			EffectManager.DestroyEffect(_effectObject);
			_effectObject = null;
		}
    }
}
