using System.Windows.Input;

namespace CYBERIO.Invoice.App;

/// <summary>Picker whose TapCommand runs when an item is picked.</summary>
public class TPPicker : Picker
{
    public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(TPPicker), null);

    public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }

    public TPPicker()
    {
        SelectedIndexChanged += (sender, e) =>
        {
            if (TapCommand != null && TapCommand.CanExecute(null))
                TapCommand.Execute(null);
        };
    }
}
