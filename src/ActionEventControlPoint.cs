/*
 * Two control points for an action event: Foot (0) and Hip (1).
 */
using Briletro;

namespace Briletro
{
	public enum ActionEventControlPoint
	{
		Foot,
		Hip
	}
}
