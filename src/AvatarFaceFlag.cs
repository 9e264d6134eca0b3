/*
 * Bit flags for avatar faces; EyeBlinkDisabled is bit 0, value 1.
 */
namespace Briletro
{
    public enum AvatarFaceFlag
    {
        None = 0,
        EyeBlinkDisabled = 1 << 0,
    }
}
