/*
 * WeaponRoot aliases Root, so both are 0 and GripLocator is 1.
 */
namespace Briletro
{
    public enum AvatarWeaponEffectAttachBoneType
    {
        Root = 0,
        /// <summary>武器モデルの根元 (Root と同じ)</summary>
        WeaponRoot = Root,
        GripLocator,
        EffectLocator,
    }
}
