// Stands in for the missing ColorCorrectionMatrix: camera post effect that remaps colours through a matrix (MapManager turns it on and off).
using UnityEngine;

namespace Briletro
{
	public class ColorCorrectionMatrix : IPostEffect
	{
	}
}
