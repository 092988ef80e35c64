/*
 * Stores the look of a bordered StackLayout as bindable properties: fill and border colours, a
 * single corner radius, a border width, a Thickness for Android radii and a ShowType enum. No code
 * here reads them; they only carry values from XAML or bindings to whatever draws the layout.
 */
namespace CYBERIO.Invoice.App;

/// <summary>有外框的 StackLayout; the fill, border and corners are drawn by TPStackLayoutHandler on Android.</summary>
public class TPStackLayout : StackLayout
{
    /// <summary>
    /// Both colours default to null rather than to a Color, so code reading them must allow null.
    /// </summary>
    public static readonly BindableProperty FillBackgroundColorProperty = BindableProperty.Create(nameof(FillBackgroundColor), typeof(Color), typeof(TPStackLayout), null);
    public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(TPStackLayout), null);
    /// <summary>
    /// The radius is declared as a float and the width as an int. Both default to zero, so an unset
    /// layout has no border width and a zero radius.
    /// </summary>
    public static readonly BindableProperty BorderRadiusProperty = BindableProperty.Create(nameof(BorderRadius), typeof(float), typeof(TPStackLayout), 0f);
    public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(int), typeof(TPStackLayout), 0);
    public static readonly BindableProperty AndroidBorderRadiusProperty = BindableProperty.Create(nameof(AndroidBorderRadius), typeof(Thickness), typeof(TPStackLayout), default(Thickness));
    public static readonly BindableProperty ShowTypeProperty = BindableProperty.Create(nameof(ShowType), typeof(TPStackLayoutType), typeof(TPStackLayout), TPStackLayoutType.Default);

    public Color FillBackgroundColor { get => (Color)GetValue(FillBackgroundColorProperty); set => SetValue(FillBackgroundColorProperty, value); }
    public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
    public float BorderRadius { get => (float)GetValue(BorderRadiusProperty); set => SetValue(BorderRadiusProperty, value); }
    public int BorderWidth { get => (int)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
    public Thickness AndroidBorderRadius { get => (Thickness)GetValue(AndroidBorderRadiusProperty); set => SetValue(AndroidBorderRadiusProperty, value); }
    public TPStackLayoutType ShowType { get => (TPStackLayoutType)GetValue(ShowTypeProperty); set => SetValue(ShowTypeProperty, value); }
}
