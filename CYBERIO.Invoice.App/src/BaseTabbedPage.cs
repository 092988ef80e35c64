/*
 * Base for tab hosts: the bindable item colours are copied straight onto TabbedPage's
 * UnselectedTabColor and SelectedTabColor when they are set, and the host's own view model is told
 * of appearing and disappearing.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

/// <summary>
/// 分頁基底: tab colours and font size of the XAML; the host's view model hears OnAppearing/OnDisappearing
/// (the tabs' own pages tell theirs).
/// </summary>
public class BaseTabbedPage : TabbedPage
{
    /// <summary>
    /// With a null default the callback runs only once a colour is set, so the tab colour stays as
    /// it is until then.
    /// </summary>
    public static readonly BindableProperty ItemColorProperty = BindableProperty.Create(nameof(ItemColor), typeof(Color), typeof(BaseTabbedPage), null,
        propertyChanged: (b, o, n) => ((TabbedPage)b).UnselectedTabColor = (Color)n);
    public static readonly BindableProperty ItemSelectedColorProperty = BindableProperty.Create(nameof(ItemSelectedColor), typeof(Color), typeof(BaseTabbedPage), null,
        propertyChanged: (b, o, n) => ((TabbedPage)b).SelectedTabColor = (Color)n);
    /// <summary>
    /// Has no callback, so the value is only stored here for bindings to read.
    /// </summary>
    public static readonly BindableProperty ItemFontSizeProperty = BindableProperty.Create(nameof(ItemFontSize), typeof(double), typeof(BaseTabbedPage), 13d);

    public Color ItemColor { get => (Color)GetValue(ItemColorProperty); set => SetValue(ItemColorProperty, value); }
    public Color ItemSelectedColor { get => (Color)GetValue(ItemSelectedColorProperty); set => SetValue(ItemSelectedColorProperty, value); }
    public double ItemFontSize { get => (double)GetValue(ItemFontSizeProperty); set => SetValue(ItemFontSizeProperty, value); }

    /// <summary>The argument the page was opened with.</summary>
    public object Arg { get; }

    public BaseTabbedPage()
    {
    }

    /// <summary>
    /// Keeps the argument for the page's lifetime; Arg has no setter.
    /// </summary>
    public BaseTabbedPage(object arg)
    {
        Arg = arg;
    }

    /// <summary>
    /// Only the host's BindingContext is told here; each tab page reports its own appearing.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
        (BindingContext as BaseViewModel)?.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        (BindingContext as BaseViewModel)?.OnDisappearing();
    }
}
