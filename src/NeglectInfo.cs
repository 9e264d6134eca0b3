/*
 * Elapsed time and count, zeroed together by Reset.
 */
using UnityEngine;

namespace Briletro
{
public struct NeglectInfo
{
	public float neglectElapsedTime;
	public int neglectCount;
	public void Reset()
	{
		neglectElapsedTime = 0f;
		neglectCount=0;
	}
}
}
