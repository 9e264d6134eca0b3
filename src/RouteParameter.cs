/*
 * One outgoing edge of the map route graph: travel type, cost, destination.
 */
using UnityEngine;
using Briletro;

namespace Briletro
{
	public class RouteParameter
	{
		public enum ProcessType
		{
			Walk	= 1,
			Boat	= 2,
			AirShip	= 4,
		}
		public ProcessType type;
		public int cost;
		public int nextWaypointID;
	}
}
