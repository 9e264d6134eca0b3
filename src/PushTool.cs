using UnityEngine;

namespace Briletro
{
/// <summary>
/// プッシュ通知
/// </summary>
public class PushTool
{
    #region パブリック
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PushTool()
    {
    }

    /// <summary>
    /// !!!必要なのでConnect中に呼び出して下さい!!!
    /// </summary>
    public void Initialize()
    {
    }

    /// <summary>
    /// Smsdk初期化
    /// </summary>
    /// <param name="authenticate">接続認証情報</param>
    /// <param name="gameConfigData">ゲーム設定情報</param>
    /// <param name="lang">ローカライズ言語</param>
    public void Initialize(Authenticate authenticate, GameConfigData gameConfigData, Language lang)
    {
    }

    /// <summary>
    /// SmsdkのTerminate(一度初期化をしたら落とさない)
    /// </summary>
    public void Terminate()
    {
    }

    /// <summary>
    /// 初期化が成功しているかの判定
    /// </summary>
    /// <returns></returns>
    public bool IsReady()
    {
        // Always false, so callers never treat push as ready. Every other method in this class is
        // empty.
        return false;
    }

    /// <summary>
    /// Android用
    /// 課金一覧を取得する
    /// </summary>
    public void LatestPurchase()
    {
    }
    #endregion
}
}
