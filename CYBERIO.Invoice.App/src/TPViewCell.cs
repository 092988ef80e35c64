namespace CYBERIO.Invoice.App;

/// <summary>ViewCell with a pressed colour (SelectedColor) and BackgroundColor; MauiProgram's cell mapping draws them on Android.</summary>
public class TPViewCell : ViewCell
{
    public static readonly BindableProperty SelectedColorProperty = BindableProperty.Create(nameof(SelectedColor), typeof(Color), typeof(TPViewCell), null);
    public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(TPViewCell), Colors.White);

    public Color SelectedColor { get => (Color)GetValue(SelectedColorProperty); set => SetValue(SelectedColorProperty, value); }
    public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
}
