using System.Windows.Input;

namespace CYBERIO.Invoice.App;

/// <summary>Hidden picker opened from code (Click; Android's renderer shows a list dialog); TapCommand runs when an item is picked.</summary>
public class TPMiniPicker : Picker
{
    public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(TPMiniPicker), null);

    public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }

    /// <summary>Opens the list; set by the platform renderer.</summary>
    public Action Click;

    public TPMiniPicker()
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
