/*
 * A Button subclass that adds a bindable fill colour and a public method for raising the button's
 * click from code.
 */
using System.Runtime.CompilerServices;

namespace CYBERIO.Invoice.App;

public class TPButton : Button
{
    /// <summary>
    /// The binding defaults to one-way and there is no change callback, so setting the colour only
    /// stores the value.
    /// </summary>
    public static readonly BindableProperty FillBackgroundColorProperty =
    BindableProperty.Create("FillBackgroundColor", typeof(Color), typeof(TPButton), default(Color), BindingMode.OneWay, propertyChanging: null);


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
	
	/// <summary>
	/// Lets other code trigger the same click handling as a user tap.
	/// </summary>
	public void FireClick()
	{
		// Button's own click: the command runs, then Clicked is raised.
		SendClicked();
	}

}
