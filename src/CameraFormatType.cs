/*
 * Four camera formats, numbered 0 to 3 in declaration order.
 */
namespace Briletro {
public enum CameraFormatType{
	Leica = 0,
	iPhone4s,
	iPhone5,
	iPhone5s,
}
}
