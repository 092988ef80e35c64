using System.Windows.Input;

namespace CYBERIO.Invoice.App;

/// <summary>Picker whose TapCommand runs when an item is picked.</summary>
public class TPPicker : Picker
{
    public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(TPPicker), null);

    public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }

    public TPPicker()
    {
        // The first index comes from the binding, not a pick.
        int lastIndex = -1;
        SelectedIndexChanged += (sender, e) =>
        {
            var picked = lastIndex != -1;
            lastIndex = SelectedIndex;
            if (picked && TapCommand != null && TapCommand.CanExecute(null))
                TapCommand.Execute(null);
        };
    }
}
