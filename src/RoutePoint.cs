/*
 * A map in the route graph together with its outgoing edges.
 */
using UnityEngine;
using Briletro;

namespace Briletro
{
	public class RoutePoint
	{
		public int mapID;
		public RouteParameter[] next;
	}
}
