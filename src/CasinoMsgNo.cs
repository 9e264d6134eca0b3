/*
 * Groups integer message numbers for the casino screens into blocks: 1–12 shared by the games,
 * 101–145 blackjack, 203–225 roulette and 301–416 numbers. Each is a C# const, so its value is
 * copied into calling code at compile time and a changed value only takes effect once callers are
 * rebuilt. Every value is distinct within this class, but the same integers also appear in
 * ChannelMenuMsgNo and CharacterCreateMsgNo, so a number alone does not say which message table it
 * indexes. Most popups use a title constant and a message constant with adjacent values.
 */
namespace Briletro
{
  public static class CasinoMsgNo
  {
    /// <summary>
    /// Generic exit entries; the games also have their own exit messages, 145 for blackjack and 225
    /// for roulette, next to the shared message 3.
    /// </summary>
    public const int CASINO_GAME_EXIT = 1;
    public const int CASINO_GAME_EXIT_POPUP_TITLE = 2;
    public const int CASINO_GAME_EXIT_POPUP_MESSAGE = 3;

    public const int CASINO_POPUP_NOT_HAVE_MEDAL_TITLE = 4;
    public const int CASINO_POPUP_NOT_HAVE_MEDAL_MESSAGE = 5;
    public const int CASINO_POPUP_NOT_ENOUGH_MEDAL_TITLE = 6;
    public const int CASINO_POPUP_NOT_ENOUGH_MEDAL_MESSAGE = 7;
    public const int CASINO_POPUP_ALL_MEDAL_LOST_MESSAGE = 8;
    public const int CASINO_POPUP_BET_AMOUNT_OVER_TITLE = 9;
    public const int CASINO_POPUP_BET_AMOUNT_OVER_MESSAGE = 10;
    public const int CASINO_POPUP_HAVE_MEDAL_LIMIT_OVER_TITLE = 11;
    public const int CASINO_POPUP_HAVE_MEDAL_LIMIT_OVER_MESSAGE = 12;

    //BLACKJACK
    public const int BLACKJACK_POPUP_ERROR_TITLE = 101;
    public const int BLACKJACK_POPUP_ERROR_MESSAGE = 102;

    /// <summary>
    /// Button labels come in positive/negative pairs for the bet, game and result phases, with
    /// positive on the even value and negative on the next odd one, e.g. 122 and 123.
    /// </summary>
    public const int BLACKJACK_BUTTON_BET_POSITIVE = 120;
    public const int BLACKJACK_BUTTON_BET_NEGATIVE = 121;
    public const int BLACKJACK_BUTTON_GAME_POSITIVE = 122;
    public const int BLACKJACK_BUTTON_GAME_NEGATIVE = 123;
    public const int BLACKJACK_BUTTON_RESULT_POSITIVE = 124;
    public const int BLACKJACK_BUTTON_RESULT_NEGATIVE = 125;

    public const int BLACKJACK_HAND_STATE_BUST = 130;
    public const int BLACKJACK_HAND_STATE_BLACKJACK = 131;
    public const int BLACKJACK_HAND_STATE_SEPARATE = 132;

    /// <summary>
    /// Outcomes share the 140s with the reward labels 143–144 and the exit message 145, so a value
    /// in 140–145 is not always an outcome.
    /// </summary>
    public const int BLACKJACK_RESULT_WIN = 140;
    public const int BLACKJACK_RESULT_LOSE = 141;
    public const int BLACKJACK_RESULT_PUSH = 142;
    public const int BLACKJACK_RESULT_REWARD_WIN = 143;
    public const int BLACKJACK_RESULT_REWARD_LOSE = 144;

    public const int BLACKJACK_EXIT_POPUP_MESSAGE = 145;

    //ROULETTE
    public const int ROULETTE_POPUP_FAILURE_ENTER_TITLE = 203;
    public const int ROULETTE_POPUP_FAILURE_ENTER_MESSAGE = 204;

    public const int ROULETTE_AREA_INFO_RATE = 210;
    public const int ROULETTE_CANCEL_BUTTON_TITLE = 211;
    public const int ROULETTE_TIMER_TITLE = 212;
    public const int ROULETTE_PLAYER_INFO_NAME_EMPTY = 213;
    public const int ROULETTE_PLAYER_INFO_MEDAL_NUM_EMPTY = 214;
    public const int ROULETTE_WARNING_CANT_JOIN_GAME = 215;
    public const int ROULETTE_WAIT_OTHER_PLAYER = 216;

    /// <summary>
    /// Odd/even and red/black labels are split by a separator entry at 222, so the pairs are
    /// 220/221 and 223/224 rather than one run of four.
    /// </summary>
    public const int ROULETTE_RESULT_ODD = 220;
    public const int ROULETTE_RESULT_EVEN = 221;
    public const int ROULETTE_RESULT_SEPARATE_DOT = 222;
    public const int ROULETTE_RESULT_RED = 223;
    public const int ROULETTE_RESULT_BLACK = 224;

    public const int ROULETTE_EXIT_POPUP_MESSAGE = 225;

    //NUMBERS
    public const int NUMBERS_SIDE_PANEL_NUMBERS_SHOP = 301;
    public const int NUMBERS_SIDE_PANEL_NUMBERS_EXCHANGE = 302;
    public const int NUMBERS_SIDE_PANEL_REWARD_LIST = 303;
    public const int NUMBERS_SIDE_PANEL_NUMBERS_LIST = 304;
    public const int NUMBERS_SIDE_PANEL_BONUS_LIST = 305;

    public const int NUMBERS_SHOP_INFOMATION_DATE = 311;
    public const int NUMBERS_SHOP_INFOMATION_PERIOD = 312;
    public const int NUMBERS_SHOP_INFOMATION_EXCHANGE_BUTTON = 313;
    public const int NUMBERS_SHOP_INFOMATION_EXCHANGE_COST = 314;
    public const int NUMBERS_SHOP_INFOMATION_NAME = 315;

    public const int NUMBERS_REWARD_LIST_WINDOW_NAME = 321;
    public const int NUMBERS_REWARD_LIST_REWARD_EXPLANATION = 322;
    public const int NUMBERS_REWARD_LIST_LINEUP_ITEM_NAME_AND_STACK = 323;
    /// <summary>
    /// Digit labels run in order, so digit n (1–4) is 323 + n; e.g. digit three is 326.
    /// </summary>
    public const int NUMBERS_REWARD_LIST_LINEUP_DIGIT_ONE = 324;
    public const int NUMBERS_REWARD_LIST_LINEUP_DIGIT_TWO = 325;
    public const int NUMBERS_REWARD_LIST_LINEUP_DIGIT_THREE = 326;
    public const int NUMBERS_REWARD_LIST_LINEUP_DIGIT_FOUR = 327;

    public const int NUMBERS_TICKET_LIST_WINDOW_NAME = 331;
    public const int NUMBERS_TICKET_LIST_EMPTY = 332;
    public const int NUMBERS_TICLET_LIST_PERIOD = 333;
    public const int NUMBERS_TICKET_PURCHASE_TIME = 334;
    public const int NUMBERS_TICKET_DECIDE = 335;
    public const int NUMBERS_TICKET_BACK = 336;

    public const int NUMBERS_BONUS_LIST_BUY_MODE_WINDOW_NAME = 340;
    public const int NUMBERS_BONUS_LIST_EXCHANGE_MODE_WINDOW_NAME = 341;
    public const int NUMBERS_BONUS_LIST_CURRENT_SUM = 342;
    public const int NUMBERS_BONUS_LIST_LINEUP_AMOUNT_CONDITION = 343;
    public const int NUMBERS_BONUS_LIST_REWARD_MEDAL_UP = 345;
    public const int NUMBERS_BONUS_LIST_REWARD_MEDAL_UP_20 = 346;
    public const int NUMBERS_BONUS_LIST_REWARD_MEDAL_UP_30 = 347;

    public const int NUMBERS_BONUS_LIST_PRE_SUM = 355;

    public const int NUMBERS_EXCHANGE_LIST_WINDOW_NAME = 361;
    public const int NUMBERS_EXCHANGE_LIST_EMPTY = 362;
    public const int NUMBERS_EXCHANGE_LIST_PERIOD = 363;
    public const int NUMBERS_EXCHANGE_LIST_TICKET_HIT = 364;
    public const int NUMBERS_EXCHANGE_LIST_TICKET_EXCHANGED = 365;
    public const int NUMBERS_EXCHANGE_LIST_LINEUP_DIGIT_MISS = 366;
    public const int NUMBERS_EXCHANGE_LIST_EXCHANGE_BUTTON = 367;

    /// <summary>
    /// Alerts 381–400 are title/message pairs with the title on the odd value and the message on
    /// the next even value, e.g. 385 and 386.
    /// </summary>
    public const int NUMBERS_ALERT_DIGIT_LACK_TITLE = 381;
    public const int NUMBERS_ALERT_DIGIT_LACK_MESSAGE = 382;
    public const int NUMBERS_ALERT_BUY_LIMIT_TITLE = 383;
    public const int NUMBERS_ALERT_BUY_LIMIT_MESSAGE = 384;
    /// <summary>
    /// The alerts named after CasinoNumbersResult members are not in that enum's order: Failure (1)
    /// is 385, NotFoundNumbersId (2) is 389 and BuyLimitNumbers (4) is 383. A result code therefore
    /// needs an explicit mapping, because 381 + 2 × code gives 385 for code 2.
    /// </summary>
    public const int NUMBERS_ALERT_FAILURE_TITLE = 385;
    public const int NUMBERS_ALERT_FAILURE_MESSAGE = 386;
    public const int NUMBERS_ALERT_OUT_OF_PERIOD_TITLE = 387;
    public const int NUMBERS_ALERT_OUT_OF_PERIOD_MESSAGE = 388;
    public const int NUMBERS_ALERT_NOT_FOUND_NUMBERS_ID_TITLE = 389;
    public const int NUMBERS_ALERT_NOT_FOUND_NUMBERS_ID_MESSAGE = 390;
    public const int NUMBERS_ALERT_NOT_HAVE_COST_TITLE = 391;
    public const int NUMBERS_ALERT_NOT_HAVE_COST_MESSAGE = 392;
    public const int NUMBERS_ALERT_BUY_SUCCESS_TITLE = 393;
    public const int NUMBERS_ALERT_BUY_SUCCESS_MESSAGE = 394;
    public const int NUMBERS_ALERT_EXCHANGE_OUT_OF_PERIOD_TITLE = 395;
    public const int NUMBERS_ALERT_EXCHANGE_OUT_OF_PERIOD_MESSAGE = 396;
    public const int NUMBERS_ALERT_EXCHANGE_SUCCESS_TITLE = 397;
    public const int NUMBERS_ALERT_EXCHANGE_SUCCESS_MESSAGE = 398;
    public const int NUMBERS_ALERT_CHECK_BEFORE_BUY_TITLE = 399;
    public const int NUMBERS_ALERT_CHECK_BEFORE_BUY_MESSAGE = 400;

    /// <summary>
    /// The numbers block continues past 400: 401 is the trade window name, and 403–408 are three
    /// more title/message pairs, still with the title on odd and the message on even.
    /// </summary>
    public const int NUMBERS_TRADE_WINDOW_NAME = 401;
    public const int NUMBERS_ALERT_NOT_EXCHANGE_NUMBER_TITLE = 403;
    public const int NUMBERS_ALERT_NOT_EXCHANGE_NUMBER_MESSAGE = 404;
    public const int NUMBERS_ALERT_NOT_REWARD_TITLE = 405;
    public const int NUMBERS_ALERT_NOT_REWARD_MESSAGE = 406;
    public const int NUMBERS_ALERT_BAG_IS_FULL_TITLE = 407;
    public const int NUMBERS_ALERT_BAG_IS_FULL_MESSAGE = 408;

    /// <summary>
    /// Announcement and held-time labels take 411–414, followed by the input popup pair 415/416,
    /// the highest values in the class.
    /// </summary>
    public const int NUMBERS_ANNOUNCE_INFORMATION = 411;
    public const int NUMBERS_ANNOUNCE_WINNING_NUMBER = 412;
    public const int NUMBERS_HELD_TIME_NAME = 413;
    public const int NUMBERS_WINNING_NUMBER_EXCHANGE_LIMIT = 414;

    public const int NUMBERS_INPUT_POPUP_TITLE = 415;
    public const int NUMBERS_INPUT_POPUP_MESSAGE = 416;

  }
}
