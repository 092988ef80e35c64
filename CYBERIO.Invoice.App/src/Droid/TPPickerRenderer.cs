/*
 * Restyles the Android picker for TPPicker when the element is attached: it removes padding, makes
 * the background transparent and sets the text size in Sp from FontSize.
 */
using CYBERIO.Invoice.App;
using Microsoft.Maui.Controls.Compatibility.Platform.Android.AppCompat;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Graphics.Platform;
using System;
using Microsoft.Maui.Controls;
using CYBERIO.Invoice.App.Droid;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;

[assembly: ExportRenderer(typeof(TPPicker),
    typeof(TPPickerRenderer))]
namespace CYBERIO.Invoice.App.Droid
{
    public class TPPickerRenderer : PickerRenderer
    {
        public TPPickerRenderer(Context context) : base(context)
        {

        }
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                Control.SetPadding(0,0,0,0);
                // The transparent drawable replaces the native background, including its
                // underline.
                Control.SetBackground(new ColorDrawable(Android.Graphics.Color.Transparent));
                // Sp follows the system font scale; the size is not reapplied by this class when
                // FontSize later changes.
                Control.SetTextSize(Android.Util.ComplexUnitType.Sp, Convert.ToSingle(Element.FontSize));
            }
        }
    }
}
