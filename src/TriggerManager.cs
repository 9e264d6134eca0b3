/*
 * Keeps the map's triggers in one list: Create rebuilds it from the master trigger table and Add
 * appends to it. Enter finds the trigger that the walking leader has just stepped into. Enter must
 * be called with each new position, because every trigger remembers in inside whether the previous
 * position was within its volume. Only an outside-to-inside change on an enabled approach trigger
 * is reported.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	// マップのトリガー (マスターの MapTriggerData と、ハウジングのワープのように後から足すもの)
	public class TriggerManager
	{
		private List<MapTrigger> _triggers = new List<MapTrigger>();

		// マップのトリガー表から作り直す
		public void Create(MasterMapTriggerData masterTriggerData)
		{
			_triggers.Clear();
			foreach (MapTriggerData data in masterTriggerData.records)
			{
				MapTrigger trigger = new MapTrigger();
				trigger.id = data.id;
				trigger.data = data;
				_triggers.Add(trigger);
			}
		}

		public void Add(MapTrigger trigger)
		{
			_triggers.Add(trigger);
		}

		public MapTrigger GetById(int id)
		{
			// Returns the first match, so later triggers with a duplicate id are never found;
			// returns null when there is none.
			return _triggers.Find(t => t.id == id);
		}

		public void SetEnabled(int id, bool enabled)
		{
			MapTrigger trigger = GetById(id);
			if (trigger != null)
			{
				trigger.SetEnabled(enabled);
			}
		}

		public void SetEffectVisibleAll(bool visible)
		{
			for (int i = 0; i < _triggers.Count; i++)
			{
				_triggers[i].SetEffectVisible(visible);
			}
		}

		// 歩くリーダーの位置: 今入った (前の位置では外にいた) 有効な接近で動くトリガーを返す (無ければ null)
		public MapTrigger Enter(Vector3 position)
		{
			MapTrigger entered = null;
			for (int i = 0; i < _triggers.Count; i++)
			{
				MapTrigger trigger = _triggers[i];
				// A trigger added without data never counts as inside.
				bool inside = trigger.data != null && trigger.IsInside(position);
				// Only the first new entry is returned, but the loop still updates every trigger's
				// inside flag. A disabled trigger also records inside, so enabling it while the
				// leader stands in it fires only after he leaves and enters again.
				if (inside && !trigger.inside && entered == null && trigger.IsEnabled() && trigger.data.triggerStartType == MapTriggerStartType.Approach)
				{
					entered = trigger;
				}
				trigger.inside = inside;
			}
			return entered;
		}
	}

	// トリガー 1 つ: 有効かどうかと、その場所に出す演出
	public class MapTrigger
	{
		public int id;
		public MapTriggerData data;
		protected GameObject _effect;
		private bool _enabled = true;
		public bool inside;

		// 範囲 (data.radius: 立方体は各軸の半分の大きさ、球・円柱・カプセルは x が半径で y が高さの半分) に位置が入っているか。rotationY で Y 軸に回す
		public bool IsInside(Vector3 position)
		{
			// Moves the position into the volume's local frame, relative to its centre and rotated
			// back by rotationY, so the tests below work on an unrotated shape.
			Vector3 d = Quaternion.Euler(0f, -data.rotationY, 0f) * (position - data.position);
			switch (data.volumeType)
			{
			case TriggerVolumeType.Sphere:
				return d.sqrMagnitude <= data.radius.x * data.radius.x;
			case TriggerVolumeType.Cylinder:
				return d.x * d.x + d.z * d.z <= data.radius.x * data.radius.x && Mathf.Abs(d.y) <= data.radius.y;
			case TriggerVolumeType.Capsule:
				// The vertical offset is clamped to the straight part: with radius (1, 2), a point
				// 2.5 above the centre becomes 0.5, which lies inside the end cap.
				d.y = Mathf.Max(0f, Mathf.Abs(d.y) - data.radius.y);
				return d.sqrMagnitude <= data.radius.x * data.radius.x;
			default:
				// Any other volume type is treated as a box with half sizes radius.x, y and z.
				return Mathf.Abs(d.x) <= data.radius.x && Mathf.Abs(d.y) <= data.radius.y && Mathf.Abs(d.z) <= data.radius.z;
			}
		}

		public bool IsEnabled()
		{
			return _enabled;
		}

		public void SetEnabled(bool enabled)
		{
			_enabled = enabled;
		}

		public void SetEffectVisible(bool visible)
		{
			if (_effect != null)
			{
				// A disabled trigger keeps its effect hidden even when visible is requested.
				_effect.SetActive(visible && _enabled);
			}
		}
	}
}
