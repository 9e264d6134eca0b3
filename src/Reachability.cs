/*
 * Maps Unity's internetReachability to ReachabilityStatus: carrier data becomes WWAN, local area
 * network becomes WiFi, and no connection or any unlisted value becomes NotReachable.
 */
using UnityEngine;

namespace Briletro
{
// ネットワークの到達性を扱うクラス
public static class Reachability
{

    //--------------------------------
    // 処理
    //--------------------------------
    // 到達状態を取得する
    public static ReachabilityStatus GetStatus()
    {
        switch (Application.internetReachability) {
            case NetworkReachability.NotReachable:
                return ReachabilityStatus.NotReachable;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return ReachabilityStatus.ReachableViaWWAN;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return ReachabilityStatus.ReachableViaWiFi;
            default:
                return ReachabilityStatus.NotReachable;
        }
    }

} // class Reachability

} // namespace Briletro
