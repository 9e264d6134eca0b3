/*
 * Android permission states: undetermined 0, denied 1, authorized 2.
 */
using Briletro;

namespace Briletro
{
	public enum AndroidPermissionStatus
	{
		NotDetermined,
		Denied,
		Authorized
	}
}
