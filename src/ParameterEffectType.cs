/*
 * Numeric codes for battle effects, laid out in blocks so that a member's value shows its family
 * and related codes sit at fixed arithmetic offsets. Plain results come first, then Add/Rate pairs
 * for stats, elements and attack kinds, then CountOn copies sitting exactly 150 above their base
 * member, then matching TimeOn and CountOn lists. The values are sparse, with many unused ranges,
 * so casting an arbitrary int can produce an unnamed value.
 */
namespace Briletro {
    public enum ParameterEffectType {
        /// <summary>
        /// None is 0 and therefore the default; 1 to 11 are single results, and nothing is defined
        /// from 12 to 139.
        /// </summary>
        None = 0,
        UsedHp = 1,
        Damage = 2,
        Critical = 3,
        Miss = 4,
        Avoid = 5,
        DamageGuard = 6,
        CriticalGuard = 7,
        Death = 8,
        RemoveBuff = 9,
        NextCard = 10,
        ReactionHP = 11,

        /// <summary>
        /// In 140 to 207 and 218 to 229, each Add member is even and its Rate partner is the next
        /// odd value, e.g. AddAttack 142 and RateAttack 143.
        /// </summary>
        AddCureHitPoint = 140,
        RateCureHitPoint = 141,
        AddAttack = 142,
        RateAttack = 143,
        AddDefense = 144,
        RateDefense = 145,
        AddMagicAttack = 146,
        RateMagicAttack = 147,
        AddMagicDefense = 148,
        RateMagicDefense = 149,

        /// <summary>
        /// Nine elements in the order None, Fire, Water, Earth, Wind, Ether, PrimaMateria, Light,
        /// Dark, so the Add for element k is 150 + 2k. For example, Wind (k = 4) gives 158.
        /// </summary>
        AddNoneAttack = 150,
        RateNoneAttack = 151,
        AddFireAttack = 152,
        RateFireAttack = 153,
        AddWaterAttack = 154,
        RateWaterAttack = 155,
        AddEarthAttack = 156,
        RateEarthAttack = 157,
        AddWindAttack = 158,
        RateWindAttack = 159,
        AddEtherAttack = 160,
        RateEtherAttack = 161,
        AddPrimaMateriaAttack = 162,
        RatePrimaMateriaAttack = 163,
        AddLightAttack = 164,
        RateLightAttack = 165,
        AddDarkAttack = 166,
        RateDarkAttack = 167,

        /// <summary>
        /// Five attack kinds (Slash, Pierce, Strike, Event1, Event2) follow the elements, using the
        /// same pairing in 168 to 177.
        /// </summary>
        AddSlashAttack = 168,
        RateSlashAttack = 169,
        AddPierceAttack = 170,
        RatePierceAttack = 171,
        AddStrikeAttack = 172,
        RateStrikeAttack = 173,
        AddEvent1Attack = 174,
        RateEvent1Attack = 175,
        AddEvent2Attack = 176,
        RateEvent2Attack = 177,

        /// <summary>
        /// The defense block repeats the attack layout shifted by 28, e.g. AddFireAttack 152
        /// becomes AddFireDefense 180, and AddSlashAttack 168 becomes AddSlashDefense 196.
        /// </summary>
        AddNoneDefense = 178,
        RateNoneDefense = 179,
        AddFireDefense = 180,
        RateFireDefense = 181,
        AddWaterDefense = 182,
        RateWaterDefense = 183,
        AddEarthDefense = 184,
        RateEarthDefense = 185,
        AddWindDefense = 186,
        RateWindDefense = 187,
        AddEtherDefense = 188,
        RateEtherDefense = 189,
        AddPrimaMateriaDefense = 190,
        RatePrimaMateriaDefense = 191,
        AddLightDefense = 192,
        RateLightDefense = 193,
        AddDarkDefense = 194,
        RateDarkDefense = 195,

        AddSlashDefense = 196,
        RateSlashDefense = 197,
        AddPierceDefense = 198,
        RatePierceDefense = 199,
        AddStrikeDefense = 200,
        RateStrikeDefense = 201,
        AddEvent1Defense = 202,
        RateEvent1Defense = 203,
        AddEvent2Defense = 204,
        RateEvent2Defense = 205,

        /// <summary>
        /// 208 and 209 are unused, and 210 to 217 are single members with no Rate partner.
        /// </summary>
        AddHate = 206,
        RateHate = 207,
        DefenseStance = 210,
        AvoidStance = 211,
        Escape = 212,
        Revive = 213,
        AddMember = 214,
        Stun = 215,
        BecomeInvincible = 216,
        RemoveInvincible = 217,

        /// <summary>
        /// 230 and 231 are unused, 232 to 234 have only an Add form, and 235 to 291 are unused.
        /// </summary>
        AddHitPoint = 218,
        RateHitPoint = 219,
        AddLife = 220,
        RateLife = 221,
        AddPower = 222,
        RatePower = 223,
        AddVitality = 224,
        RateVitality = 225,
        AddMagicPower = 226,
        RateMagicPower = 227,
        AddMagicVitality = 228,
        RateMagicVitality = 229,
        AddDamageLimit = 232,
        AddNumberOfAttackLimit = 233,
        AddNumberOfAttack = 234,

        /// <summary>
        /// Each CountOn value is its base member plus 150, e.g. AddAttack 142 becomes 292,
        /// AddFireDefense 180 becomes 330, and Stun 215 becomes 365. AddCureHitPoint, AddHate,
        /// RateHate, Escape, Revive, AddMember and RemoveInvincible have no CountOn form, so 290,
        /// 291, 356, 357, 362 to 364 and 367 are undefined.
        /// </summary>
        AddAttackCountOn = 292,
        RateAttackCountOn = 293,
        AddDefenseCountOn = 294,
        RateDefenseCountOn = 295,
        AddMagicAttackCountOn = 296,
        RateMagicAttackCountOn = 297,
        AddMagicDefenseCountOn = 298,
        RateMagicDefenseCountOn = 299,

        AddNoneAttackCountOn = 300,
        RateNoneAttackCountOn = 301,
        AddFireAttackCountOn = 302,
        RateFireAttackCountOn = 303,
        AddWaterAttackCountOn = 304,
        RateWaterAttackCountOn = 305,
        AddEarthAttackCountOn = 306,
        RateEarthAttackCountOn = 307,
        AddWindAttackCountOn = 308,
        RateWindAttackCountOn = 309,
        AddEtherAttackCountOn = 310,
        RateEtherAttackCountOn = 311,
        AddPrimaMateriaAttackCountOn = 312,
        RatePrimaMateriaAttackCountOn = 313,
        AddLightAttackCountOn = 314,
        RateLightAttackCountOn = 315,
        AddDarkAttackCountOn = 316,
        RateDarkAttackCountOn = 317,

        AddSlashAttackCountOn = 318,
        RateSlashAttackCountOn = 319,
        AddPierceAttackCountOn = 320,
        RatePierceAttackCountOn = 321,
        AddStrikeAttackCountOn = 322,
        RateStrikeAttackCountOn = 323,
        AddEvent1AttackCountOn = 324,
        RateEvent1AttackCountOn = 325,
        AddEvent2AttackCountOn = 326,
        RateEvent2AttackCountOn = 327,

        AddNoneDefenseCountOn = 328,
        RateNoneDefenseCountOn = 329,
        AddFireDefenseCountOn = 330,
        RateFireDefenseCountOn = 331,
        AddWaterDefenseCountOn = 332,
        RateWaterDefenseCountOn = 333,
        AddEarthDefenseCountOn = 334,
        RateEarthDefenseCountOn = 335,
        AddWindDefenseCountOn = 336,
        RateWindDefenseCountOn = 337,
        AddEtherDefenseCountOn = 338,
        RateEtherDefenseCountOn = 339,
        AddPrimaMateriaDefenseCountOn = 340,
        RatePrimaMateriaDefenseCountOn = 341,
        AddLightDefenseCountOn = 342,
        RateLightDefenseCountOn = 343,
        AddDarkDefenseCountOn = 344,
        RateDarkDefenseCountOn = 345,

        AddSlashDefenseCountOn = 346,
        RateSlashDefenseCountOn = 347,
        AddPierceDefenseCountOn = 348,
        RatePierceDefenseCountOn = 349,
        AddStrikeDefenseCountOn = 350,
        RateStrikeDefenseCountOn = 351,
        AddEvent1DefenseCountOn = 352,
        RateEvent1DefenseCountOn = 353,
        AddEvent2DefenseCountOn = 354,
        RateEvent2DefenseCountOn = 355,

        /// <summary>
        /// Only these four of the 210 to 217 singles get a CountOn form, each at +150.
        /// </summary>
        DefenseStanceCountOn = 360,
        AvoidStanceCountOn = 361,
        StunCountOn = 365,
        BecomeInvincibleCountOn = 366,

        AddHitPointCountOn = 368,
        RateHitPointCountOn = 369,
        AddLifeCountOn = 370,
        RateLifeCountOn = 371,
        AddPowerCountOn = 372,
        RatePowerCountOn = 373,
        AddVitalityCountOn = 374,
        RateVitalityCountOn = 375,
        AddMagicPowerCountOn = 376,
        RateMagicPowerCountOn = 377,
        AddMagicVitalityCountOn = 378,
        RateMagicVitalityCountOn = 379,
        AddDamageLimitCountOn = 382,
        AddNumberOfAttackLimitCountOn = 383,
        AddNumberOfAttackCountOn = 384,

        /// <summary>
        /// TimeOn list 385 to 407; each entry's CountOn twin is exactly 23 higher, e.g.
        /// TokenFireTimeOn 398 pairs with TokenFireCountOn 421. None of these has a plain base
        /// member.
        /// </summary>
        HpRecoveryTimeOn = 385,
        HpAfterReviveTimeOn = 386,
        CriticalEffectTimeOn = 387,
        CriticalTimeTimeOn = 388,
        IntervalHpCureAmountTimeOn = 389,
        IntervalHpCurePeriodTimeOn = 390,
        RaceSpecialAttackTimeOn = 391,
        CoolDownTimeTimeOn = 392,
        DamageOfTimeAmountTimeOn = 393,
        DamageOfTimePeriodTimeOn = 394,
        DamageCutUpperLimitOnceTimeOn = 395,
        UseHPTimeOn = 396,
        HateRateAtAttackTimeOn = 397,
        TokenFireTimeOn = 398,
        TokenWaterTimeOn = 399,
        TokenWindTimeOn = 400,
        TokenEarthTimeOn = 401,
        TokenEtherTimeOn = 402,
        TokenPrimaMateriaTimeOn = 403,
        DamageCutTimeOn = 404,
        IntervalHpCureTimeOn = 405,
        DamageOfTimeTimeOn = 406,
        CastTimeTimeOn = 407,

        /// <summary>
        /// Order here must stay identical to the TimeOn list above, or the +23 correspondence no
        /// longer holds.
        /// </summary>
        HpRecoveryCountOn = 408,
        HpAfterReviveCountOn = 409,
        CriticalEffectCountOn = 410,
        CriticalTimeCountOn = 411,
        IntervalHpCureAmountCountOn = 412,
        IntervalHpCurePeriodCountOn = 413,
        RaceSpecialAttackCountOn = 414,
        CoolDownTimeCountOn = 415,
        DamageOfTimeAmountCountOn = 416,
        DamageOfTimePeriodCountOn = 417,
        DamageCutUpperLimitOnceCountOn = 418,
        UseHPCountOn  = 419,
        HateRateAtAttackCountOn = 420,
        TokenFireCountOn = 421,
        TokenWaterCountOn = 422,
        TokenWindCountOn = 423,
        TokenEarthCountOn = 424,
        TokenEtherCountOn = 425,
        TokenPrimaMateriaCountOn = 426,
        DamageCutCountOn = 427,
        IntervalHpCureCountOn = 428,
        DamageOfTimeCountOn = 429,
        CastTimeCountOn = 430,

        /// <summary>
        /// From 431 on, the layout switches to adjacent pairs: TimeOn is odd and CountOn is the
        /// next value.
        /// </summary>
        RateCriticalTimeTimeOn = 431,
        RateCriticalTimeCountOn = 432,
        RateCoolDownTimeTimeOn = 433,
        RateCoolDownTimeCountOn = 434,
        RateCastTimeTimeOn = 435,
        RateCastTimeCountOn = 436,

        ForceCriticalTimeOn = 437,
        ForceCriticalCountOn = 438,

        /// <summary>
        /// ChainChange stands alone at 439 and flips parity, so from 440 on TimeOn is even and
        /// CountOn is odd.
        /// </summary>
        ChainChange = 439,

        TokenSwordTimeOn = 440,
        TokenSwordCountOn = 441,
        TokenHandSwordTimeOn = 442,
        TokenHandSwordCountOn = 443,
        TokenDaggerTimeOn = 444,
        TokenDaggerCountOn = 445,
        TokenAxeTimeOn = 446,
        TokenAxeCountOn = 447,
        TokenTwoHandAxeTimeOn = 448,
        TokenTwoHandAxeCountOn = 449,
        TokenTwoHandSpearTimeOn = 450,
        TokenTwoHandSpearCountOn = 451,
        TokenRodTimeOn = 452,
        TokenRodCountOn = 453,
        TokenHandsTimeOn = 454,
        TokenHandsCountOn = 455,
        TokenBowTimeOn = 456,
        TokenBowCountOn = 457,

        TokenFirstStageTimeOn = 458,
        TokenFirstStageCountOn = 459,
        TokenSecondStageTimeOn = 460,
        TokenSecondStageCountOn = 461,
        TokenThirdStageTimeOn = 462,
        TokenThirdStageCountOn = 463,

        /// <summary>
        /// ContinuousRecovery and ContinuousDamage name their second member EffectCountOn, but it
        /// still sits one above the TimeOn value.
        /// </summary>
        ContinuousRecoveryTimeOn = 464,
        ContinuousRecoveryEffectCountOn = 465,

        /// <summary>
        /// These pair with ReactionHP (11) only by name; 466 and 467 are not at any fixed offset
        /// from 11.
        /// </summary>
        ReactionHPTimeOn = 466,
        ReactionHPCountOn = 467,

        NightWalkerTimeOn = 468,
        NightWalkerCountOn = 469,

        ContinuousDamageTimeOn = 470,
        ContinuousDamageEffectCountOn = 471,

        /// <summary>
        /// The highest value is 473, and unlike several enums here there is no Max member.
        /// </summary>
        PolishedIronTimeOn = 472,
        PolishedIronCountOn = 473,
    }
}
