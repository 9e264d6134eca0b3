namespace Briletro {
    /// <summary>
    /// The numbers match the server's object types, so the gaps (2, 6 to 8) must stay unused here.
    /// </summary>
    public enum ObjectType {
        None = 0, // なし
        User = 1, // ユーザー
        FieldEnemy = 3, // フィールドの敵
        BattleEnemy = 4, // 戦闘中の敵
        NonPlayer = 5, // NPC
        DropChest = 9, // 落し物
        Harvest = 10, // 収穫物
        Treasure = 11, // 宝箱
        ActionEvent = 12, //アクションイベント
        Pet = 13, //ペット
    }
}
