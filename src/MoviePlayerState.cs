/*
 * Playback states; Error is -1, so Idle starts at 0 and PlaybackCompleted is 5.
 */
using UnityEngine;

namespace Briletro
{
	public enum MoviePlayerState
	{
		Error = -1,
		Idle,
		Preparing,
		Prepared,
		Playing,
		Paused,
		PlaybackCompleted,
	}
}
