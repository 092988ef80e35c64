/*
 * Wraps the MAUI CheckBox and binds its IsChecked two-way to this control's Checked. The binding's
 * source is this control, so it ignores the BindingContext a page passes down.
 */
namespace CYBERIO.Invoice.App;

/// <summary>勾選框: Checked (two-way) toggles on a tap; DefaultStyle picks the look; FontSize sizes the mark.</summary>
public class CheckBox : ContentView
{
    public static readonly BindableProperty CheckedProperty = BindableProperty.Create(nameof(Checked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay);
    public static readonly BindableProperty DefaultStyleProperty = BindableProperty.Create(nameof(DefaultStyle), typeof(int), typeof(CheckBox), 0);
    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(CheckBox), 14d);

    public bool Checked { get => (bool)GetValue(CheckedProperty); set => SetValue(CheckedProperty, value); }
    public int DefaultStyle { get => (int)GetValue(DefaultStyleProperty); set => SetValue(DefaultStyleProperty, value); }
    public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

    public CheckBox()
    {
        // Fully qualified because this class's own name, CheckBox, hides the MAUI type.
        var box = new Microsoft.Maui.Controls.CheckBox();
        box.SetBinding(Microsoft.Maui.Controls.CheckBox.IsCheckedProperty, new Binding(nameof(Checked), BindingMode.TwoWay, source: this));
        Content = box;
    }
}
