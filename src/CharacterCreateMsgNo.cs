/*
 * Integer message numbers for the character creation screens, as consts inlined into callers at
 * compile time. Several blocks follow the order of the creation enums in this namespace, so an
 * enum index plus a base gives the message number. The title and help blocks do not follow
 * CharacterCreateMode. Values are unique within the class and run from 1 to 173 in separate
 * blocks.
 */
namespace Briletro
{
  public static class CharacterCreateMsgNo
  {
    public const int CREATE_MSG_MALE = 1;
    public const int CREATE_MSG_FEMALE = 2;
    public const int CREATE_MSG_HIGH = 3;
    public const int CREATE_MSG_LOW = 4;
    public const int CREATE_MSG_LARGE = 5;
    public const int CREATE_MSG_SMALL = 6;
    public const int CREATE_MSG_UP = 7;
    public const int CREATE_MSG_DOWN = 8;
    public const int CREATE_MSG_HEIGHT = 9;
    public const int CREATE_MSG_WEIGHT = 10;
    public const int CREATE_MSG_EYE_HEIGHT = 11;
    public const int CREATE_MSG_EYE_DISTANCE = 12;
    public const int CREATE_MSG_HEIGHT_SIZE = 13;
    public const int CREATE_MSG_WIDTH_SIZE = 14;
    /// <summary>
    /// 15–19 follow CharacterCreateDetailMode order (HairColor 0 … MuscleMass 4), so 15 + mode
    /// gives the label, e.g. SkinColor 2 → 17.
    /// </summary>
    public const int CREATE_MSG_HAIR_COLOR = 15;
    public const int CREATE_MSG_EYE_COLOR = 16;
    public const int CREATE_MSG_SKIN_COLOR = 17;
    public const int CREATE_MSG_BREAST_SIZE = 18;
    public const int CREATE_MSG_MUSCLE_MASS = 19;
    /// <summary>
    /// 20–24 follow CharacterCreateDetail1Mode and 25–29 follow CharacterCreateDetail2Mode in the
    /// same way, e.g. Detail2Mode.EyebrowColor 2 → 27.
    /// </summary>
    public const int CREATE_MSG_HAIR_ATTACH_COLOR = 20;
    public const int CREATE_MSG_HAIR_SHADE_ADD_COLOR = 21;
    public const int CREATE_MSG_HAIR_ADJUST = 22;
    public const int CREATE_MSG_NOSE_ADJUST = 23;
    public const int CREATE_MSG_NOSE_SHAPE = 24;
    public const int CREATE_MSG_EYE_SIZE = 25;
    public const int CREATE_MSG_EYE_POSITION = 26;
    public const int CREATE_MSG_EYEBROW_COLOR = 27;
    public const int CREATE_MSG_EYEBROW_SHAPE = 28;
    public const int CREATE_MSG_MOUTH_ADJUST = 29;
    public const int CREATE_MSG_DECIDE = 30;
    public const int CREATE_MSG_ALERT_CREATE_TITLE = 31;
    public const int CREATE_MSG_ALERT_DETAIL_TITLE = 32;
    public const int CREATE_MSG_ALERT_YES = 33;
    public const int CREATE_MSG_ALERT_NO = 34;
    public const int CREATE_MSG_SIZE = 35;
    public const int CREATE_MSG_POSITION = 36;
    /// <summary>
    /// 37–40 match CharacterCreateColorSliderType order, so 37 + slider gives the label, e.g. Value
    /// 2 → 39.
    /// </summary>
    public const int CREATE_MSG_COLOR_HUE = 37;
    public const int CREATE_MSG_COLOR_SATURATION = 38;
    public const int CREATE_MSG_COLOR_VALUE = 39;
    public const int CREATE_MSG_COLOR_GLOSS = 40;
    public const int CREATE_MSG_BACK = 41;
    public const int CREATE_MSG_NEXT = 42;
    public const int CREATE_MSG_NORMAL = 43;
    public const int CREATE_MSG_EXTENSION = 44;
    public const int CREATE_MSG_MODE_INFORMATION = 45;
    public const int CREATE_MSG_EXCHANGE = 46;
    public const int CREATE_MSG_RESTORE = 47;
    public const int CREATE_MSG_MIDDLE = 48;
    public const int CREATE_MSG_HEIGHT2 = 51;
    public const int CREATE_MSG_HAIR_COLOR2 = 52;
    public const int CREATE_MSG_MANY = 53;
    public const int CREATE_MSG_FEW = 54;
    public const int CREATE_MSG_RESTORE_COLOR = 55;
    public const int CREATE_MSG_CREATE_PLAYER = 56;
    public const int CREATE_MSG_CREATE_PARTNER = 57;
    public const int CREATE_MSG_ALERT_RENAME_TITLE = 58;

    /// <summary>
    /// Odd-eye labels: off/on at 59/60 and the side choice at 61/62.
    /// </summary>
    public const int CREATE_MSG_ODD_EYE_OFF = 59;
    public const int CREATE_MSG_ODD_EYE_ON = 60;
    public const int CREATE_MSG_LEFT_SIDE_ODD_EYE = 61;
    public const int CREATE_MSG_RIGHT_SIDE_ODD_EYE = 62;

    public const int CREATE_MSG_HEIGHT_UNIT = 63;
    public const int CREATE_MSG_WEIGHT_UNIT = 64;

    public const int CREATE_MSG_PLACEHOLDER = 65;
    public const int CREATE_MSG_EYE_HEIGHT2 = 66;

    /// <summary>
    /// Titles 80–92 do not follow CharacterCreateMode: Face is mode 5, but 80 + 5 is 85, the shape
    /// title, and Voice, mode 7, has the last title, 92.
    /// </summary>
    public const int CREATE_MSG_TITLE_GENDER = 80;
    public const int CREATE_MSG_TITLE_PRESET = 81;
    public const int CREATE_MSG_TITLE_MODE_SELECT = 82;
    public const int CREATE_MSG_TITLE_FACE = 83;
    public const int CREATE_MSG_TITLE_AGE = 84;
    public const int CREATE_MSG_TITLE_SHAPE = 85;
    public const int CREATE_MSG_TITLE_HAIR = 86;
    public const int CREATE_MSG_TITLE_DETAIL = 87;
    public const int CREATE_MSG_TITLE_DETAIL1 = 88;
    public const int CREATE_MSG_TITLE_DETAIL2 = 89;
    public const int CREATE_MSG_TITLE_NAME_INPUT = 90;
    public const int CREATE_MSG_TITLE_FINAL_CONFIRM = 91;
    public const int CREATE_MSG_TITLE_VOICE = 92;

    /// <summary>
    /// Each help number is its title number plus 20 across 80–92 and 100–112, e.g. face title 83
    /// and face help 103.
    /// </summary>
    public const int CREATE_MSG_HELP_GENDER = 100;
    public const int CREATE_MSG_HELP_PRESET = 101;
    public const int CREATE_MSG_HELP_MODE_SELECT = 102;
    public const int CREATE_MSG_HELP_FACE = 103;
    public const int CREATE_MSG_HELP_AGE = 104;
    public const int CREATE_MSG_HELP_SHAPE = 105;
    public const int CREATE_MSG_HELP_HAIR = 106;
    public const int CREATE_MSG_HELP_DETAIL = 107;
    public const int CREATE_MSG_HELP_DETAIL1 = 108;
    public const int CREATE_MSG_HELP_DETAIL2 = 109;
    public const int CREATE_MSG_HELP_NAME_INPUT = 110;
    public const int CREATE_MSG_HELP_FINAL_CONFIRM = 111;
    public const int CREATE_MSG_HELP_VOICE = 112;

    /// <summary>
    /// Help blocks 120–124, 130–134 and 140–144 follow DetailMode, Detail1Mode and Detail2Mode
    /// order, so help is base + mode, e.g. Detail1Mode.NoseShape 4 → 134.
    /// </summary>
    public const int CREATE_MSG_HELP_HAIR_COLOR = 120;
    public const int CREATE_MSG_HELP_EYE_COLOR = 121;
    public const int CREATE_MSG_HELP_SKIN_COLOR = 122;
    public const int CREATE_MSG_HELP_BREAST_SIZE = 123;
    public const int CREATE_MSG_HELP_MUSCLE_MASS = 124;

    public const int CREATE_MSG_HELP_HAIR_ATTACH_COLOR = 130;
    public const int CREATE_MSG_HELP_HAIR_SHADE_ADD_COLOR = 131;
    public const int CREATE_MSG_HELP_HAIR_ADJUST = 132;
    public const int CREATE_MSG_HELP_NOSE = 133;
    public const int CREATE_MSG_HELP_NOSE_SHAPE = 134;

    public const int CREATE_MSG_HELP_EYE_SIZE = 140;
    public const int CREATE_MSG_HELP_EYE_POSITION = 141;
    public const int CREATE_MSG_HELP_EYEBROW_COLOR = 142;
    public const int CREATE_MSG_HELP_EYEBROW_SHAPE = 143;
    public const int CREATE_MSG_HELP_MOUTH = 144;

    /// <summary>
    /// Four-option label blocks start at 150, 160 and 170, so option n (1–4) is base + n − 1; e.g.
    /// the third nose shape is 162.
    /// </summary>
    public const int CREATE_MSG__HAIR_ADJUST_SHAPE1 = 150;
    public const int CREATE_MSG__HAIR_ADJUST_SHAPE2 = 151;
    public const int CREATE_MSG__HAIR_ADJUST_SHAPE3 = 152;
    public const int CREATE_MSG__HAIR_ADJUST_SHAPE4 = 153;

    public const int CREATE_MSG_NOSE_SHAPE1 = 160;
    public const int CREATE_MSG_NOSE_SHAPE2 = 161;
    public const int CREATE_MSG_NOSE_SHAPE3 = 162;
    public const int CREATE_MSG_NOSE_SHAPE4 = 163;

    public const int CREATE_MSG_NOSE_EYEBROW_SHAPE1 = 170;
    public const int CREATE_MSG_NOSE_EYEBROW_SHAPE2 = 171;
    public const int CREATE_MSG_NOSE_EYEBROW_SHAPE3 = 172;
    public const int CREATE_MSG_NOSE_EYEBROW_SHAPE4 = 173;
  }
}
