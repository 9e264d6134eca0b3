#if !UNITY_WP8

using System;
using UnityEngine;

using Briletro;

namespace Briletro
{
    public class WebView
    {

        WebViewObject _webView;

        public WebView()
        {
        }

        public void Init()
        {
            var o = new GameObject("WebView");
            UnityEngine.Object.DontDestroyOnLoad(o);
            _webView = o.AddComponent<WebViewObject>();
            _webView.Init();
        }

        public void Destroy()
        {
            if (_webView != null)
            {
                UnityEngine.Object.DestroyImmediate(_webView.gameObject);
                _webView = null;
            }
        }

        public void LoadData(string data, string mimeType, string encoding, string baseURL)
        {
            _webView.LoadData(data, mimeType, encoding, baseURL);        
        }

        public void LoadHTMLString(string data, string baseURL)
        {
            _webView.LoadHTMLString(data, baseURL);        
        }
        
        public void LoadURL(string url)
        {
            _webView.LoadURL(url);
        }

        public void PostURL(string url, string data)
        {
            _webView.PostURL(url, data);
        }

        public void StopLoading()
        {
            _webView.StopLoading();
        }
        
        public void Reload()
        {
            _webView.Reload();
        }

        public bool CanGoBack()
        {
           return _webView.CanGoBack();
        }
        
        public bool CanGoForward()
        {
            return _webView.CanGoForward();
        }
        
        public void GoBack()
        {
            _webView.GoBack();
        }
        
        public void GoForward()
        {
            _webView.GoForward();
        }
        
        public void EvaluateJS(string js)
        {
            _webView.EvaluateJS(js);
        }
        
        public void SetVisible(bool b)
        {
            _webView.SetVisible(b);
        }

        public void SetMargins(int left, int top, int right, int bottom)
        {
            _webView.SetMargins(left, top, right, bottom);
        }

        public void SetScalesPageToFit(bool scalesPageToFit)
        {
            _webView.SetScalesPageToFit(scalesPageToFit);
        }

        public void SetJavascriptInterfaceScheme(string scheme)
        {
            _webView.SetJavascriptInterfaceScheme(scheme);
        }

        public void SetShouldStartLoading(WebViewShouldStartLoadingCallback callback)
        {
            _webView.SetShouldStartLoading(callback);   
        }

        public void SetDidFailLoading(WebViewDidFailLoadingCallback callback)
        {
            _webView.SetDidFailLoading(callback);
        }

        public void SetDidFinishLoading(WebViewDidFinishLoadingCallback callback)
        {
            _webView.SetDidFinishLoading(callback);
        }

        public void SetJSCallback(WebViewJsCallback callback)
        {
            _webView.SetJSCallback(callback);
        }
    }

}

#endif
