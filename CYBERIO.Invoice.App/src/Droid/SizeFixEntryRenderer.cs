/*
 * Applies the Entry's FontSize to the native text field in Sp units when the element is attached
 * and again each time FontSize changes.
 */
using Android.Runtime;
using CYBERIO.Invoice.App;
using CYBERIO.Invoice.App.Droid;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Graphics.Platform;
using System;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Android.Content;
using Microsoft.Maui.Controls;

[assembly: ExportRenderer(typeof(CYBERIO.Invoice.App.SizeFixEntry),
typeof(SizeFixEntryRenderer))]

namespace CYBERIO.Invoice.App.Droid
{
    public class SizeFixEntryRenderer : EntryRenderer
    {
        public SizeFixEntryRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

			if (Control != null && Element != null)
			{
				// Sp units scale with both screen density and the user's system font-size setting,
				// so the text can grow past the requested value.
				Control.SetTextSize(Android.Util.ComplexUnitType.Sp, Convert.ToSingle(Element.FontSize));
			}
		}

		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			// Only FontSize changes reapply the size; the base renderer handles every other
			// property.
			if (e.PropertyName == Microsoft.Maui.Controls.Entry.FontSizeProperty.PropertyName)
			{
				Control.SetTextSize(Android.Util.ComplexUnitType.Sp, Convert.ToSingle(Element.FontSize));
			}
		}

	}



}
