using Android.Content;
using Java.Util;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;

namespace CYBERIO.Invoice.App.Droid
{
    public class WebViewBaseRenderer : WebViewRenderer
    {

        public WebViewBaseRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Microsoft.Maui.Controls.WebView> e)
        {
            base.OnElementChanged(e);
            //In the case below, we define setSupportMultipleWindows(true), which allows the JS of the WebView
            //to open a new windows through JS like window.open() for example.
            //If you only define setSupportMultipleWindows() but not define setWebChromeClient(), you will probably experience the following behavior:
            //The window which shall be opened through window.open() is not shown at all
            //The WebView closes immediatelly
            //The behavior which is defined in IWebViewDelegate via Navigating() and Navigated() is not called
            //So finally after defining setSupportMultipleWindows() you need to define a corresponding setWebChromeClient() with corresponding code for closing a window
            if (Control != null)
            {
                Control.Settings.SetSupportMultipleWindows(true);
                // A new chrome client is created on each element change and replaces the one set
                // before.
                Control.SetWebChromeClient(new MyWebViewClient());
            }
        }
    }

    /// <summary>
    /// Both overrides only call the base class, so creating and closing windows keep the default
    /// WebChromeClient behavior.
    /// </summary>
    public class MyWebViewClient : Android.Webkit.WebChromeClient
    {

        //override WebChromeClient method
        public override void OnCloseWindow(Android.Webkit.WebView window)
        {
            base.OnCloseWindow(window);
        }

        //override WebChromeClient method
        public override bool OnCreateWindow(Android.Webkit.WebView view, bool isDialog, bool isUserGesture, Android.OS.Message resultMsg)
        {
            return base.OnCreateWindow(view, isDialog, isUserGesture, resultMsg);
        }
    }
}
