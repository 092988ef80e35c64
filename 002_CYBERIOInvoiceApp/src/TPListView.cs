using System.Windows.Input;

namespace CYBERIO.Invoice.App;

/// <summary>ListView whose TapCommand runs with the tapped item.</summary>
public class TPListView : ListView
{
    public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(TPListView), null);

    public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }

    public TPListView() : this(ListViewCachingStrategy.RecycleElement)
    {
    }

    /// <summary>The XAML's CachingStrategy attribute comes in through this constructor.</summary>
    public TPListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
    {
        ItemTapped += (sender, e) =>
        {
            if (TapCommand != null && TapCommand.CanExecute(e.Item))
                TapCommand.Execute(e.Item);
        };
    }
}
