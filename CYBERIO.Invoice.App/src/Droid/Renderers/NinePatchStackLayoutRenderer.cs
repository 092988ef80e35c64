/*
 * Sets a NinePatchStackLayout's native background to the app drawable whose resource name matches
 * BackgroundImage. This is done once on attach; an unknown name leaves the background as it was.
 */
using Android.Content;
using CYBERIO.Invoice.App.Droid.Renderers;
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using System.IO;
using _Microsoft.Android.Resource.Designer.ResourceConstant;

[assembly: ExportRenderer(typeof(NinePatchStackLayout), typeof(NinePatchStackLayoutRenderer))]
namespace CYBERIO.Invoice.App.Droid.Renderers
{
    public class NinePatchStackLayoutRenderer : VisualElementRenderer<NinePatchStackLayout>
    {
        public NinePatchStackLayoutRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(Microsoft.Maui.Controls.Platform.ElementChangedEventArgs<NinePatchStackLayout> e)
        {
            base.OnElementChanged(e);
            if (Element != null && Element.BackgroundImage != null)
            {
                // Resource names are looked up by reflection on the generated Drawable constants,
                // e.g. "Images/Card.png" lowers to "card", found as the static field
                // Drawable.card. A missing field makes ?. yield null, and the as cast gives no
                // value.
                int? resource = typeof(Drawable).GetField(Path.GetFileNameWithoutExtension(Element.BackgroundImage.ToLower()))?.GetValue(null) as int?;
                if (resource.HasValue)
                    this.SetBackgroundResource(resource.Value);
            }
        }
    }
}
