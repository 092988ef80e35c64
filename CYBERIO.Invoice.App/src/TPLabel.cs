/*
 * Maps IsUnderLine onto TextDecorations: true gives Underline and false gives None.
 */
namespace CYBERIO.Invoice.App;

/// <summary>Label that can be underlined.</summary>
public class TPLabel : Label
{
    public static readonly BindableProperty IsUnderLineProperty = BindableProperty.Create(nameof(IsUnderLine), typeof(bool), typeof(TPLabel), false,
        propertyChanged: (b, o, n) => ((Label)b).TextDecorations = (bool)n ? TextDecorations.Underline : TextDecorations.None);

    public bool IsUnderLine { get => (bool)GetValue(IsUnderLineProperty); set => SetValue(IsUnderLineProperty, value); }
}
