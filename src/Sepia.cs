// Stands in for the missing Sepia: camera post effect that tints the picture sepia (MapManager turns it on and off).
using UnityEngine;

namespace Briletro
{
	public class Sepia : IPostEffect
	{
	}
}
