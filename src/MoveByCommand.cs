// Stands in for the missing MoveByCommand: moves a transform's local position by a given amount over a duration (eased)
using UnityEngine;

namespace Briletro
{
	public class MoveByCommand : DurationCommand
	{
		private Vector3 _startPosition;
		private Vector3 _deltaPosition;
		private Transform _target;

		public MoveByCommand(float duration, Vector3 deltaPosition, Transform target)
			: base(duration)
		{
			_deltaPosition = deltaPosition;
			_target = target;
		}

		public override void Start()
		{
			base.Start();
			_startPosition = _target.localPosition;
		}

		protected override void OnUpdate(float t)
		{
			_target.localPosition = _startPosition + _deltaPosition * t;
		}
	}
}
