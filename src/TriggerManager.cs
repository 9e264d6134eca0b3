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
	}

	// トリガー 1 つ: 有効かどうかと、その場所に出す演出
	public class MapTrigger
	{
		public int id;
		public MapTriggerData data;
		protected GameObject _effect;
		private bool _enabled = true;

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
				_effect.SetActive(visible && _enabled);
			}
		}
	}
}
