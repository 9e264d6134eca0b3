/*
 * Keeps an arrow object above a character, turned toward a look position on the horizontal plane
 * only. The transform is refreshed only when the character or the look position is set. The arrow
 * starts hidden until SetEnable turns it on.
 */
using UnityEngine;

namespace Briletro
{
	// 追従キャラの頭上に出す方向矢印: 目的地の方を向く
	public class NavigateArrow
	{
		private const float HeightOffset = 2.5f;

		private GameObject _arrowObject;
		private Character _character;
		private Vector3 _lookPosition;
		// 最終マップ (目的地そのものを指す) なら true
		private bool _approachEnd;

		public NavigateArrow(GameObject arrowObject)
		{
			_arrowObject = arrowObject;
			_arrowObject.SetActive(false);
		}

		public void SetEnable(bool enable)
		{
			_arrowObject.SetActive(enable);
		}

		public void SetCharacter(Character character)
		{
			_character = character;
			UpdateTransform();
		}

		public void SetLookPosition(Vector3 position)
		{
			_lookPosition = position;
			UpdateTransform();
		}

		public void SetApproacheEndFlag(bool approachEnd)
		{
			_approachEnd = approachEnd;
		}

		private void UpdateTransform()
		{
			if (Character.IsNullOrDestroy(_character))
			{
				return;
			}
			Vector3 position = _character.Position + Vector3.up * HeightOffset;
			_arrowObject.transform.position = position;
			Vector3 dir = _lookPosition - position;
			dir.y = 0.0f;
			// A look position straight above or below leaves the rotation as it was, since
			// LookRotation needs a non-zero direction.
			if (dir.sqrMagnitude > 0.0f)
			{
				_arrowObject.transform.rotation = Quaternion.LookRotation(dir);
			}
		}
	}
}
