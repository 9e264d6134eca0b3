/*
 * Unity component controlling a Java web view. Init creates the Java object and passes it a proxy
 * bound to this component; the load, navigation, script and layout methods forward straight to
 * Java, while page events coming back through the proxy are routed to the callbacks set here.
 * Callbacks are read when an event arrives, so they can be set before or after Init. Destroying
 * the component destroys the Java view and clears every callback.
 */
using UnityEngine;

namespace Briletro
{
    public class WebViewObject : MonoBehaviour
    {
        private const string JavaClassName = "com.garnorex.unity.UnityWebView";
        /// <summary>
        /// Private, yet read directly by the nested listener class, which has access because it is
        /// nested.
        /// </summary>
        private WebViewShouldStartLoadingCallback _shouldStartLoading;
        private WebViewDidFailLoadingCallback _didFailLoading;
        private WebViewDidFinishLoadingCallback _didFinishLoading;
        private WebViewJsCallback _jsCallback;
        private AndroidJavaObject _webView;

        public WebViewObject ()
        {

        }

        public void Init()
        {
            _webView = new AndroidJavaObject(JavaClassName);
            UnityWebViewListener listener = new UnityWebViewListener(this);
            // The listener keeps a reference to this component; Java calls into it for each page
            // event.
            _webView.Call("init", listener);
        }

        public void LoadData(string data, string mimeType, string encoding, string baseURL)
        {
            // Like every forwarding method, this needs Init first, since _webView is null until
            // then.
            _webView.Call("loadData", data, mimeType, encoding, baseURL);
        }

        public void LoadHTMLString(string data, string baseURL)
        {
            _webView.Call("loadHTMLString", data, baseURL);
        }

        public void LoadURL(string url)
        {
            _webView.Call("loadUrl", url);
        }

        public void PostURL(string url, string data)
        {
            _webView.Call("postUrl", url, data);
        }

        public void StopLoading()
        {
            _webView.Call("stopLoading");
        }

        public void Reload()
        {
            _webView.Call("reload");
        }

        public bool CanGoBack()
        {
            return _webView.Call<bool>("canGoBack");
        }

        public bool CanGoForward()
        {
            return _webView.Call<bool>("canGoForward");
        }

        public void GoBack()
        {
            _webView.Call("goBack");
        }

        public void GoForward()
        {
            _webView.Call("goForward");
        }

        public void EvaluateJS(string js)
        {
            _webView.Call("evaluateJS", js);
        }

        public void SetVisible(bool b)
        {
            _webView.Call("setVisible", b);
        }

        public void SetMargins(int left, int top, int right, int bottom)
        {
            _webView.Call("setMargins", left, top, right, bottom);
        }

        public void SetScalesPageToFit(bool scalesPageToFit)
        {
            _webView.Call("setScalesPageToFit", scalesPageToFit);
        }

        public void SetJavascriptInterfaceScheme(string scheme)
        {
            _webView.Call("setJavascriptInterfaceScheme", scheme);
        }

        public void SetShouldStartLoading(WebViewShouldStartLoadingCallback callback)
        {
            _shouldStartLoading = callback;
        }

        public void SetDidFailLoading(WebViewDidFailLoadingCallback callback)
        {
            _didFailLoading = callback;
        }

        public void SetDidFinishLoading(WebViewDidFinishLoadingCallback callback)
        {
            _didFinishLoading = callback;
        }

        public void SetJSCallback(WebViewJsCallback callback)
        {
            _jsCallback = callback;
        }

        /// <summary>
        /// Entry point for script messages; with no callback set, the message is dropped.
        /// </summary>
        public void OnJsCallback(string message)
        {
            if (_jsCallback != null) {
                _jsCallback(message);
            }
        }

        /// <summary>
        /// Runs when Unity destroys the component: the Java view is destroyed before its reference
        /// is disposed, then the callbacks are cleared so later events find nothing to call.
        /// </summary>
        private void OnDestroy() {
            if (_webView != null) {
                _webView.Call("destroy");
                _webView.Dispose();
                _webView = null;
            }
            _shouldStartLoading = null;
            _didFailLoading = null;
            _didFinishLoading = null;
            _jsCallback = null;
        }

        private class UnityWebViewListener : AndroidJavaProxy {
            private WebViewObject _context;

            public UnityWebViewListener( WebViewObject context ) : base( "com.garnorex.unity.UnityWebViewListener" )
            {
                _context = context;
            }

            /// <summary>
            /// The callback's answer goes back to Java unchanged; with no callback, including after
            /// OnDestroy, the answer is false.
            /// </summary>
            public bool onShouldStartLoading(string url)
            {
                if (_context._shouldStartLoading != null) {
                    return _context._shouldStartLoading(url);
                }
                return false;
            }

            /// <summary>
            /// Failure and finish events are dropped when no callback is set.
            /// </summary>
            public void onDidFailLoading(string url)
            {
                if (_context._didFailLoading != null) {
                    _context._didFailLoading(url);
                }
            }

            public void onDidFinishLoading(string url)
            {
                if (_context._didFinishLoading != null) {
                    _context._didFinishLoading(url);
                }
            }

            /// <summary>
            /// The string is passed on unchanged through OnJsCallback, so it goes through the same
            /// null check.
            /// </summary>
            public void onJSCallback(string url)
            {
                _context.OnJsCallback(url);
            }
        }
    }
}
