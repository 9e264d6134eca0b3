/*
 * Two enums of three values each name the horizontal and vertical anchor positions.
 */
namespace Briletro
{
    public class UIAnchor
    {
        public enum POSX
        {
            LEFT	= 0,
            CENTER	= 1,
            RIGHT	= 2,
        }

        public enum POSY
        {
            TOP		= 0,
            CENTER	= 1,
            BOTTOM	= 2,
        }
    }
}
