// Stands in for the missing ColorCorrectionCurve: camera post effect that remaps colours through curves (MapManager turns it on and off).
using UnityEngine;

namespace Briletro
{
	public class ColorCorrectionCurve : IPostEffect
	{
	}
}
