/*
 * Fixed pixel sizes and margins for the shop's product window, scroll area and category buttons.
 */
namespace Briletro {
public class WebShopDefine
{
    public const int PRODUCT_WINDOW_BACKGROUND_IMAGE_SIZE_X = 552;
    public const int PRODUCT_WINDOW_BACKGROUND_IMAGE_SIZE_Y = 636;

    public const int SCROLL_AREA_SIZE_X = 504;
    public const int SCROLL_AREA_SIZE_Y = 510;

    public const int SCROLL_ARROW_MARGIN = 6;

    public const int CATEGORY_BUTTON_WIDTH = 132;
    public const int CATEGORY_BUTTON_HEIGHT = 120;
}
}
