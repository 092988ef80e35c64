/*
 * On Android, the terms web view stops navigation to any URL containing "tel:" and hands that URL
 * to the system launcher; all other navigation continues in the view.
 */
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using System;
using Unity;

namespace CYBERIO.Invoice.App
{
    public partial class TermsAgreePage : BasePage
    {
        public TermsAgreePage()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent, which creates webView.
            webView.Navigating += WebView_Navigating;
        }

        private void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            if (Device.RuntimePlatform == "Android")
            {
                var _urlResult = new Uri(e.Url);


                // Substring match on the whole URL, not a scheme comparison.
                if (_urlResult.ToString().Contains("tel:"))
                {
                    e.Cancel = true;
                    Launcher.TryOpenAsync(_urlResult);
                    return;
                }
            }
            // Reached on every other platform and for every URL without "tel:".
            e.Cancel = false;
        }
    }
}
