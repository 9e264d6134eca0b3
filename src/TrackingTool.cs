/*
 * Writes tracking events to the Unity log and sends them nowhere else. The most recently
 * constructed instance becomes the static one that GetInstance returns. Initialize stores the app
 * id and turns logging on. Terminate turns logging off and clears the static slot.
 */
using UnityEngine;

namespace Briletro
{
/// <summary>
/// トラッキング (外部解析) 。送り先の解析サービスは無いので、イベントはログに出す
/// </summary>
public class TrackingTool : IFacebookServiceListener
{
    private static TrackingTool _instance;

    private string _appId;
    private bool _isInitialized;

    public TrackingTool()
    {
        _instance = this;
    }

    public static TrackingTool GetInstance()
    {
        return _instance;
    }

    public void Initialize(string appId)
    {
        _appId = appId;
        _isInitialized = true;
    }

    public void Terminate()
    {
        _isInitialized = false;
        // A newer instance may have replaced the static one, so the slot is cleared only while it
        // still points here.
        if (_instance == this) {
            _instance = null;
        }
    }

    /// <summary>
    /// 認証イベント
    /// </summary>
    public void AuthEvent(string userId, string authType)
    {
        if (_isInitialized) {
            Debug.Log("[Tracking " + _appId + "] auth " + authType + " " + userId);
        }
    }

    /// <summary>
    /// facebook の初期化完了
    /// </summary>
    public void OnFacebookServiceInitialized()
    {
        // Unlike AuthEvent, this logs even before Initialize or after Terminate.
        Debug.Log("[Tracking " + _appId + "] facebook initialized");
    }
}
}
