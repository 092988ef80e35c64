/*
 * Applies the SizedFontLabel's FontSize to the native TextView in Dip units when the element is
 * attached and again each time FontSize changes.
 */
using System;
using System.ComponentModel;
using Android.Content;
using CYBERIO.Invoice.App;
using CYBERIO.Invoice.App.Droid;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;

[assembly: ExportRenderer(typeof(CYBERIO.Invoice.App.SizedFontLabel),
    typeof(SizeFixLabelRenderer))]
namespace CYBERIO.Invoice.App.Droid
{
    public class SizeFixLabelRenderer : LabelRenderer
    {
        public SizeFixLabelRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (Control != null && Element != null)
            {
                // Dip keeps the size density-independent and ignores the system font scale.
                Control.SetTextSize(Android.Util.ComplexUnitType.Dip, Convert.ToSingle(Element.FontSize));
            }
        }

		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			// Any other property change goes only to the base LabelRenderer.
			if (e.PropertyName == Label.FontSizeProperty.PropertyName)
			{
				Control.SetTextSize(Android.Util.ComplexUnitType.Dip, Convert.ToSingle(Element.FontSize));
			}
		}

	}
}
