/*
 * Seek origins numbered 0–2, in the same order as System.IO.SeekOrigin.
 */
namespace Briletro {
public enum ByteArrayStreamSeek{
	Begin	= 0,
	Current	= 1,
	End		= 2,
}
}
