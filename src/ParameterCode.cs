using System;

namespace Briletro {
    /// <summary>
    /// Keys for Photon operation and event parameters; stored as a byte, so every code must stay
    /// within 0 to 255 and match the server's table exactly.
    /// </summary>
    public enum ParameterCode : byte {
        // Common
        RequestSuccess   =   1,
        NetworkVersion   =   2,
        Platform         =   3,

        // Chat
        Message     =  11,
        ChatType    =  12,

        // Field
        MapGameId               =  17,
        MapDisplayId            =  18,
        BattleFieldId           =  19,
        FieldId                 =  20,
        FieldEntranceId         =  21,
        CameraMode              =  22,
        MovePosition            =  23,
        EncountPartyId          =  24,
        LayoutId                =  25,
        RaidParam               =  26,
        RaidId                  =  27,
        ReceiveStatus           =  28,
        PartnerId               =  29,
        ObjectId                =  30,
        ObjectType              =  31,
        TargetObjectId          =  32,
        MonsterTypeId           =  33,
        MonsterIndex            =  34,
        SkillLvs                =  36,
        SkillIds                =  37,
        SubAttackerId           =  38,
        ResultMonsterIds        =  39,
        BaseExp                 =  40,
        Gold                    =  41,
        Drop                    =  42,
        ItemBag                 =  43,
        ItemUniqueId            =  44,
        ItemMstId               =  45,
        BuildupValue            =  46,
        ItemStack               =  47,
        AccessoryValues         =  48,
        ItemBagMax              =  49,
        Level                   =  51,
        JobId                   =  52,
        JobLv                   =  53,
        JobExp                  =  54,
        PlayerStatusParameter   =  55,
        PartnerStatusParameter  =  56,
        Power                   =  57,
        Vitality                =  58,
        Life                    =  59,
        /// <summary>
        /// Codes 65 and 66 sit after the skill deck range 60 to 64 even though they belong to the
        /// field group.
        /// </summary>
        MagicPower              =  65,
        MagicVitality           =  66,
        BaseNextExp             =  67,
        JobNextExp              =  68,

        /// <summary>
        /// Hit points come at 118 and 119, after the connected world codes 117, and not next to the
        /// other field stats.
        /// </summary>
        HitPoint            = 118,
        MaxHitPoint         = 119,

        // SkillDeck
        UpdateSkillDeckIndex    =  60,
        AutoSkillId             =  61,
        SkillDeckName           =  62,
        SkillDeckSkillIds       =  63,
        CurrentSkillDeckIndex   =  64,

        // Trade
        TradeId                    =  70,
        TradeType                  =  71,
        InventoryGet               =  72,
        InventoryLose              =  73,
        InventoryChange            =  74,
        TradeSubId                 =  76,
        TradeNum                   =  77,

        // Action
        ActionResults       =  81,
        ActionCritical      =  82,
        ActionResponse      =  83,
        ActionId            =  84,
        TargetId            =  85,
        ActionReplaceSkill  =  86,
        UsedSkillId         =  87,
        AddSkillId          =  88,
        ComboType           =  89,
        ComboNum            =  90,

        // ConnectedWorld
        Name        =  91,
        AvatarType  =  92,
        AvatarPresetID =  93,
        MoveSpeed   = 102,
        StartPos    = 111,
        DestPos     = 112,
        Direction   = 113,
        InBattle    = 117,

        /// <summary>
        /// Codes 120 and 121 are outside any named group.
        /// </summary>
        BattleRegulation    = 120,
        MonsterIndivisual   = 121,

        // AvatarData
        AvatarGender            = 122,
        AvatarHair              = 123,
        AvatarFace              = 124,
        AvatarTop               = 125,
        AvatarBottom            = 126,
        AvatarHairColor         = 127,
        AvatarHairAttachColor   = 128,
        AvatarLeftEyeColor      = 129,
        AvatarRightEyeColor     = 130,
        AvatarBrowColor         = 131,
        AvatarSkinColor         = 132,
        AvatarAge               = 133,
        AvatarShape             = 134,
        AvatarHairAdjust1       = 135,
        AvatarHairAdjust2       = 136,
        AvatarHairAdjust3       = 137,
        AvatarHairAdjust4       = 138,
        AvatarNoseSize          = 139,
        AvatarNosePosition      = 140,
        AvatarMouthSize         = 141,
        AvatarMouthPosition     = 142,
        AvatarEyeHeightSize     = 143,
        AvatarEyeWidthSize      = 144,
        AvatarEyePosition       = 145,
        AvatarBrowShapes        = 146,
        AvatarAccessoryIds      = 147,
        AvatarHelm              = 148,
        AvatarBodyParts         = 149,
        AvatarSubWeapon         = 150,
        AvatarMainWeapon        = 151,

        /// <summary>
        /// From here on, avatar and general codes are mixed, and 157 is unused.
        /// </summary>
        EventCode               = 152,
        AvatarHands             = 153,
        HumanAvatar             = 154,
        MonsterEntrant          = 155,
        AvatarBreastSize        = 156,
        VectorX                 = 158,
        VectorY                 = 159,
        VectorZ                 = 160,
        AvatarHairSubColors     = 161,
        AvatarHairShadeAddColor = 162,
        AvatarNoseShape         = 163,
        MoveMode                = 164,
        AbleToEnterBattle       = 165,
        AvatarWeight            = 166,
        AvatarHeight            = 167,
        AvatarEyeDistance       = 168,

        /// <summary>
        /// Codes 170 to 179 and 181 to 199 are unused here.
        /// </summary>
        AvatarEyeHeight         = 169,
        FieldMoveAIId           = 180,
        /// <summary>
        /// Codes from 200 upward cover login, story, party and connection data; 249 and 250 are
        /// unused.
        /// </summary>
        AuthToken               = 200,
        CharacterCreated        = 201,
        DeleteCharacter         = 202,
        Flags                   = 203,
        OfferQuests             = 204,
        StoryProgress           = 205,
        ScenarioID              = 206,
        ScenarioInput           = 207,
        Reason                  = 208,
        ReviveMethod            = 209,
        Mode                    = 210,
        MonsterDisplayId        = 211,
        AvatarLook              = 212,
        PartnerName             = 213,
        PartnerHitPoint         = 214,
        PartnerMaxHitPoint      = 215,
        PartnerAvatarLook       = 216,

        PartyMembers            = 217,
        ReconnectTimeout        = 218,
        Host                    = 219,
        Protocol                = 220,
        Entered                 = 221,
        EventBytes              = 222,
        Period                  = 223,
        CutSceneCharacters      = 224,
        BaseStatus              = 225,
        MaxPeople               = 226,
        CurrentPeople           = 227,
        RemainingTime           = 228,
        Result                  = 229,
        DateTime                = 230,
        Obtained                = 231,
        Used                    = 232,
        BarGold                 = 233,
        Gem                     = 234,
        Recipe                  = 235,
        Start                   = 236,
        Slot                    = 237,
        Revive                  = 238,
        UpperLimit              = 239,
        Listing                 = 240,
        Content                 = 241,
        KariGold                = 242,
        SubEquip                = 243,
        AuthMethod              = 244,
        GarnorexAuthOrigin       = 245,
        AuthResult              = 246,
        CutScene                = 247,
        Damage                  = 248,
        AvatarHeadAccessory     = 251,
        /// <summary>
        /// 252 is the highest code used so far; only 253 to 255 are left before the byte limit.
        /// </summary>
        AvatarEquip             = 252,
    }
}
