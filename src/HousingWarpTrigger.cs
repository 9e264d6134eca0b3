// Stands in for the missing HousingWarpTrigger: a warp point of a visited house (an effect at the block's position) leading to another room
using UnityEngine;

namespace Briletro
{
	public class HousingWarpTrigger : MapTrigger
	{
		private FieldMain _field;
		private Vector3 _position;
		private float _rotationY;
		private int _characterId;
		private int _roomId;
		private int _portalId;

		public HousingWarpTrigger(FieldMain field, Vector3 position, float rotationY)
		{
			_field = field;
			_position = position;
			_rotationY = rotationY;
		}

		public void SetEffect(Object resource, Vector3 position, float rotationY, Vector3 scale)
		{
			_effect = Object.Instantiate(resource) as GameObject;
			if (_effect != null)
			{
				_effect.transform.localPosition = position;
				_effect.transform.localRotation = Quaternion.Euler(0f, rotationY, 0f);
				_effect.transform.localScale = scale;
			}
		}

		// 行き先: その家 (持ち主のキャラクター ID) の部屋と入口
		public void SetWarpRoomId(int characterId, int roomId, int portalId)
		{
			_characterId = characterId;
			_roomId = roomId;
			_portalId = portalId;
		}
	}
}
