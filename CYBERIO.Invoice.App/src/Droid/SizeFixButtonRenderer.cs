/*
 * Applies the Button's FontSize to the native Android button in Dip units when the element is
 * attached and again each time FontSize changes.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using CYBERIO.Invoice.App;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android.AppCompat;
using Microsoft.Maui.Controls.Platform;
using Button = Microsoft.Maui.Controls.Button;
using Label = Microsoft.Maui.Controls.Label;

[assembly: ExportRenderer(typeof(CYBERIO.Invoice.App.SizeFixButton),
    typeof(CYBERIO.Invoice.App.Droid.SizeFixButtonRenderer))]

namespace CYBERIO.Invoice.App.Droid
{
    public class SizeFixButtonRenderer : ButtonRenderer
    {
        public SizeFixButtonRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

			if (Control != null && Element != null)
			{
				// Dip units keep the size density-independent without applying the system font
				// scale.
				Control.SetTextSize(Android.Util.ComplexUnitType.Dip, Convert.ToSingle(Element.FontSize));
			}
		}

		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			// The match is on the property-name string, so Entry's FontSize name also matches the
			// button's FontSize change.
			if (e.PropertyName == Microsoft.Maui.Controls.Entry.FontSizeProperty.PropertyName)
			{
				Control.SetTextSize(Android.Util.ComplexUnitType.Dip, Convert.ToSingle(Element.FontSize));
			}
		}

	}



}
