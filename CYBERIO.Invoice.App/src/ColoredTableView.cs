/*
 * Adds two bindable properties to TableView, header colour and header height; the control stores
 * them and draws nothing itself.
 */
namespace CYBERIO.Invoice.App;

/// <summary>TableView with coloured group headers (drawn by ColoredTableViewRenderer on Android).</summary>
public class ColoredTableView : TableView
{
    public static readonly BindableProperty GroupHeaderColorProperty = BindableProperty.Create(nameof(GroupHeaderColor), typeof(Color), typeof(ColoredTableView), Colors.White);
    /// <summary>
    /// Height in device-independent units, 30 unless set.
    /// </summary>
    public static readonly BindableProperty GroupHeaderHeightProperty = BindableProperty.Create(nameof(GroupHeaderHeight), typeof(double), typeof(ColoredTableView), 30d);

    public Color GroupHeaderColor { get => (Color)GetValue(GroupHeaderColorProperty); set => SetValue(GroupHeaderColorProperty, value); }
    public double GroupHeaderHeight { get => (double)GetValue(GroupHeaderHeightProperty); set => SetValue(GroupHeaderHeightProperty, value); }
}
