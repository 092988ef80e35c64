/*
 * Restyles the Android date picker for TPDatePicker: it pins the element to start alignment,
 * removes the native background and padding, sets the font size in Sp and shows the PlaceHolder as
 * the hint.
 */
using Android.Content.Res;
using Android.Graphics.Drawables;
using CYBERIO.Invoice.App;
using CYBERIO.Invoice.App.Droid;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android.AppCompat;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Graphics.Platform;
using System;
using Android.Content;
using Microsoft.Maui.Graphics;
using DatePickerRenderer = Microsoft.Maui.Controls.Compatibility.Platform.Android.DatePickerRenderer;

[assembly: ExportRenderer(typeof(TPDatePicker),
    typeof(TPDatePickerRenderer))]
namespace CYBERIO.Invoice.App.Droid
{
	public class TPDatePickerRenderer : DatePickerRenderer
	{
		public TPDatePickerRenderer(Context context) : base(context)
		{

		}
		protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
		{
			base.OnElementChanged(e);
			if (Control != null && Element != null)
			{
				// This writes to the shared element, so any HorizontalOptions set in shared code
				// is overridden with Start.
				Element.HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.Start;
				// A transparent ColorDrawable replaces the native background, including its
				// underline.
				Control.SetBackground(new ColorDrawable(Android.Graphics.Color.Transparent));

				Control.SetPadding(0, 0, 0, 0);

				var TPDatePicker = Element as TPDatePicker;

				Control.SetTextSize(Android.Util.ComplexUnitType.Sp, Convert.ToSingle(Element.FontSize));
				// An empty or null PlaceHolder leaves the native hint unchanged.
				if (!string.IsNullOrEmpty(TPDatePicker.PlaceHolder))
				{
					Control.Hint = TPDatePicker.PlaceHolder;
				}

			}
		}
	}
}
