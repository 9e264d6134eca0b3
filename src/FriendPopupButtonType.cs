namespace Briletro
{
    public enum FriendPopupButtonType
    {
        /// <summary>
        /// -1 means no button is selected, so that state does not collide with Follow at 0.
        /// </summary>
        None = -1,      // 選択中ではない
        /// <summary>
        /// The values 0 to 7 run in the same order as the popup button text at 3101 to 3108.
        /// </summary>
        Follow = 0,    // フォローボタン
        UnFollow = 1,   // フォロー解除ボタン
        Block = 2,      // ブロックボタン
        UnBlock = 3,    // ブロック解除ボタン
        InviteParty = 4,    // パーティー招待
        InviteGuild = 5,    // 絆元帳招待
        Talk = 6,       // トークボタン
        Like = 7,       // ライクボタン
    }
}
