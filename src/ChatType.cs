namespace Briletro
{
  public enum ChatType
  {
    /// <summary>
    /// Say is limited to the team, unlike Shout, which reaches the whole area.
    /// </summary>
    Say = 0, // チーム限定
    Guild, // ギルド限定
    System, // システムメッセージ  
    Tell, // 特定のキャラ間
    Shout, // エリア限定
    Party, // パーティー限定
    Yell, // グループ限定
    Announce, // 告知 
  }
}
