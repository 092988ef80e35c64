/*
 * Draws TPStackLayout's background with one GradientDrawable held in a field: the fill color,
 * uniform or per-corner radii, a border stroke, and an oval shape for Circle. It sets the
 * element's Padding to the border width so content sits inside the stroke. On property changes it
 * updates the fill color when FillBackgroundColor changes and reapplies the stroke and padding.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using CYBERIO.Invoice.App;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using System;

[assembly: ExportRenderer(typeof(CYBERIO.Invoice.App.TPStackLayout),
    typeof(CYBERIO.Invoice.App.Droid.TPStackLayoutRenderer))]
namespace CYBERIO.Invoice.App.Droid
{
    public class TPStackLayoutRenderer : VisualElementRenderer<TPStackLayout>
    {
        /// <summary>
        /// Both methods change this one drawable in place, so changes show up through the
        /// background set in OnElementChanged.
        /// </summary>
        GradientDrawable drawable = new GradientDrawable();
        public TPStackLayoutRenderer(Context context) : base(context)
        {
         
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TPStackLayout> e)
        {
            base.OnElementChanged(e);
            var density = Context.Resources.DisplayMetrics.Density;

			if (Element != null)
            {
                drawable.SetColor(Element.FillBackgroundColor.ToAndroid());

                // A single radius is used only when BorderRadius > 0 and ShowType is RoundedRect;
                // every other case uses the per-corner AndroidBorderRadius.
                if (Element.BorderRadius > 0 && Element.ShowType == TPStackLayoutType.RoundedRect)
                {
                    drawable.SetCornerRadius(Element.BorderRadius * density);
                }
                else
                {
                    // SetCornerRadii takes x/y pairs for the top-left, top-right, bottom-right and
                    // bottom-left corners, so Left, Top, Right and Bottom map to those corners in
                    // that order; Left 4 at density 3 gives a 12 px top-left radius.
                    drawable.SetCornerRadii(new float[]
                    {
					    Convert.ToSingle(Element.AndroidBorderRadius.Left * density),
					    Convert.ToSingle(Element.AndroidBorderRadius.Left * density),
					    Convert.ToSingle(Element.AndroidBorderRadius.Top * density),
					    Convert.ToSingle(Element.AndroidBorderRadius.Top * density),
					    Convert.ToSingle(Element.AndroidBorderRadius.Right * density),
					    Convert.ToSingle(Element.AndroidBorderRadius.Right * density),
					    Convert.ToSingle(Element.AndroidBorderRadius.Bottom * density),
					    Convert.ToSingle(Element.AndroidBorderRadius.Bottom * density)
                    });

                }


                if (Element.BorderWidth > 0)
                {
                    drawable.SetStroke((int)(Element.BorderWidth * density), Element.BorderColor.ToAndroid());
                    // The double converts to a uniform Thickness, so content is inset by the
                    // border width on every side.
                    Element.Padding = Element.BorderWidth;
                }

                if (Element.ShowType == TPStackLayoutType.Circle)
                {
                    // Corner radii do not apply to an oval, and the oval fills the view bounds, so
                    // it is a circle only when the view is square.
                    drawable.SetShape(ShapeType.Oval);
                }

                this.SetBackground(drawable);
            }

        }

		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
            base.OnElementPropertyChanged(sender, e);
            var density = Context.Resources.DisplayMetrics.Density;

			if (e.PropertyName == "FillBackgroundColor")
			{
                drawable.SetColor(Element.FillBackgroundColor.ToAndroid());
			}

			// This runs on every property change, not only border ones, so the stroke and padding
			// are reapplied each time.
			if (Element.BorderWidth > 0)
			{
				drawable.SetStroke((int)(Element.BorderWidth * density), Element.BorderColor.ToAndroid());
				Element.Padding = Element.BorderWidth;
			}
		}
	}
}
