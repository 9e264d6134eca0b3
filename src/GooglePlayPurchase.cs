/*
 * Bridges a Java in-app billing module to C#: Initialize registers this object for activity
 * results, creates the Java store module and a Java listener wrapping a C# proxy, and hands both,
 * with the current activity and public key, to the module. Product queries, purchases and
 * consumption are Java calls whose outcomes arrive later through the proxy, which forwards them to
 * the supplied listener. Terminate undoes the registration and releases both Java objects; between
 * the two, every other method uses the store module, which is null before Initialize.
 */
using UnityEngine;

namespace Briletro
{
    public class GooglePlayPurchase : IAndroidActivityListener
    {
        private const string JavaClassName = "com.garnorex.purchase.googleplay.GooglePlayPurchase";
        private const string JavaListenerClassName = "com.garnorex.unity.UnityGooglePlayPurchase";
        /// <summary>
        /// Given to the module as its activity request code, so OnActivityResult can recognise
        /// results that belong to it.
        /// </summary>
        private const int RequestCode = 10001;

        private AndroidJavaObject _storeModule;
        private AndroidJavaObject _listener;

        public GooglePlayPurchase()
        {
        }

        public void Initialize( string publicKey, IUnityGooglePlayPurchaseListener listener ) {
            // Paired with the Remove at the start of Terminate.
            AndroidActivityListenerList.Add( this );
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                _storeModule = new AndroidJavaObject(JavaClassName);
                UnityGooglePlayPurchaseListener l = new UnityGooglePlayPurchaseListener(listener);
                // The Java listener object wraps the C# proxy, so Java-side callbacks run the
                // proxy methods below.
                _listener = new AndroidJavaObject(JavaListenerClassName, l);
                _storeModule.Call("initialize", curActivity, publicKey, _listener);
                _storeModule.Call("setActivityRequestCode", RequestCode);
            }
        }

        public void Terminate() {
            AndroidActivityListenerList.Remove( this );
            if (_listener != null) {
                _listener.Dispose();
                _listener = null;
            }
            if (_storeModule != null) {
                // The Java module is told to terminate while its reference is still valid, and
                // only then is the reference disposed.
                _storeModule.Call("terminate");
                _storeModule.Dispose();
                _storeModule = null;
            }
        }

        public void RetrieveProducts(string[] itemSkus, string[] subsSkus)
        {
            _storeModule.Call("queryInventory", itemSkus, subsSkus);
        }

        public void Purchase( string productId, string developerPayload )
        {
            _storeModule.Call("startPurchase", productId, developerPayload);
        }

        public void FinishTransaction( string productId, string transactionId )
        {
            _storeModule.Call("consumeProduct", productId, transactionId);
        }

        /// <summary>
        /// Only results carrying RequestCode are passed to the module; the return value tells the
        /// caller whether the result was handled, and any other code gives false.
        /// </summary>
        public bool OnActivityResult(int requestCode, int resultCode, AndroidJavaObject data)
        {
            switch (requestCode)
            {
            case RequestCode:
                return _storeModule.Call<bool>("handleActivityResult", requestCode, resultCode, data);
            }

            return false;
        }

        /// <summary>
        /// Implements the Java listener interface; integer reasons are cast to the C# enums, except
        /// for inventory and consume failures, whose reason is not passed on because those listener
        /// methods take none.
        /// </summary>
        private class UnityGooglePlayPurchaseListener : AndroidJavaProxy
        {
            private IUnityGooglePlayPurchaseListener _listener;

            public UnityGooglePlayPurchaseListener( IUnityGooglePlayPurchaseListener listener ): base( "com.garnorex.unity.UnityGooglePlayPurchaseListener" )
            {
                _listener = listener;
            }

            public void onSetupSucceeded()
            {
                _listener.OnSetupSucceeded();
            }

            public void onSetupFailed(int reason)
            {
                _listener.OnSetupFailed((StoreInitializationFailureReason)reason);
            }

            public void onQueryInventorySucceeded(string json)
            {
                _listener.OnQueryInventorySucceeded(json);
            }

            public void onQueryInventoryFailed(int reason)
            {
                _listener.OnQueryInventoryFailed();
            }

            public void onPurchaseSucceeded(string productId, string transactionId, string receipt, string signature)
            {
                _listener.OnPurchaseSucceeded(productId, transactionId, receipt, signature);
            }

            public void onPurchaseFailed(string productId, int reason)
            {
                _listener.OnPurchaseFailed(productId, (StorePurchaseFailureReason)reason);
            }

            public void onConsumePurchaseSucceeded(string productId)
            {
                _listener.OnConsumePurchaseSucceeded(productId);
            }

            public void onConsumePurchaseFailed(string productId, int reason)
            {
                _listener.OnConsumePurchaseFailed(productId);
            }
        }
    }
}
