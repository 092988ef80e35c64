/*
 * Wraps a date-picking entry, held in the XAML-named field entry, and adds a clear button and a
 * password eye toggle. The constructor binds the entry's text, placeholder, colour, size, password
 * flag and date-picker settings to this control's own properties, so a value set on either side
 * reaches the other. Clearing empties the text, resets the date and then runs CancelCommand. The
 * toggle flips password masking and swaps the eye icon. The bindings must come after
 * InitializeComponent, because that call is what assigns entry.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CYBERIO.Invoice.App;

public partial class CencelEntryDatePciker : CancelEntryBase
{
    /// <summary>
    /// Gives derived classes the inner entry typed as a plain Entry, without its date-picker
    /// members.
    /// </summary>
    protected Entry MyEntry
    {
        get { return entry; }
    }
    public bool ShowDelete
    {
        get => (bool)GetValue(ShowDeleteProperty);
        set => SetValue(ShowDeleteProperty, value);
    }

    public bool IsPassword
    {
        get { return (bool)GetValue(IsPasswordProperty); }
        set { SetValue(IsPasswordProperty, value); }
    }

    public bool ShowEye
    {
        get { return (bool)GetValue(ShowEyeProperty); }
        set { SetValue(ShowEyeProperty, value); }
    }

    public Color EyeColor
    {
        get { return (Color)GetValue(EyeColorProperty); }
        set { SetValue(EyeColorProperty, value); }
    }

    /// <summary>
    /// This icon and CloseEye are built anew on each read, so each takes the EyeColor current at
    /// that moment; an icon already shown keeps its old colour until the next toggle.
    /// </summary>
    public FontImageSource OpenEye => new FontImageSource()
    {
        FontFamily = "IconFonts",
        Color = EyeColor,
        Glyph = "\uF070",
        Size = 40
    };

    public FontImageSource CloseEye => new FontImageSource()
    {
        FontFamily = "IconFonts",
        Color = EyeColor,
        Glyph = "\uF06E",
        Size = 40
    };
    public event EventHandler<TextChangedEventArgs> TextChanged;
    public DateTime? SelectDate
    {
        get => (DateTime?)GetValue(SelectDateProperty);
        set => SetValue(SelectDateProperty, value);
    }
    public string Format
    {
        get => (string)GetValue(FormatProperty);
        set => SetValue(FormatProperty, value);
    }
    public string CancelButtonText
    {
        get => (string)GetValue(CancelButtonTextProperty);
        set => SetValue(CancelButtonTextProperty, value);
    }
    public bool ShowFuture
    {
        get => (bool)GetValue(ShowFutureProperty);
        set => SetValue(ShowFutureProperty, value);
    }
    public CencelEntryDatePciker()
    {
        InitializeComponent();
        // Every binding uses this control as its source with TwoWay mode. The explicit mode
        // replaces the OneWay default registered for Format, CancelButtonText and ShowFuture, so a
        // change made inside the entry is written back here as well.
        entry.SetBinding(Entry.TextProperty, new Binding { Source = this, Path = nameof(EntryText), Mode = BindingMode.TwoWay });
        entry.SetBinding(Entry.PlaceholderProperty, new Binding { Source = this, Path = nameof(EntryPlaceholder), Mode = BindingMode.TwoWay });
        entry.SetBinding(Entry.TextColorProperty, new Binding { Source = this, Path = nameof(TextColor), Mode = BindingMode.TwoWay });
        entry.SetBinding(Entry.FontSizeProperty, new Binding { Source = this, Path = nameof(FontSize), Mode = BindingMode.TwoWay });
        entry.SetBinding(Entry.IsPasswordProperty, new Binding { Source = this, Path = nameof(IsPassword), Mode = BindingMode.TwoWay });
        entry.SetBinding(EntryDatePicker.SelectDateProperty, new Binding { Source = this, Path = nameof(SelectDate), Mode = BindingMode.TwoWay });
        entry.SetBinding(EntryDatePicker.FormatProperty, new Binding { Source = this, Path = nameof(Format), Mode = BindingMode.TwoWay });
        entry.SetBinding(EntryDatePicker.CancelButtonTextProperty, new Binding { Source = this, Path = nameof(CancelButtonText), Mode = BindingMode.TwoWay });
        entry.SetBinding(EntryDatePicker.ShowFutureProperty, new Binding { Source = this, Path = nameof(ShowFuture), Mode = BindingMode.TwoWay });
    }
    private void Button_Clicked(object sender, EventArgs e)
    {
        EntryText = string.Empty;
        // The default of DateTime? is null, so the date is cleared rather than set to
        // DateTime.MinValue.
        SelectDate = default;
        // The command is optional. It runs only after the text and date have been reset, and only
        // if CanExecute allows it; null is the parameter for both calls.
        if (CancelCommand != null && CancelCommand.CanExecute(null))
        {
            CancelCommand.Execute(null);
        }
    }
    private void TogglePassword(object sender, EventArgs e)
    {
        // Reads this control's IsPassword, not the entry's, and writes the inverse to the entry;
        // the TwoWay binding then carries the new value back. Example: IsPassword false sets the
        // entry to true, and IsPassword becomes true.
        entry.IsPassword = !IsPassword;
        // A masked entry shows OpenEye, and an unmasked one shows CloseEye.
        eyeImg.Source = entry.IsPassword ? OpenEye : CloseEye;
    }

    /// <summary>
    /// This property and TextCanChangedProperty are registered under string names and have no
    /// property wrapper in this class, so they are reached only through GetValue/SetValue or XAML.
    /// </summary>
    public static readonly BindableProperty EntryActionProperty = BindableProperty.Create("EntryAction", typeof(EntryActionType), typeof(CencelEntryDatePciker), EntryActionType.Default, BindingMode.TwoWay);
    public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(CencelEntryDatePciker), false, BindingMode.TwoWay);
    public static readonly BindableProperty ShowDeleteProperty = BindableProperty.Create(nameof(ShowDelete), typeof(bool), typeof(CencelEntryDatePciker), true, BindingMode.TwoWay);
    public static readonly BindableProperty ShowEyeProperty = BindableProperty.Create(nameof(ShowEye), typeof(bool), typeof(CencelEntryDatePciker), false, BindingMode.TwoWay);
    /// <summary>
    /// Default tint for both eye icons, read each time an icon is built.
    /// </summary>
    public static readonly BindableProperty EyeColorProperty = BindableProperty.Create(nameof(EyeColor), typeof(Color), typeof(CencelEntryDatePciker), Color.FromArgb("#18bc9c"), BindingMode.TwoWay);
    public static readonly BindableProperty TextCanChangedProperty = BindableProperty.Create("TextCanChanged", typeof(bool), typeof(CencelEntryDatePciker), true, BindingMode.TwoWay);
    public static readonly BindableProperty SelectDateProperty = BindableProperty.Create(nameof(SelectDate), typeof(DateTime?), typeof(CencelEntryDatePciker), null, BindingMode.TwoWay);
    /// <summary>
    /// The default date format, which reaches the entry's own Format through the constructor's
    /// binding.
    /// </summary>
    public static readonly BindableProperty FormatProperty = BindableProperty.Create(nameof(Format), typeof(string), typeof(CencelEntryDatePciker), "yyyy/MM/dd", BindingMode.OneWay);
    public static readonly BindableProperty CancelButtonTextProperty = BindableProperty.Create(nameof(CancelButtonText), typeof(string), typeof(CencelEntryDatePciker), "清除", BindingMode.OneWay);
    public static readonly BindableProperty ShowFutureProperty = BindableProperty.Create(nameof(ShowFuture), typeof(bool), typeof(CencelEntryDatePciker), true, BindingMode.OneWay);
}
