/*
 * Adapts the billing callbacks to the generic store listener: each callback is forwarded,
 * inventory JSON is decoded into StoreProductData objects, purchase details are packed into a
 * StorePurchaseData, and consume results are reported as finished transactions with an empty
 * transaction id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
    public class UnityGooglePlayPurchase : IUnityGooglePlayPurchaseListener
    {
        private IStorePurchaseListener _listener;

        public UnityGooglePlayPurchase( IStorePurchaseListener listener )
        {
            _listener = listener;
        }

        public void OnSetupSucceeded()
        {
            _listener.OnSetupSucceeded();
        }

        public void OnSetupFailed(StoreInitializationFailureReason reason)
        {
            _listener.OnSetupFailed(reason);
        }

        public void OnQueryInventorySucceeded(string json)
        {
            // The JSON must decode to an array; each element is read with GetObject and converted,
            // and an empty array yields an empty list.
            var dic = JsonDecoder.Decode(json) as List<object>;
            List<StoreProductData> retList = new List<StoreProductData>();
            for( int i = 0; i < dic.Count; ++i )
            {
                var obj = dic.GetObject(i);
                var data = DeserializeProduct( obj );
                retList.Add( data );
            }
            // The whole list is delivered in one callback after every entry is converted.
            _listener.OnRetrieveProductSucceeded( retList );
        }

        public void OnQueryInventoryFailed()
        {
            _listener.OnRetrieveProductFailed();
        }

        public void OnPurchaseSucceeded(string productId, string transactionId, string receipt, string signature)
        {
            StorePurchaseData data = new StorePurchaseData();
            data.productId = productId;
            data.transactionId = transactionId;
            data.receipt = receipt;
            data.signature = signature;
            _listener.OnPurchaseSucceeded( data );
        }

        public void OnPurchaseFailed(string productId, StorePurchaseFailureReason reason)
        {
            _listener.OnPurchaseFailed( productId, reason );
        }

        public void OnConsumePurchaseSucceeded(string productId)
        {
            // Consume callbacks carry only the product id, so String.Empty fills the transaction
            // id.
            _listener.OnFinishTransactionSucceeded( productId, String.Empty );
        }

        public void OnConsumePurchaseFailed(string productId)
        {
            _listener.OnFinishTransactionFailed( productId, String.Empty );
        }

        /// <summary>
        /// Reads each field with GetString; localizedPrice arrives as a string and float.Parse uses
        /// the current culture, so for example 1.99 needs a culture with a dot as decimal
        /// separator, and a value that does not parse throws, so no list is delivered.
        /// </summary>
        private static StoreProductData DeserializeProduct( Dictionary<string, object> jsonObject )
        {
            return new StoreProductData(){
                localizedPriceString = jsonObject.GetString( "localizedPriceString" ),
                localizedTitle = jsonObject.GetString( "localizedTitle" ),
                localizedDescription = jsonObject.GetString( "localizedDescription" ),
                isoCurrencyCode = jsonObject.GetString( "isoCurrencyCode" ),
                localizedPrice = float.Parse( jsonObject.GetString( "localizedPrice" ) ),
                productId = jsonObject.GetString( "productId" ),
                transactionId = jsonObject.GetString( "transactionId" ),
                receipt = jsonObject.GetString( "receipt" ),
                signature = jsonObject.GetString( "signature" )
            };
        }
    }
}
