/*
 * Defines bindable state shared by the cancelable entry controls and no behaviour of its own. The
 * converters in Converters.cs turn EntryText into the clear button's visibility and ShowType into
 * the underline's visibility.
 */
using System.Windows.Input;

namespace CYBERIO.Invoice.App;

/// <summary>可取消輸入控制項基底: the text, placeholder, colour and size the inner entry mirrors, the cancel command, the underline and the corner radius (Android draws it).</summary>
public class CancelEntryBase : ContentView
{
    /// <summary>
    /// Two-way by default, so text typed into the inner entry flows back to the bound property
    /// without Mode being set in XAML.
    /// </summary>
    public static readonly BindableProperty EntryTextProperty = BindableProperty.Create(nameof(EntryText), typeof(string), typeof(CancelEntryBase), null, BindingMode.TwoWay);
    public static readonly BindableProperty EntryPlaceholderProperty = BindableProperty.Create(nameof(EntryPlaceholder), typeof(string), typeof(CancelEntryBase), null);
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CancelEntryBase), Colors.Black);
    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(CancelEntryBase), 14d);
    /// <summary>
    /// No command by default, so nothing is called on cancel unless one is bound.
    /// </summary>
    public static readonly BindableProperty CancelCommandProperty = BindableProperty.Create(nameof(CancelCommand), typeof(ICommand), typeof(CancelEntryBase), null);
    /// <summary>
    /// Fully qualified because inside this class the property named ShowType hides the enum type of
    /// the same name.
    /// </summary>
    public static readonly BindableProperty ShowTypeProperty = BindableProperty.Create(nameof(ShowType), typeof(ShowType), typeof(CancelEntryBase), global::CYBERIO.Invoice.App.ShowType.None);
    /// <summary>
    /// Typed float rather than double, so a value set from code needs a float literal to pass the
    /// bindable type check.
    /// </summary>
    public static readonly BindableProperty RadiusProperty = BindableProperty.Create(nameof(Radius), typeof(float), typeof(CancelEntryBase), 0f);

    public string EntryText { get => (string)GetValue(EntryTextProperty); set => SetValue(EntryTextProperty, value); }
    public string EntryPlaceholder { get => (string)GetValue(EntryPlaceholderProperty); set => SetValue(EntryPlaceholderProperty, value); }
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
    public ICommand CancelCommand { get => (ICommand)GetValue(CancelCommandProperty); set => SetValue(CancelCommandProperty, value); }
    public ShowType ShowType { get => (ShowType)GetValue(ShowTypeProperty); set => SetValue(ShowTypeProperty, value); }
    public float Radius { get => (float)GetValue(RadiusProperty); set => SetValue(RadiusProperty, value); }
}
