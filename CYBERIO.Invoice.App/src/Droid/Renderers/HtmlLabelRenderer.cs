/*
 * Registered for the Label type, so every label rendered through it has its Text parsed as HTML
 * and shown as styled spans. Text is parsed once on attach and again on each Text change. Font
 * size in dp is set only on attach.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using CYBERIO.Invoice.App;
using CYBERIO.Invoice.App.Droid.Renderers;
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using System;
using System.ComponentModel;
using Font = Microsoft.Maui.Font;

[assembly: ExportRenderer(typeof(Label), typeof(HtmlLabelRenderer))]
namespace CYBERIO.Invoice.App.Droid.Renderers
{
    public class HtmlLabelRenderer : LabelRenderer
    {
        public HtmlLabelRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(Microsoft.Maui.Controls.Platform.ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (Element != null && Control != null)
            {
                ISpanned htmlSpan;
                // API level 24 and above use the overload with a mode flag; older versions have
                // only the single-argument form.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
                {  // Nougat +
                    // A null Text is parsed as an empty string.
                    htmlSpan = Android.Text.Html.FromHtml(Element.Text ?? string.Empty, FromHtmlOptions.ModeCompact);
                }
                else
                {  // deprecated
                    htmlSpan = Android.Text.Html.FromHtml(Element.Text ?? string.Empty);
                }
                // TextFormatted replaces the plain text the base renderer put on the control.
                Control.TextFormatted = htmlSpan;
                Control.SetTextSize(Android.Util.ComplexUnitType.Dip, Convert.ToSingle(Element.FontSize));
            }
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The base runs first, so its plain-text update is then overwritten by the parsed
            // spans.
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Label.TextProperty.PropertyName)
            {
                ISpanned htmlSpan;
                if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
                {  // Nougat +
                    htmlSpan = Android.Text.Html.FromHtml(Element.Text, FromHtmlOptions.ModeCompact);
                }
                else
                {  // deprecated
                    htmlSpan = Android.Text.Html.FromHtml(Element.Text);
                }
                Control.TextFormatted = htmlSpan;
            }
        }
    }
}
