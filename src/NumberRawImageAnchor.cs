/*
 * Implicit values 0 to 2 make Left the default value.
 */
namespace Briletro {
    public enum NumberRawImageAnchor {
        Left,
        Center,
        Right,
    }
}
