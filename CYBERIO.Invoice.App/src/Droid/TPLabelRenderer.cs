/*
 * Styles TPLabel on Android when the element is attached: it underlines the text when IsUnderLine
 * is set and sizes the text in Dip from FontSize.
 */
using System;
using Android.Content;
using Android.Graphics;
using CYBERIO.Invoice.App;
using CYBERIO.Invoice.App.Droid;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Compatibility.Platform.Android.AppCompat;
using Microsoft.Maui.Controls.Platform;
using LabelRenderer = Microsoft.Maui.Controls.Compatibility.Platform.Android.LabelRenderer;
using Attribute = Android.Resource.Attribute;

[assembly: ExportRenderer(typeof(TPLabel),
    typeof(TPLabelRenderer))]
namespace CYBERIO.Invoice.App.Droid
{
    public class TPLabelRenderer : LabelRenderer
    {
        public TPLabelRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

			if (Control != null && Element != null)
			{
				var tpLabel = (TPLabel)Element;
				if (tpLabel.IsUnderLine)
				{
					// The flags are assigned rather than combined, so the paint ends up with only
					// the underline flag.
					Control.PaintFlags = PaintFlags.UnderlineText;
				}

				// The size is applied only here, so later FontSize changes are handled only by the
				// base renderer.
				Control.SetTextSize(Android.Util.ComplexUnitType.Dip, Convert.ToSingle(Element.FontSize));
			}

		}


	}
}
