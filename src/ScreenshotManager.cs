/*
 * Declares screenshot authorization states and screenshot types, each numbered from 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public enum ScreenshotAuthorizationStatus
	{
		NotDetermined,
		Restricted,
		Denied,
		Authorized
	}

	public enum ScreenshotType
	{
		Default,
		CameraMan
	}
}
