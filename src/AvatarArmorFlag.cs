/*
 * Bit flags for avatar armor; HairHelmFit is bit 0, value 1.
 */
using UnityEngine;

namespace Briletro
{
    public enum AvatarArmorFlag
    {
        None = 0,
        HairHelmFit = 1 << 0,
    }
}
