// The marker shown on the housing block being placed or moved.
using UnityEngine;

namespace Briletro
{
	public class HousingSelectedGridEffect
	{
		private GameObject _effect;

		public void LoadResource()
		{
			// The marker is an empty, inactive GameObject; PollingLoadUpdate is true as soon as it
			// exists and false again after DestroyObject.
			_effect = new GameObject("HousingSelectedGridEffect");
			_effect.SetActive(false);
		}

		public bool PollingLoadUpdate()
		{
			return _effect != null;
		}

		public void SetEffect(HousingBlock block)
		{
			// SetEffect and SetDeactive use _effect directly, so they need LoadResource first and
			// no DestroyObject since.
			_effect.transform.position = block.CalcActivatedWorldPosition();
			_effect.SetActive(true);
		}

		public void SetDeactive()
		{
			_effect.SetActive(false);
		}

		public void DestroyObject()
		{
			Object.Destroy(_effect);
			_effect = null;
		}
	}
}
