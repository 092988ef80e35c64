/*
 * Draws a TPStackLayout's Android background as one GradientDrawable. The static mapper copies six
 * view properties into handler properties. The UpdateValue override first runs the mapper for the
 * changed property, then rebuilds the drawable from all stored values and sets it as the platform
 * view's background. The same drawable is reused on every call, so settings made earlier, such as
 * the oval shape or the stroke, stay in place.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Handlers;

namespace CYBERIO.Invoice.App;

public class TPStackLayoutHandler : LayoutHandler
{
    /// <summary>
    /// The base ViewMapper entries are kept. The six added entries only store values; all drawing
    /// happens in UpdateValue.
    /// </summary>
    public static IPropertyMapper<TPStackLayout, TPStackLayoutHandler> PropertyMapper =
       new PropertyMapper<TPStackLayout, TPStackLayoutHandler>(ViewHandler.ViewMapper)
       {
           [nameof(TPStackLayout.FillBackgroundColor)] = MapFillBackgroundColor,
           [nameof(TPStackLayout.BorderRadius)] = MapBorderRadius,
           [nameof(TPStackLayout.AndroidBorderRadius)] = MapAndroidBorderRadius,
           [nameof(TPStackLayout.BorderWidth)] = MapBorderWidth,
           [nameof(TPStackLayout.BorderColor)] = MapBorderColor,
           [nameof(TPStackLayout.ShowType)] = MapShowType
       };

    #region "Properties"

    /// <summary>
    /// There is one drawable per handler and it is changed in place. After SetShape(Oval) runs,
    /// nothing sets the shape back to a rectangle.
    /// </summary>
    private GradientDrawable drawable = new GradientDrawable();

    public Microsoft.Maui.Graphics.Color FillBackgroundColor { get; private set; }
    public float BorderRadius { get; private set; }
    public Microsoft.Maui.Thickness AndroidBorderRadius { get; private set; }
    public int BorderWidth { get; private set; }
    public Microsoft.Maui.Graphics.Color BorderColor { get; private set; }
    public TPStackLayoutType ShowType { get; private set; }
    #endregion

    #region "Method"

    public TPStackLayoutHandler() : base(PropertyMapper, null)
    {
    }
    public override void UpdateValue(string property)
    {
        // The mapper first takes the changed value into the handler, then the drawable is built from it.
        base.UpdateValue(property);
        // Density turns device-independent units into pixels. For example, BorderRadius 8 at
        // density 2.75 gives a 22 px corner radius.
        var d = Context.Resources.DisplayMetrics.Density;
        if (FillBackgroundColor != null)
        {
            drawable.SetColor((int)FillBackgroundColor.ToAndroid());
        }

        // A single uniform radius is used only for the Default type with a positive BorderRadius.
        // Every other case uses the four AndroidBorderRadius values.
        if (BorderRadius > 0 && ShowType == TPStackLayoutType.Default)
        {
            drawable.SetCornerRadius(BorderRadius * d);
        }
        else
        {
            var BorderLeft = Convert.ToSingle(AndroidBorderRadius.Left * d);
            var BorderTop = Convert.ToSingle(AndroidBorderRadius.Top * d);
            var BorderRight = Convert.ToSingle(AndroidBorderRadius.Right * d);
            var BorderBottom = Convert.ToSingle(AndroidBorderRadius.Bottom * d);

            // SetCornerRadii takes x,y pairs for the top-left, top-right, bottom-right and
            // bottom-left corners, so Left, Top, Right and Bottom feed those corners in that
            // order.
            drawable.SetCornerRadii(new float[] {
                BorderLeft,BorderLeft,
                BorderTop,BorderTop,
                BorderRight,BorderRight,
                BorderBottom,BorderBottom
            });
        }

        if (BorderWidth > 0)
        {
            var width = BorderWidth;
            // Width is truncated to whole pixels. For example, a width of 1 at density 2.75 gives
            // 2 px.
            drawable.SetStroke((int)(width * d), BorderColor.ToAndroid());

            ((TPStackLayout)VirtualView).Padding = (Microsoft.Maui.Thickness)BorderWidth;
        }

        // An oval fills the view's bounds, so it is a true circle only when the view is square.
        if (ShowType == TPStackLayoutType.Circle)
        {
            drawable.SetShape(ShapeType.Oval);
        }
        Microsoft.Maui.Controls.Platform.ViewExtensions.SetBackground(PlatformView, drawable);
    }
    #endregion

    #region Mapper
    public static void MapFillBackgroundColor(TPStackLayoutHandler handler, TPStackLayout view) { handler.FillBackgroundColor = view.FillBackgroundColor; }
    public static void MapBorderRadius(TPStackLayoutHandler handler, TPStackLayout view) { handler.BorderRadius = view.BorderRadius; }
    public static void MapAndroidBorderRadius(TPStackLayoutHandler handler, TPStackLayout view) { handler.AndroidBorderRadius = view.AndroidBorderRadius; }
    public static void MapBorderWidth(TPStackLayoutHandler handler, TPStackLayout view) { handler.BorderWidth = view.BorderWidth; }
    public static void MapBorderColor(TPStackLayoutHandler handler, TPStackLayout view) { handler.BorderColor = view.BorderColor; }
    public static void MapShowType(TPStackLayoutHandler handler, TPStackLayout view) { handler.ShowType = view.ShowType; }

    #endregion
}
