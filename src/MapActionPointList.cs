/*
 * Holds action points in insertion order and finds them by objectId with linear searches. Removing
 * a point also destroys its model.
 */
using System.Collections.Generic;

namespace Briletro
{
	public class MapActionPointList
	{
		List<MapActionPoint> _actionPointList = new List<MapActionPoint>();

		public MapActionPointList()
		{
		}

		public void Add(MapActionPoint point)
		{
			_actionPointList.Add(point);
		}

		/// <summary>
		/// Only the first point with a matching id is removed; breaking right after RemoveAt stops
		/// the loop before it reads past the shortened list.
		/// </summary>
		public void RemoveById(int objectId)
		{
			for (int i = 0, n = _actionPointList.Count; i < n; i++)
			{
				MapActionPoint point = _actionPointList[i];
				if (point.objectId == objectId)
				{
					point.Destroy();
					_actionPointList.RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// Destroys every point before clearing the list.
		/// </summary>
		public void RemoveAll()
		{
			for (int i = 0, n = _actionPointList.Count; i < n; i++)
			{
				MapActionPoint point = _actionPointList[i];
				point.Destroy();
			}
			_actionPointList.Clear();
		}

		public MapActionPoint GetById(int objectId)
		{
			for (int i = 0, n = _actionPointList.Count; i < n; i++)
			{
				MapActionPoint point = _actionPointList[i];
				if (point.objectId == objectId)
				{
					return point;
				}
			}
			return null;
		}

		public MapActionPoint GetByIndex(int index)
		{
			return _actionPointList[index];
		}

		public int GetCount()
		{
			return _actionPointList.Count;
		}

		public void SetActiveAll(bool b)
		{
			for (int i = 0, n = _actionPointList.Count; i < n; ++i)
			{
				MapActionPoint point = _actionPointList[i];
				point.SetActive(b);
			}
		}
	}
}
