/*
 * Builds a one-row search bar in code: a star-width Entry, then a clear button and a search button
 * in auto-width columns. The entry's text is bound two-way to SearchText, so typed text flows out
 * to whatever binds SearchText, and values pushed in show in the entry. Both the keyboard's search
 * key and the search button run SearchCommand.
 */
using System.Windows.Input;

namespace CYBERIO.Invoice.App;

/// <summary>搜尋列: an entry for SearchText (two-way), a search button (SearchCommand) and a clear button (CancelSearchCommand).</summary>
public class SearchBarView : ContentView
{
    public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(SearchBarView), null);
    public static readonly BindableProperty SearchTextProperty = BindableProperty.Create(nameof(SearchText), typeof(string), typeof(SearchBarView), null, BindingMode.TwoWay);
    public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(SearchBarView), null);
    public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchBarView), null);
    public static readonly BindableProperty CancelSearchCommandProperty = BindableProperty.Create(nameof(CancelSearchCommand), typeof(ICommand), typeof(SearchBarView), null);

    public string ButtonText { get => (string)GetValue(ButtonTextProperty); set => SetValue(ButtonTextProperty, value); }
    public string SearchText { get => (string)GetValue(SearchTextProperty); set => SetValue(SearchTextProperty, value); }
    public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
    public ICommand SearchCommand { get => (ICommand)GetValue(SearchCommandProperty); set => SetValue(SearchCommandProperty, value); }
    public ICommand CancelSearchCommand { get => (ICommand)GetValue(CancelSearchCommandProperty); set => SetValue(CancelSearchCommandProperty, value); }

    public SearchBarView()
    {
        var entry = new Entry { HorizontalOptions = LayoutOptions.Fill, ReturnType = ReturnType.Search };
        // Every inner binding uses source: this, so the parts follow this view's own properties
        // rather than the BindingContext it inherits from the page.
        entry.SetBinding(Entry.TextProperty, new Binding(nameof(SearchText), BindingMode.TwoWay, source: this));
        entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
        // No ReturnCommandParameter is bound, so the keyboard path runs SearchCommand with a null
        // parameter, as the search button does.
        entry.SetBinding(Entry.ReturnCommandProperty, new Binding(nameof(SearchCommand), source: this));
        var cancel = new Button { Text = "✕" };
        cancel.Clicked += (sender, e) =>
        {
            // SearchText is cleared before the command runs, so CancelSearchCommand, which gets
            // null, already sees the empty text through a two-way binding.
            SearchText = string.Empty;
            CancelSearchCommand?.Execute(null);
        };
        var search = new Button();
        search.SetBinding(Button.TextProperty, new Binding(nameof(ButtonText), source: this));
        search.SetBinding(Button.CommandProperty, new Binding(nameof(SearchCommand), source: this));
        // Thickness(10, 5) gives 10 units left and right and 5 top and bottom.
        var grid = new Grid { ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Auto) }, Padding = new Thickness(10, 5) };
        grid.Add(entry, 0);
        grid.Add(cancel, 1);
        grid.Add(search, 2);
        Content = grid;
    }
}
