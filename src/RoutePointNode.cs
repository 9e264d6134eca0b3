/*
 * Search state for one map: map reached, path parent, accumulated cost.
 */
using UnityEngine;
using Briletro;

namespace Briletro
{
	public class RoutePointNode
	{
		public RoutePoint basePoint;
		public RoutePointNode parentNode;
		public int totalCost;
	}
}
