/*
 * Makes a StackLayout tappable. One TapGestureRecognizer, added in the constructor, checks the
 * bound Command and, when it may run, executes it with CommandParameter and then raises Click.
 */
using System.Windows.Input;

namespace CYBERIO.Invoice.App;

/// <summary>StackLayout acting as a button: a tap runs Command and then raises Click (as Android's renderer does on lift).</summary>
public class PressStackLayout : StackLayout
{
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(PressStackLayout), null);
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(PressStackLayout), null);
    public static readonly BindableProperty PressColorProperty = BindableProperty.Create(nameof(PressColor), typeof(Color), typeof(PressStackLayout), null);

    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    public Color PressColor { get => (Color)GetValue(PressColorProperty); set => SetValue(PressColorProperty, value); }

    public event EventHandler Click;

    public PressStackLayout()
    {
        var tap = new TapGestureRecognizer();
        tap.Tapped += (sender, e) =>
        {
            // With no Command, or when CanExecute is false, the tap does nothing, so Click
            // handlers never hear of it either.
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
                // Click fires only after Execute returns, so listeners run after the command has
                // been started.
                FireClick();
            }
        };
        GestureRecognizers.Add(tap);
    }

    /// <summary>
    /// Public so other code can raise Click without a tap or a command check.
    /// </summary>
    public void FireClick() => Click?.Invoke(this, EventArgs.Empty);
}
