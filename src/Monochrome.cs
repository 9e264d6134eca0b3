// Stands in for the missing Monochrome: camera post effect that shows the picture in grey (MapManager turns it on and off).
using UnityEngine;

namespace Briletro
{
	public class Monochrome : IPostEffect
	{
	}
}
