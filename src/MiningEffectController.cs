/*
 * Loads two spark effect resources and plays them at given positions, creating one effect instance
 * per type on first use. Load must come before PlayEffect, IsLoad can be polled until loading
 * settles, and Destroy unloads the resources.
 */
namespace Briletro {

public class MiningEffectController {
	public enum EffectType {
		SPARK_1 = 0,
		SPARK_2,
		MAX
	}


	/// <summary>
	/// Both arrays are indexed by EffectType and sized by MAX, so each value below MAX has a slot.
	/// </summary>
	private IResource[] effectResource = null;
	private IEffect[] effect = null;

	public MiningEffectController() {
		effectResource = new IResource[(int)EffectType.MAX];
		effect = new IEffect[(int)EffectType.MAX];
	}

	public void Load() {
		effectResource[(int)EffectType.SPARK_1] = ResourceManager.Load("effects/field_dig_spark_1");
		effectResource[(int)EffectType.SPARK_2] = ResourceManager.Load("effects/field_dig_spark_2");
	}

	public bool IsLoad() {
		for (int i = 0; i < effectResource.Length; ++i) {
			// Returns true while any loaded resource is not yet ready; empty slots count as
			// settled.
			if (effectResource[i] == null || effectResource[i].IsReady() == true) { continue; }
			return true;
		}
		return false;
	}

	public void PlayEffect(EffectType _type, UnityEngine.Vector3 _pos) {
		IResource resource = effectResource[(int)_type];
		if (resource == null || resource.IsReady() == false) {
			return;
		}

		// The instance is cached per type, so later calls move and replay the same effect.
		IEffect inst_effect = effect[(int)_type];
		if (inst_effect == null) {
			inst_effect = EffectManager.CreateEffect(resource.GetResource());
			effect[(int)_type] = inst_effect;
		}

		PlayEffect(inst_effect, _pos);
	}

	public void Destroy() {
		for (int i = 0; i < effectResource.Length; ++i) {
			if (effectResource[i] == null) { continue; }
			ResourceManager.UnloadImmidiate(effectResource[i]);
			effectResource[i] = null;
		}
		effectResource = null;
	}

	private void PlayEffect(IEffect _effect, UnityEngine.Vector3 _pos) {
		_effect.selfTransform.localPosition = _pos;
		_effect.SetEnabled(true);
		_effect.Play();
	}

}

}
