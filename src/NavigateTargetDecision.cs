/*
 * Drives a leading character along a route to a goal while keeping a second character close.
 * Initialization builds the route from the waypoint manager and always appends the goal as its
 * last point. Update then walks the route point by point, stands idle while the target is too far
 * away, and returns false once the route is done, navigation stops or the target is gone.
 * Finalization stops the character where it stands.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	// 先導キャラの優先行動: ウェイポイントをたどって目的地へ歩き、追従キャラが離れたら待つ
	public class NavigateTargetDecision : MoveDecisionBase
	{
		public enum NavigateType
		{
			Normal,
		}

		/// <summary>
		/// Compared with a squared distance, so the leader waits once the follower is 8 units or
		/// more away.
		/// </summary>
		private const float WaitLength = 64.0f;		// 追従キャラとの距離の 2 乗がこれ以上なら待つ

		private Character _character;
		private Character _target;
		private Vector3 _goal;
		private NavigateType _type;
		private NavigateManager _navigateManager;
		private WayPointManager _wayPointManager;
		private FieldMain _field;
		private List<Vector3> _route;
		private int _routeIndex;

		public NavigateTargetDecision(Character character, Character target, Vector3 goal, NavigateType type, NavigateManager navigateManager, WayPointManager wayPointManager, FieldMain field)
		{
			_character = character;
			_target = target;
			_goal = goal;
			_type = type;
			_navigateManager = navigateManager;
			_wayPointManager = wayPointManager;
			_field = field;
		}

		public void Initialization()
		{
			_routeIndex = 0;
			// If there is no manager, the manager is not ready or no route is found, the route is
			// empty and the character heads straight for the goal.
			if (_wayPointManager == null || !_wayPointManager.isReady || !_wayPointManager.GetRoute(_character.Position, _goal, _character.GetBodySizeAtScale(), out _route))
			{
				_route = new List<Vector3>();
			}
			_route.Add(_goal);
			_character.SetNextPosition(_route[0]);
		}

		public void Finalization()
		{
			_character.SetNextPosition(_character.Position);
			_character.SetNextMotion(CharacterMotionStateType.Idle);
		}

		// 目的地に着くかナビゲートが終わると false
		public bool Update()
		{
			if (!_navigateManager.isNavigate || Character.IsNullOrDestroy(_target))
			{
				return false;
			}
			if ((_target.Position - _character.Position).sqrMagnitude >= WaitLength)
			{
				_character.SetNextPosition(_character.Position);
				_character.SetNextMotion(CharacterMotionStateType.Idle);
				return true;
			}
			if (_character.IsArrivedNextPosition())
			{
				// Reaching a point moves on to the next one; passing the last point, which is the
				// goal, ends navigation.
				_routeIndex++;
				if (_routeIndex >= _route.Count)
				{
					return false;
				}
			}
			Vector3 point = _route[_routeIndex];
			Vector3 dir = point - _character.Position;
			dir.y = 0.0f;
			if (dir.sqrMagnitude > 0.0f)
			{
				_character.SetNextRotation(Quaternion.LookRotation(dir));
			}
			_character.SetNextPosition(point);
			// Run or walk follows the target's auto-run setting, so the leader matches the
			// follower's pace.
			_character.SetNextMotion(_target.isAutoRun ? CharacterMotionStateType.Run : CharacterMotionStateType.Walk);
			return true;
		}
	}
}
