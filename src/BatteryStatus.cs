/*
 * Battery states; Unknown is 0, so a default value reads as unknown.
 */
namespace Briletro
{
    /// <summary>
    /// バッテリーの状態を定義
    /// </summary>
    public enum BatteryStatus
    {
        Unknown = 0,
        DisCharging,
        Charging,
        Full,
        NotCharging
    }
}
