/*
 * Mouse buttons in the order Left 0, Right 1, Middle 2, then XButton1 3 and XButton2 4.
 */
namespace Briletro
{
	public enum MouseButton
	{
		Left,
        Right,
        Middle,
        XButton1,
        XButton2,
	}
}
