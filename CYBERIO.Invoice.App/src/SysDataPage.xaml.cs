/*
 * MAUI page code-behind exposing two bindable flags that XAML can bind to: a delete area shown by
 * default and an update button hidden by default.
 */
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.Controls.Xaml;

namespace CYBERIO.Invoice.App;

public partial class SysDataPage : BasePage
{
    /// <summary>
    /// Defaults to true, so the delete area shows unless a binding clears it.
    /// </summary>
    public static readonly BindableProperty ShowDeleteAreaProperty =
    BindableProperty.Create(nameof(ShowDeleteArea),
        typeof(bool),
        typeof(SysDataPage),
        true);

    public bool ShowDeleteArea
    {
        get => (bool)GetValue(ShowDeleteAreaProperty);
        set => SetValue(ShowDeleteAreaProperty, value);
    }

    public static readonly BindableProperty ShowUpdateButtonProperty =
    BindableProperty.Create(nameof(ShowUpdateButton),
        typeof(bool),
        typeof(SysDataPage),
        false);

    public bool ShowUpdateButton
    {
        get => (bool)GetValue(ShowUpdateButtonProperty);
        set => SetValue(ShowUpdateButtonProperty, value);
    }

    public SysDataPage()
    {
        // Loads the page's XAML markup.
        InitializeComponent();
    }
}
