// Stands in for the missing MoveToCommand: moves a transform's local position to a given position over a duration (eased)
using UnityEngine;

namespace Briletro
{
	public class MoveToCommand : DurationCommand
	{
		private Vector3 _startPosition;
		private Vector3 _endPosition;
		private Transform _target;

		public MoveToCommand(float duration, Vector3 endPosition, Transform target)
			: base(duration)
		{
			_endPosition = endPosition;
			_target = target;
		}

		public override void Start()
		{
			base.Start();
			_startPosition = _target.localPosition;
		}

		protected override void OnUpdate(float t)
		{
			_target.localPosition = _startPosition + (_endPosition - _startPosition) * t;
		}
	}
}
