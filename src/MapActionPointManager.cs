/*
 * Creates map action points, attaches their prefab models and files them into one list per kind.
 * Init must supply the FieldResource before any create call. Each model is placed at the point's
 * position with only a Y rotation and kept across scene loads. It is removed only through the
 * point's Destroy, which Clear reaches for all eight lists.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class MapActionPointManager
	{
		FieldResource _fieldResource;

		public MapActionPointList harvests = new MapActionPointList();
		public MapActionPointList treasures = new MapActionPointList();
		public MapActionPointList dropChests = new MapActionPointList();
		public MapActionPointList actionEvents = new MapActionPointList();
		public MapActionPointList fishings = new MapActionPointList();
		public MapActionPointList gatherEvents = new MapActionPointList();
		public MapActionPointList miningEvents = new MapActionPointList();
		public MapActionPointList actionGimmicks = new MapActionPointList();

		public MapActionPointManager()
		{
		}

		public void Init(FieldResource fieldResource)
		{
			_fieldResource = fieldResource;
		}

		public void Destroy()
		{
			Clear();
		}

		/// <summary>
		/// Destroys every point and its model in all lists; Destroy does the same.
		/// </summary>
		public void Clear()
		{
			harvests.RemoveAll();
			treasures.RemoveAll();
			dropChests.RemoveAll();
			actionEvents.RemoveAll();
			fishings.RemoveAll();
			gatherEvents.RemoveAll();
			miningEvents.RemoveAll();
			actionGimmicks.RemoveAll();
		}
		public void SetActiveAll(bool b)
		{
			harvests.SetActiveAll(b);
			treasures.SetActiveAll(b);
			dropChests.SetActiveAll(b);
			actionEvents.SetActiveAll(b);
			fishings.SetActiveAll(b);
			gatherEvents.SetActiveAll(b);
			miningEvents.SetActiveAll(b);
			actionGimmicks.SetActiveAll(b);
		}

		/// <summary>
		/// Harvests pick a model by rare rank and have their root collider disabled.
		/// </summary>
		public MapActionPoint CreateHarvest(int id, CharacterType characterType, ref Vector3 position, float rotationY, string name, RareClass rareRank)
		{
			return CreateActionPointWithModel(harvests, id, characterType, ref position, rotationY, name, GetHarvestResource(rareRank).GetResource(), false, rareRank);
		}

		/// <summary>
		/// Files an already built point, using its own rare rank and a Y rotation of zero.
		/// </summary>
		public void CreateHarvest(MapActionPoint point)
		{
			CreateActionPointWithModel(harvests, point, 0, GetHarvestResource(point.GetRareRank()).GetResource(), false);
		}

		/// <summary>
		/// Treasures are created with colliderEnabled true, which leaves the prefab's collider as
		/// it is. Drop chests use the same models with the collider off.
		/// </summary>
		public MapActionPoint CreateTreasure(int id, CharacterType characterType, ref Vector3 position, float rotationY, string name, RareClass rareRank)
		{
			return CreateActionPointWithModel(treasures, id, characterType, ref position, rotationY, name, GetTreasureResource(rareRank).GetResource(), true, rareRank);
		}

		public MapActionPoint CreateDropChest(int id, CharacterType characterType, ref Vector3 position, float rotationY, string name, RareClass rareRank)
		{
			return CreateActionPointWithModel(dropChests, id, characterType, ref position, rotationY, name, GetTreasureResource(rareRank).GetResource(), false, rareRank);
		}

		public MapActionPoint CreateActionEvent(int id, CharacterType characterType, ref Vector3 position, float rotationY, string name)
		{
			return CreateActionPointWithModel(actionEvents, id, characterType, ref position, rotationY, name, _fieldResource.actionEventResource.GetResource(), false, RareClass.Normal);
		}

		public MapActionPoint CreateFishing(int id, CharacterType characterType, ref Vector3 position, float rotationY, string name, bool iconVisible)
		{
			// Fishing and mining points get a model only when the icon is visible. Without one the
			// point is still listed and CanActivate stays true.
			UnityEngine.Object prefab = iconVisible ? _fieldResource.fishingResource.GetResource() : null;
			return CreateActionPointWithModel(fishings, id, characterType, ref position, rotationY, name, prefab, false, RareClass.Normal);
		}

		public MapActionPoint CreateGatherEvent(int id, CharacterType characterType, ref Vector3 position, float rotationY, string name, bool iconVisible)
		{
			UnityEngine.Object prefab = null;
			// Gather events and action gimmicks are created without a model, whatever iconVisible
			// says.
			return CreateActionPointWithModel(gatherEvents, id, characterType, ref position, rotationY, name, prefab, false, RareClass.Normal);
		}

		public MapActionPoint CreateMiningEvent(int id, CharacterType characterType, ref Vector3 position, float rotationY, string name, bool iconVisible)
		{
			UnityEngine.Object prefab = iconVisible ? _fieldResource.miningResource.GetResource() : null;
			return CreateActionPointWithModel(miningEvents, id, characterType, ref position, rotationY, name, prefab, false, RareClass.Normal);
		}

		public MapActionPoint CreateActionGimmick(int id, CharacterType characterType, ref Vector3 position, float rotationY, string name, bool iconVisible)
		{
			return CreateActionPointWithModel(actionGimmicks, id, characterType, ref position, rotationY, name, null, false, RareClass.Normal);
		}

		/// <summary>
		/// Maps rare rank to one of three models: Precious or above uses index 2, Treasure or above
		/// uses 1, and anything lower uses 0. This relies on RareClass values rising with rank, and
		/// GetHarvestResource differs only in its source array.
		/// </summary>
		IResource GetTreasureResource(RareClass rareRank)
		{
			int index;
			if (rareRank >= RareClass.Precious)
			{
				index = 2;
			}
			else if (rareRank >= RareClass.Treasure)
			{
				index = 1;
			}
			else
			{
				index = 0;
			}
			return _fieldResource.treasureResources[index];
		}

		IResource GetHarvestResource(RareClass rareRank)
		{
			int index;
			if (rareRank >= RareClass.Precious)
			{
				index = 2;
			}
			else if (rareRank >= RareClass.Treasure)
			{
				index = 1;
			}
			else
			{
				index = 0;
			}
			return _fieldResource.harvestResources[index];
		}

		/// <summary>
		/// The point is listed even when prefab is null, so it then exists without a model.
		/// </summary>
		static void CreateActionPointWithModel(MapActionPointList list, MapActionPoint point, float rotationY, UnityEngine.Object prefab, bool colliderEnabled)
		{
			list.Add(point);
			if (prefab != null)
			{
				GameObject modelObj = UnityEngine.Object.Instantiate(prefab) as GameObject;
				modelObj.transform.localPosition = point.GetPosition();
				modelObj.transform.localRotation = Quaternion.Euler(0.0f, rotationY, 0.0f);

				// Only a collider on the root object is disabled; colliders on children stay on.
				if (!colliderEnabled)
				{
					Collider collider = modelObj.GetComponent<Collider>();
					if (collider != null)
					{
						collider.enabled = colliderEnabled;
					}
				}
				// The model outlives scene loads, so it has to be removed through
				// MapActionPoint.Destroy.
				UnityEngine.Object.DontDestroyOnLoad(modelObj);

				point.SetModel(modelObj);
			}
		}

		/// <summary>
		/// Builds the point and passes it to the overload above.
		/// </summary>
		static MapActionPoint CreateActionPointWithModel(MapActionPointList list, int id, CharacterType characterType, ref Vector3 position, float rotationY, string name, UnityEngine.Object prefab, bool colliderEnabled, RareClass rareRank)
		{
			MapActionPoint point = new MapActionPoint(id, characterType, position, name, rareRank);

			CreateActionPointWithModel(list, point, rotationY, prefab, colliderEnabled);

			return point;
		}
	}
}
