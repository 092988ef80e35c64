/*
 * Holds two bindable values for a StackLayout background: an image given as a string and edge
 * insets given as a Thickness. They default to null and to zero on every side, and no code here
 * reads or draws them.
 */
namespace CYBERIO.Invoice.App;

/// <summary>StackLayout with a stretched (nine-patch) background image; Android's renderer draws it.</summary>
public class NinePatchStackLayout : StackLayout
{
    public static readonly BindableProperty BackgroundImageProperty = BindableProperty.Create(nameof(BackgroundImage), typeof(string), typeof(NinePatchStackLayout), null);
    public static readonly BindableProperty BackgroundEdgeInsetsProperty = BindableProperty.Create(nameof(BackgroundEdgeInsets), typeof(Thickness), typeof(NinePatchStackLayout), default(Thickness));

    public string BackgroundImage { get => (string)GetValue(BackgroundImageProperty); set => SetValue(BackgroundImageProperty, value); }
    public Thickness BackgroundEdgeInsets { get => (Thickness)GetValue(BackgroundEdgeInsetsProperty); set => SetValue(BackgroundEdgeInsetsProperty, value); }
}
