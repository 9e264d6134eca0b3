namespace Briletro
{
    public enum AvatarWeaponEffectAttachBoneType
    {
        /// <summary>
        /// Root is 0, so a default value attaches the effect to the root.
        /// </summary>
        Root = 0,
        GripLocator,
        EffectLocator,
    }
}
