/*
 * Gives pages a shared shell. The bindable Show* flags rebuild the navigation bar and toolbar
 * through UpdateToolbar whenever one changes, and the constructor runs it once with the defaults.
 * Appearing, disappearing and the hardware back button are passed on to the BaseViewModel found in
 * BindingContext. When Content is assigned, OnPropertyChanged wraps it in a Grid under an
 * ActivityIndicator bound to IsLoading, and keeps that Grid so that assigning the Grid itself is
 * not wrapped again.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

/// <summary>
/// 頁面基底: the page's view model hears OnAppearing/OnDisappearing; the toolbar carries the remind, barcode, back and
/// modal-close actions the Show* flags ask for; IsLoading of the view model shows a busy overlay over the content.
/// Unless DisabledParnetScroll is set, the content scrolls.
/// </summary>
public class BasePage : ContentPage
{
    public static readonly BindableProperty ShowBackProperty = BindableProperty.Create(nameof(ShowBack), typeof(bool), typeof(BasePage), true, propertyChanged: ToolbarChanged);
    public static readonly BindableProperty ShowBarCodeProperty = BindableProperty.Create(nameof(ShowBarCode), typeof(bool), typeof(BasePage), true, propertyChanged: ToolbarChanged);
    public static readonly BindableProperty ShowMenuProperty = BindableProperty.Create(nameof(ShowMenu), typeof(bool), typeof(BasePage), true, propertyChanged: ToolbarChanged);
    public static readonly BindableProperty ShowModalCloseProperty = BindableProperty.Create(nameof(ShowModalClose), typeof(bool), typeof(BasePage), false, propertyChanged: ToolbarChanged);
    public static readonly BindableProperty ShowNavBarProperty = BindableProperty.Create(nameof(ShowNavBar), typeof(bool), typeof(BasePage), true, propertyChanged: ToolbarChanged);
    public static readonly BindableProperty ShowRemindProperty = BindableProperty.Create(nameof(ShowRemind), typeof(bool), typeof(BasePage), true, propertyChanged: ToolbarChanged);
    /// <summary>
    /// Read only at the moment content is wrapped and has no change callback, so it takes effect
    /// only if it is set before Content.
    /// </summary>
    public static readonly BindableProperty DisabledParnetScrollProperty = BindableProperty.Create(nameof(DisabledParnetScroll), typeof(bool), typeof(BasePage), false);

    public bool ShowBack { get => (bool)GetValue(ShowBackProperty); set => SetValue(ShowBackProperty, value); }
    public bool ShowBarCode { get => (bool)GetValue(ShowBarCodeProperty); set => SetValue(ShowBarCodeProperty, value); }
    public bool ShowMenu { get => (bool)GetValue(ShowMenuProperty); set => SetValue(ShowMenuProperty, value); }
    public bool ShowModalClose { get => (bool)GetValue(ShowModalCloseProperty); set => SetValue(ShowModalCloseProperty, value); }
    public bool ShowNavBar { get => (bool)GetValue(ShowNavBarProperty); set => SetValue(ShowNavBarProperty, value); }
    public bool ShowRemind { get => (bool)GetValue(ShowRemindProperty); set => SetValue(ShowRemindProperty, value); }
    public bool DisabledParnetScroll { get => (bool)GetValue(DisabledParnetScrollProperty); set => SetValue(DisabledParnetScrollProperty, value); }

    /// <summary>
    /// The Grid built around the last content, compared in OnPropertyChanged so that setting
    /// Content to it does not start another wrap.
    /// </summary>
    Grid wrapper;

    public BasePage()
    {
        // Applies the default flags once, because the property-changed callbacks fire only when a
        // value differs from its default.
        UpdateToolbar();
    }

    /// <summary>
    /// Null when the binding context is not a BaseViewModel; the members below then do nothing or
    /// leave the work to the platform.
    /// </summary>
    protected BaseViewModel ViewModel => BindingContext as BaseViewModel;

    protected override void OnAppearing()
    {
        base.OnAppearing();
        ViewModel?.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        ViewModel?.OnDisappearing();
    }

    protected override bool OnBackButtonPressed()
    {
        // With no view model the platform handles back; otherwise returning true consumes the
        // press and GoBack decides where to go.
        if (ViewModel == null)
            return base.OnBackButtonPressed();
        ViewModel.GoBack();
        return true;
    }

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        // Content != wrapper ends the recursion: assigning the grid raises this again with Content
        // equal to wrapper. A null Content is left alone.
        if (propertyName == nameof(Content) && Content != wrapper && Content != null)
        {
            // The page's own content goes under the busy overlay (and into a ScrollView unless DisabledParnetScroll).
            var inner = Content;
            var grid = wrapper = new Grid();
            // Content that is already a ScrollView is not nested inside another one.
            grid.Add(DisabledParnetScroll || inner is ScrollView ? inner : new ScrollView { Content = inner });
            var indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            // Both bindings resolve against the page's BindingContext, inherited through the grid,
            // so the indicator shows and spins only while IsLoading is true.
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            indicator.SetBinding(IsVisibleProperty, "IsLoading");
            grid.Add(indicator);
            Content = grid;
        }
    }

    static void ToolbarChanged(BindableObject bindable, object oldValue, object newValue) => ((BasePage)bindable).UpdateToolbar();

    void UpdateToolbar()
    {
        NavigationPage.SetHasNavigationBar(this, ShowNavBar);
        NavigationPage.SetHasBackButton(this, ShowBack);
        // Cleared first so that repeated calls, one for each flag change, never add an item twice.
        ToolbarItems.Clear();
        // Each action reads ViewModel when tapped, so a BindingContext set after construction is
        // still used, and a null command does nothing.
        if (ShowRemind)
            ToolbarItems.Add(Item("remind", "remind.png", () => ViewModel?.OnGoNotifyList?.Execute(null)));
        if (ShowBarCode)
            ToolbarItems.Add(Item("barcode", "barcode.png", () => ViewModel?.OnGoMyBarCode?.Execute(null)));
        if (ShowModalClose)
            ToolbarItems.Add(Item("close", "close.png", () => DependencyService.Get<INavigationService>().PopModalAsync()));
    }

    /// <summary>
    /// Wraps the action in a Command so that a tap runs it with no parameter.
    /// </summary>
    static ToolbarItem Item(string text, string icon, Action action) => new ToolbarItem { Text = text, IconImageSource = icon, Command = new Command(action) };
}
