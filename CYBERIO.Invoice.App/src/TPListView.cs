/*
 * Turns ListView taps into a command. Each ItemTapped hands the tapped item to TapCommand as both
 * the CanExecute and the Execute argument, and nothing runs when TapCommand is null or refuses it.
 */
using System.Windows.Input;

namespace CYBERIO.Invoice.App;

/// <summary>ListView whose TapCommand runs with the tapped item.</summary>
public class TPListView : ListView
{
    public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(TPListView), null);

    public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }

    public TPListView()
    {
        ItemTapped += (sender, e) =>
        {
            if (TapCommand != null && TapCommand.CanExecute(e.Item))
                TapCommand.Execute(e.Item);
        };
    }
}
