namespace Briletro
{
  public enum CharacterType
  {
    /// <summary>
    /// Values are explicit numbers and can be stored or sent, so existing numbers must not change.
    /// </summary>
    Unknown = 0,
    NonPlayer = 1,// NPC
    Enemy = 2,// 敵
    Player = 3,
    Person = 4,// 人。NPC、ほかのプレイヤー
    FollowingCharacter = 5,// 追従しているキャラクター、プレイヤーとする
    Gimmick = 6,// オブジェクト、宝箱
    DropChest = 7,// アイテムドロップ
    Harvest = 8, //採集
    Treasure = 9, //トレジャー
    ActionEvent = 10,// アクションイベント(川うおまつりなど)
    Fishing = 11,// 釣り
    Mining = 12, // 採掘(鉱石)
    HousingGimmick = 13,//住宅街ギミック
    Pet = 14, //ペット
    None = 15,
  }
}
