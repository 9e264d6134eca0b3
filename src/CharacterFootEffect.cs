/*
 * Plays footstep sound and visuals on a repeating timer. Each time the countdown crosses zero,
 * UpdateFootEffect plays the map's foot ambient sound, one foot effect and one footprint at the
 * character's position. The effects are taken in turn from two small pools, with 2 and 4 slots.
 * Each slot is created on first use through MapManager and then reused, and DestroyFootEffect
 * releases them all.
 */
using System;
namespace Briletro
{
	public class CharacterFootEffect
	{
		private Character _chara;
		private bool _footEffectEnabled;
		private float _footEffectTime;
		private float _footEffectPulseTime;
		private int _footEffectIndex;
		private int _footPrintIndex;
		private IEffect[] _footEffects = new IEffect[2];
		private IEffect[] _footPrints = new IEffect[4];
		public CharacterFootEffect(Character chara)
		{
			this._chara = chara;
		}
		public void DestroyFootEffect()
		{
			for (int i = 0; i < this._footEffects.Length; i++)
			{
				IEffect effect = this._footEffects[i];
				if (effect != null)
				{
					EffectManager.DestroyEffect(effect);
					this._footEffects[i] = null;
				}
			}
			for (int j = 0; j < this._footPrints.Length; j++)
			{
				IEffect effect2 = this._footPrints[j];
				if (effect2 != null)
				{
					EffectManager.DestroyEffect(effect2);
					this._footPrints[j] = null;
				}
			}
		}
		public void UpdateFootEffect(float deltaTime)
		{
			if (!this._footEffectEnabled)
			{
				return;
			}
			// A time of zero or less never counts down, so the timer starts only after
			// SetFootEffectTime sets a positive value. When it crosses zero, the pulse time is
			// added until the value is positive again, which keeps the rhythm. For example, time
			// 0.1, delta 0.25 and pulse 0.4 give −0.15, then 0.25.
			if (this._footEffectTime > 0f)
			{
				this._footEffectTime -= deltaTime;
				if (this._footEffectTime <= 0f)
				{
					while (this._footEffectTime <= 0f)
					{
						this._footEffectTime += this._footEffectPulseTime;
					}
					SoundManager.PlayAmbient(MapManager.GetInstance().footAmbientId);
					this.PlayFootEffect();
					this.PlayFootPrint();
				}
			}
		}
		public void SetFootEffectEnabled(bool b)
		{
			this._footEffectEnabled = b;
		}
		public bool IsFootEffectEnabled()
		{
			return this._footEffectEnabled;
		}
		public void SetFootEffectTime(float t)
		{
			this._footEffectTime = t;
		}
		public void SetFootEffectPulseTime(float t)
		{
			this._footEffectPulseTime = t;
		}
		public void PlayFootEffect()
		{
			// DontDestroyOnLoad keeps the pooled effects alive across scene loads, so only
			// DestroyFootEffect frees them. A finished effect disables itself rather than being
			// destroyed, which leaves it ready for reuse.
			IEffect effect = this._footEffects[this._footEffectIndex];
			if (effect == null)
			{
				effect = MapManager.GetInstance().CreateFootEffect();
				if (effect == null)
				{
					return;
				}
				UnityEngine.Object.DontDestroyOnLoad(effect.gameObject);
				effect.EffectFinished = delegate(IEffect effect2)
				{
					effect2.SetEnabled(false);
				};
				this._footEffects[this._footEffectIndex] = effect;
			}
			effect.selfTransform.localPosition = this._chara.Position;
			effect.SetEnabled(true);
			effect.Play();
			// Masking with 1 cycles the index through 0 and 1 over the two slots, and
			// PlayFootPrint masks with 3 for its four slots. This works only because both pool
			// sizes are powers of two.
			this._footEffectIndex = (this._footEffectIndex + 1 & 1);
		}
		public void PlayFootPrint()
		{
			IEffect effect = this._footPrints[this._footPrintIndex];
			if (effect == null)
			{
				effect = MapManager.GetInstance().CreateFootPrintEffect();
				if (effect == null)
				{
					return;
				}
				UnityEngine.Object.DontDestroyOnLoad(effect.gameObject);
				effect.EffectFinished = delegate(IEffect effect2)
				{
					effect2.SetEnabled(false);
				};
				this._footPrints[this._footPrintIndex] = effect;
			}
			effect.selfTransform.localRotation = this._chara.Rotation;
			effect.selfTransform.localPosition = this._chara.Position;
			effect.SetEnabled(true);
			effect.Play();
			this._footPrintIndex = (this._footPrintIndex + 1 & 3);
		}
	}
}
