/*
 * Pairs a model with sheathed and drawn attach data and applies sheathe position, rotation and
 * scale to the model's transform through the sheathe data.
 */
using UnityEngine;

namespace Briletro
{
	public class ModelWeaponData
	{
		public ModelObject model;
		public ModelWeaponAttachData sheatheWeapon = new ModelWeaponAttachData();
		public ModelWeaponAttachData drawWeapon = new ModelWeaponAttachData();
		
		
		public void SetSheathePosition(Vector3 pos)
		{
			// model must be assigned before any setter runs.
			var transform = model.transform;
			sheatheWeapon.SetPosition(transform, pos);
		}
		
		
		public void SetSheatheRotation(Quaternion rot)
		{
			var transform = model.transform;
			sheatheWeapon.SetRotation(transform, rot);
		}


		public void SetSheatheScale(Vector3 scale)
		{
			var transform = model.transform;
			sheatheWeapon.SetScale(transform, scale);
		}
	}
}
