using System.Runtime.CompilerServices;

namespace CYBERIO.Invoice.App;

public class TPButton : Button
{
    public static readonly BindableProperty FillBackgroundColorProperty =
    BindableProperty.Create("FillBackgroundColor", typeof(Color), typeof(TPButton), default(Color), BindingMode.OneWay, propertyChanging: null);

    /// <summary>
    /// Hides Button.Clicked, so handlers attached through a TPButton reference run only from
    /// FireClick, not from taps.
    /// </summary>
    public event EventHandler? Clicked;


    public Color FillBackgroundColor
    {
        get { return (Color)GetValue(FillBackgroundColorProperty); }
        set { SetValue(FillBackgroundColorProperty, value); }
    }

    protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
    }

    public TPButton()
	{
	}
	
	public void FireClick()
	{
		// The command runs before Clicked is raised. With no command bound, only the event fires.
		Command?.Execute(CommandParameter);

		Clicked?.Invoke(this, EventArgs.Empty);
	}

}
