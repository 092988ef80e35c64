/*
 * Gives a CancelEntryBase a filled, rounded background made from its BackgroundColor and Radius
 * when Radius is nonzero; a zero Radius keeps the default background. This is applied once, when
 * the element is attached; later changes to Radius or color are not reapplied here.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using CYBERIO.Invoice.App.Droid;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using Rect = Android.Graphics.Rect;

[assembly: ExportRenderer(typeof(CancelEntryBase), typeof(CancelEntryBaseRenderer))]
namespace CYBERIO.Invoice.App.Droid
{
    public class CancelEntryBaseRenderer : VisualElementRenderer<CancelEntryBase>
    {
        public CancelEntryBaseRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(Microsoft.Maui.Controls.Platform.ElementChangedEventArgs<CancelEntryBase> e)
        {
            base.OnElementChanged(e);
            if (Element != null && Element.Radius != 0)
            {
                var density = Context.Resources.DisplayMetrics.Density;
                GradientDrawable gd = new GradientDrawable();
                gd.SetColor((int)Element.BackgroundColor.ToAndroid());
                // Radius is taken in dp and scaled to pixels, e.g. 8 at density 3 gives a 24 px
                // corner.
                gd.SetCornerRadius(Element.Radius * density);
                this.SetBackground(gd);
            }
        }
    }
}
