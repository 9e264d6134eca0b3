namespace Briletro
{
    /// <summary>
    /// スキンメッシュ装備（プレイヤー、および相棒）によるBone参照の構成種類
    /// 
    /// Instruction of use
    /// 
    /// The SkinnedMeshRenderer is factually complicated in implementation.
    /// But being a fact, because the bones appreciating reality exist by the human bone configuration,
    /// It is an object in which the Transform implementation of bone reality appreciation is shared because player character and human type equipment exist.
    /// On harvest motion being a one of a parent - child relationships in particular, the player hand being a parent, assuming that the weapon being a child system
    /// The matter which variation reflection approaches cannot be in player tool variation.
    /// 
    /// Tool in the same harvest target point bone (hand)
    /// 
    /// ===================================
    /// 　tag - Name (Enum name)
    /// ===================================
    /// MainWeapon            - Weapon (It is - Instantiate from player T pose)
    /// MainWeaponForeArm     - ForeArm
    /// MainWeaponHand        - RightHand
    /// MainWeaponArmature    - RightHand/Weapon
    /// MainWeaponArmatureTag - Weapon (Character systems Transform tag)
    /// </summary>
    public enum EquipmentBoneType
    {
        /// <summary>
        /// Values zero to twenty-nine index the skinned-mesh bones and stay below Max.
        /// </summary>
        Root = 0,
        Hips = 1,
        LeftUpLeg = 2,
        RightUpLeg = 3,
        LeftLeg = 4,
        RightLeg = 5,
        LeftFoot = 6,
        RightFoot = 7,
        Spine = 8,
        Spine1 = 9,
        LeftShoulder = 10,
        RightShoulder = 11,
        LeftArm = 12,
        RightArm = 13,
        LeftForeArm = 14,
        RightForeArm = 15,
        LeftHand = 16,
        RightHand = 17,
        Head = 18,
        MainWeapon = 19,
        SubWeapon = 20,
        Neck = 21,
        LeftToeBase = 22,
        RightToeBase = 23,
        LeftFingerBase = 24,
        RightFingerBase = 25,
        LeftHandMiddle1 = 26,
        RightHandMiddle1 = 27,
        LeftHandThumb1 = 28,
        RightHandThumb1 = 29,
        /// <summary>
        /// Max is the count of skinned-mesh bones; the values after it are outside that range.
        /// </summary>
        Max = 30,

        /// <summary>
        /// 武器(スキンメショのボーンには存在しない)
        /// </summary>
        Weapon = 51,

        /// <summary>
        /// 前腕(スキンメショのボーンには存在しない)
        /// </summary>
        ForeArm = 52,
    }
}
