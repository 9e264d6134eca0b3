/*
 * Adapts the XYPay payment service to the store-purchase listener interface and forwards each
 * event to an optional listener set through SetStorePurchaseListener. RetrieveProducts fetches
 * product details once, converts them into StoreProductData and caches them in productList, and
 * later calls reuse that cache until Terminate clears it. Purchase starts a payment and maps its
 * outcome to success or a failure reason. Successful purchases and finished transactions write or
 * clear the transaction ID and receipt on the cached product entry. Initialize sets the init state
 * to Success, Terminate resets it to None, and IsReady and IsSupport read it.
 */
using NorbeMex;
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
/// <summary>
/// Implements the same listener interface it forwards to, so its own On* methods are both the
/// targets of the XYPay callbacks and the relay to _listener.
/// </summary>
public class Purchaser : IStorePurchaseListener
{
    /// <summary>
    /// Setup progress: None before any setup callback or after Terminate, then Success or Failed.
    /// </summary>
    private enum InitState
    {
        None,
        Success,
        Failed,
    }

    // キオスクアイテムマスタデータ
    public const string GemShopFilename = "gem_shop_googleplay.bin";
    // 定期購入キオスクデータ
    public const string SubscriptionShopFilename = "subscription_shop_googleplay.bin";

    // 購入用の商品リスト
    public List<StoreProductData> productList;

    /// <summary>
    /// 内部初期化状態
    /// </summary>
    private InitState _initState = InitState.None;

    /// <summary>
    /// コールバック先
    /// </summary>
    private IStorePurchaseListener _listener = null;

    #region 公開メソッド

    /// <summary>
    /// 初期化を行う.
    /// 注：アプリケーション起動時に行うので、ここでは成功通知のみ行う
    /// </summary>
    public void Initialize()
    {
        // No setup work runs here; reporting success marks the state Success and notifies the
        // listener only if one is already set, so set the listener first to receive this event.
        OnSetupSucceeded();
    }

    /// <summary>
    /// 終了を行う。
    /// </summary>
    public void Terminate()
    {
        // Dropping the cache makes the next RetrieveProducts query XYPay again.
        productList = null;
        _initState = InitState.None;
    }

    /// <summary>
    /// 指定したアイテムSKU、サービスSKUを含む商品詳細を取得する
    /// </summary>
    /// <param name="itemSkus">アイテムSKU</param>
    /// <param name="subsSkus">サービスSKU</param>
    public void RetrieveProducts(string[] itemSkus, string[] subsSkus)
    {
        // A cached list short-circuits the query and is handed back synchronously through
        // OnRetrieveProductSucceeded.
        if (productList != null)
        {
            OnRetrieveProductSucceeded(productList);
            return;
        }
        XYPay.GetInst().RetrieveProducts((bool isSucceed, List<XYPayProductData> contentList)=>
        {
            // Each XYPay entry is copied field by field into a new StoreProductData; an empty
            // result gives an empty list, which is still cached as a non-null productList.
            if (isSucceed)
            {
                List<StoreProductData> products = new List<StoreProductData>();
                StoreProductData pd = null;
                XYPayProductData product = null;
                for (int i = 0, length = contentList.Count; i < length; ++i)
                {
                    product = contentList[i];
                    pd = new StoreProductData();
                    pd.localizedPriceString = product.localizedPriceString;
                    pd.localizedTitle = product.localizedTitle;
                    pd.localizedDescription = product.localizedDescription;
                    pd.isoCurrencyCode = product.isoCurrencyCode;
                    pd.localizedPrice = product.localizedPrice;
                    // The product type is converted by a numeric cast, so the two enums must keep
                    // matching underlying values.
                    pd.productType = (StoreProductType)product.productType;
                    pd.productId = product.productId;
                    products.Add(pd);
                }
                OnRetrieveProductSucceeded(products);
            }
            else
            {
                // A failed fetch does not touch productList, so a later call queries again.
                OnRetrieveProductFailed();
            }
        });
    }

    /// <summary>
    /// 文字列で商品情報を渡してアプリケーション内課金を実行する
    /// </summary>
    /// <param name="productId">アプリケーション内課金のproduct id</param>
    public void Purchase(string productId)
    {
        // A false return from StartPay is reported at once as PurchasingUnavailable; otherwise the
        // outcome arrives later through the callback.
        if (!XYPay.GetInst().StartPay(productId, (PayEventArgs payArgs)=> {
            // Every unsuccessful finish other than a user cancel is reported as PaymentDeclined.
            if (!payArgs.isSucceed)
            {
                // キャンセル
                if(payArgs.finishReason == EXYPayFinishReason.eUserCancel)
                {
                    OnPurchaseFailed(productId, StorePurchaseFailureReason.UserCancelled); 
                }
                else
                {
                    // 決済拒否
                    OnPurchaseFailed(productId, StorePurchaseFailureReason.PaymentDeclined); 
                }
            }
            else
            {
                // Only the product ID and the order ID, stored as transactionId, are filled here;
                // receipt is not set.
                StorePurchaseData purchase = new StorePurchaseData();
                purchase.productId = payArgs.productId;
                purchase.transactionId = payArgs.orderId;
                OnPurchaseSucceeded(purchase);
            }
        }, GameMain.Instance.CanvasCamera))
        {
            // 失敗
            OnPurchaseFailed(productId, StorePurchaseFailureReason.PurchasingUnavailable);
        }
    }

    /// <summary>
    /// トランザクションを完了する
    /// </summary>
    /// <param name="productId">product id</param>
    /// <param name="transactionId">トランザクションID</param>
    public void FinishTransaction(string productId, string transactionId)
    {
        // No payment-service call is made; completion is reported as succeeded right away, which
        // clears the cached transaction data for the product.
        OnFinishTransactionSucceeded(productId, transactionId);
    }

    /// <summary>
    /// トランザクションを復元する
    /// </summary>
    public void RestoreTransactions()
    {

    }

    /// <summary>
    /// 初期化が成功したかどうかのチェック。アプリケーション起動直後に行われるため、
    /// 早い段階で詳細を取得する以外は、基本的に初期化チェックを行う必要はない
    /// </summary>
    /// <returns>成功ならtrue</returns>
    public bool IsReady()
    {
        // Failed also counts as ready: IsReady only reports whether setup has finished, while
        // IsSupport below requires Success.
        if (this._initState == InitState.None)
        {
            return false;
        }
        return true;
    }

    public bool IsSupport()
    {
        if (this._initState == InitState.Success)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// コールバックを受け取るオブジェクトを設定する
    /// </summary>
    /// <param name="listener">コールバックを受け取るオブジェクト</param>
    public void SetStorePurchaseListener(IStorePurchaseListener listener)
    {
        // Replaces any earlier listener; with null, events are no longer forwarded but state and
        // cache updates still happen.
        this._listener = listener;
    }

    /// <summary>
    /// 指定した商品IDの商品を取得する
    /// </summary>
    /// <param name="productId">product id</param>
    /// <returns>商品情報</returns>
    public StoreProductData GetProductData(string productId)
    {
        // Linear search by exact productId match; returns null when the cache is unset or has no
        // match, and the first match if IDs repeat.
        if (productList != null)
        {
            for (int i = 0; i < productList.Count; i++)
            {
                StoreProductData temp = this.productList[i];
                if (temp.productId == productId)
                {
                    return temp;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 各プラットフォーム共通の引数のため、今は使わない
    /// </summary>
    public void SetPayload(string payload)
    {
    }
    
    /// <summary>
    /// Setup callbacks record the state before forwarding, so a listener that calls IsReady or
    /// IsSupport from inside the callback already sees the new state.
    /// </summary>
    public void OnSetupSucceeded()
    {
        this._initState = InitState.Success;
        if (this._listener != null)
        {
            this._listener.OnSetupSucceeded();
        }
    }

    public void OnSetupFailed(StoreInitializationFailureReason reason)
    {
        this._initState = InitState.Failed;
        if (this._listener != null)
        {
            this._listener.OnSetupFailed(reason);
        }
    }

    /// <summary>
    /// Stores the list as the cache whether it came from XYPay or from the cache itself.
    /// </summary>
    public void OnRetrieveProductSucceeded(List<StoreProductData> products)
    {
        this.productList = products;
        if (this._listener != null)
        {
            this._listener.OnRetrieveProductSucceeded(products);
        }
    }

    public void OnRetrieveProductFailed()
    {
        if (this._listener != null)
        {
            this._listener.OnRetrieveProductFailed();
        }
    }

    /// <summary>
    /// The cached product entry is updated before the listener hears of the purchase.
    /// </summary>
    public void OnPurchaseSucceeded(StorePurchaseData purchase)
    {
        this.ModifyProductData(purchase.productId, purchase);
        if (this._listener != null)
        {
            this._listener.OnPurchaseSucceeded(purchase);
        }
    }

    public void OnPurchaseFailed(string productId, StorePurchaseFailureReason reason)
    {
        if (this._listener != null)
        {
            this._listener.OnPurchaseFailed(productId, reason);
        }
    }

    public void OnFinishTransactionSucceeded(string productId, string transactionId)
    {
        // 完了したので情報を破棄
        ModifyProductData(productId, null);
        if (this._listener != null)
        {
            this._listener.OnFinishTransactionSucceeded(productId, transactionId);
        }
    }

    public void OnFinishTransactionFailed(string productId, string transactionId)
    {
        if (this._listener != null)
        {
            this._listener.OnFinishTransactionFailed(productId, transactionId);
        }
    }

    /// <summary>
    /// Copies transaction ID and receipt from purchase onto the cached product, or clears both when
    /// purchase is null; does nothing if the product is not in the cache, for example before
    /// RetrieveProducts has succeeded.
    /// </summary>
    private void ModifyProductData(string productId, StorePurchaseData purchase)
    {
        StoreProductData productData = this.GetProductData(productId);
        if (productData != null)
        {
            if (purchase != null)
            {
                productData.transactionId = purchase.transactionId;
                productData.receipt = purchase.receipt;
            }
            else
            {
                productData.transactionId = null;
                productData.receipt = null;
            }
        }
    }
    #endregion
}
}
