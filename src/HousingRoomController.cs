// The housing room's shell: wall, floor, ceiling and landscape parts sized to the room's grid.
using UnityEngine;

namespace Briletro
{
	public class HousingRoomController
	{
		private GameObject _root = new GameObject("HousingRoom");
		private GameObject _wall;
		private GameObject _floor;
		private GameObject _ceiling;
		private GameObject _landscape;
		private HousingRoomSizeFlag _roomSize;

		public void ChangeWall(int id, MasterDatas masterDatas)
		{
			_wall = ReplacePart(_wall, "Wall", id);
		}

		public void ChangeFloor(int id, MasterDatas masterDatas)
		{
			_floor = ReplacePart(_floor, "Floor", id);
		}

		public void ChangeCeiling(int id, MasterDatas masterDatas)
		{
			_ceiling = ReplacePart(_ceiling, "Ceiling", id);
		}

		public void ChangeLandscape(int id, MasterDatas masterDatas)
		{
			_landscape = ReplacePart(_landscape, "Landscape", id);
		}

		public void ChangeAll(HousingRoomId roomId, MasterDatas masterDatas)
		{
			ChangeWall(roomId.wallId, masterDatas);
			ChangeFloor(roomId.floorId, masterDatas);
			ChangeCeiling(roomId.ceilingId, masterDatas);
			ChangeLandscape(roomId.landscapeId, masterDatas);
		}

		/// <summary>Rebuilds every part for a room of the given size.</summary>
		public void ChangeRoomSize(HousingRoomId roomId, HousingRoomSizeFlag size, MasterDatas masterDatas)
		{
			_roomSize = size;
			ChangeAll(roomId, masterDatas);
		}

		/// <summary>Editing looks into the room from above, so the ceiling is taken away.</summary>
		public void OnChangeEdit()
		{
			if (_ceiling != null) _ceiling.SetActive(false);
		}

		public void OnChangeWalkThrough()
		{
			if (_ceiling != null) _ceiling.SetActive(true);
		}

		/// <summary>The room is left: its shell goes.</summary>
		public void Destroy()
		{
			Object.Destroy(_root);
		}

		private GameObject ReplacePart(GameObject current, string part, int id)
		{
			bool active = current == null || current.activeSelf;
			if (current != null)
			{
				Object.Destroy(current);
			}
			HousingGridPosition grid = new HousingGridPosition(_roomSize);
			GameObject obj = new GameObject(part + "_" + id);
			obj.transform.SetParent(_root.transform, false);
			obj.transform.localPosition = HousingUtility.GRID_WORLD_POSITION;
			obj.transform.localScale = new Vector3(grid.X * HousingUtility.GRID_UNIT, grid.Y * HousingUtility.GRID_UNIT, grid.Z * HousingUtility.GRID_UNIT);
			obj.SetActive(active);
			return obj;
		}
	}
}
