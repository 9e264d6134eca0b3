namespace Briletro
{

    /// <summary>
    /// Byte-backed count targets with implicit values: None is 0, KillCount is 1 and BattleCount is
    /// 2.
    /// </summary>
    public enum QuestProgressSubCountTarget: byte
    {
        None = 0,
        KillCount,
        BattleCount,
    }
}
