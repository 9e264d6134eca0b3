/*
 * Bit flags for avatar accessories; HasMotion is bit 0, value 1.
 */
using UnityEngine;

namespace Briletro
{
    public enum AvatarAccessoryFlag
    {
        None = 0,

        HasMotion = 1 << 0,
    }
}
