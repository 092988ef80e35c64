/*
 * A date field with a clear button and an optional eye toggle, built around the picker named
 * entry. The constructor binds the picker's text, placeholder, colour, font size, password flag,
 * date, format, cancel text, future-date flag and show type to this control's bindable properties,
 * all two-way, so a change on either side reaches the other. The clear button resets text and
 * date, then runs CancelCommand if it allows; the eye handler flips the picker's password mode and
 * swaps the icon.
 */
namespace CYBERIO.Invoice.App;

/// <summary>
/// 有清除按紐的日期
/// </summary>
public partial class CencelEntryTWEntryDatePciker : CancelEntryBase
{
    public CencelEntryTWEntryDatePciker()
    {
        // InitializeComponent must run first because it creates entry and eyeImg; the SetBinding
        // calls below would otherwise work on a null field.
        InitializeComponent();

        // Each binding takes this control as source and the picker as target, so the picker needs
        // no BindingContext of its own.
        entry.SetBinding(Entry.TextProperty, new Binding
        {
            Source = this,
            Path = EntryTextProperty.PropertyName,
            Mode = BindingMode.TwoWay
        });
        entry.SetBinding(Entry.PlaceholderProperty, new Binding
        {
            Source = this,
            Path = EntryPlaceholderProperty.PropertyName,
            Mode = BindingMode.TwoWay
        });
        entry.SetBinding(Entry.TextColorProperty, new Binding
        {
            Source = this,
            Path = TextColorProperty.PropertyName,
            Mode = BindingMode.TwoWay
        });
        entry.SetBinding(Entry.FontSizeProperty, new Binding
        {
            Source = this,
            Path = FontSizeProperty.PropertyName,
            Mode = BindingMode.TwoWay
        });
        // The path is the CLR name IsPassword, which is also the name registered by
        // IsPasswordProperty, so it resolves the same as the PropertyName form used above.
        entry.SetBinding(Entry.IsPasswordProperty, new Binding
        {
            Source = this,
            Path = nameof(IsPassword),
            Mode = BindingMode.TwoWay
        });
        entry.SetBinding(TWEntryDatePicker.SelectDateProperty, new Binding
        {
            Source = this,
            Path = SelectDateProperty.PropertyName,
            Mode = BindingMode.TwoWay
        });
        // The explicit TwoWay mode overrides the OneWay default that FormatProperty registers; the
        // same holds for the cancel text, future flag and show type bindings below.
        entry.SetBinding(TWEntryDatePicker.FormatProperty, new Binding
        {
            Source = this,
            Path = FormatProperty.PropertyName,
            Mode = BindingMode.TwoWay
        });
        entry.SetBinding(TWEntryDatePicker.CancelButtonTextProperty, new Binding
        {
            Source = this,
            Path = CancelButtonTextProperty.PropertyName,
            Mode = BindingMode.TwoWay
        });
        entry.SetBinding(TWEntryDatePicker.ShowFutureProperty, new Binding
        {
            Source = this,
            Path =ShowFutureProperty.PropertyName,
            Mode = BindingMode.TwoWay
        });
        // DateShowTypeProperty is declared further down, but the path is only a string, so the
        // order of the static fields does not matter here.
        entry.SetBinding(TWEntryDatePicker.ShowTypeProperty, new Binding
        {
            Source = this,
            Path = nameof(DateShowType),
            Mode = BindingMode.TwoWay
        });
    }

    /// <summary>
    /// Registered under the name EntryAction with EntryActionType.Default until set; there is no
    /// CLR property for it, so it is reached through GetValue/SetValue or XAML.
    /// </summary>
    public static readonly BindableProperty EntryActionProperty = BindableProperty.Create("EntryAction", typeof(EntryActionType), typeof(CencelEntryTWEntryDatePciker), EntryActionType.Default, BindingMode.TwoWay);
    /// <summary>
    /// 顯示檢視日期圖按紐類型
    /// </summary>
    public TWEntryDatePickerShowType DateShowType
    {
        get => (TWEntryDatePickerShowType)GetValue(DateShowTypeProperty);
        set => SetValue(DateShowTypeProperty, value);
    }

    public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(CencelEntryTWEntryDatePciker), false, BindingMode.TwoWay);
    /// <summary>
    /// 取得或設定元件是否為密碼輸入
    /// </summary>
    public bool IsPassword
    {
        get => (bool)GetValue(IsPasswordProperty);
        set => SetValue(IsPasswordProperty, value);
    }

    public static readonly BindableProperty ShowDeleteProperty = BindableProperty.Create(nameof(ShowDelete), typeof(bool), typeof(CencelEntryTWEntryDatePciker),true, BindingMode.TwoWay);

    /// <summary>
    /// 取得或設定是否顯示清除按紐
    /// </summary>
    public bool ShowDelete
    {
        get => (bool)GetValue(ShowDeleteProperty);
        set => SetValue(ShowDeleteProperty, value);
    }

    public static readonly BindableProperty ShowEyeProperty = BindableProperty.Create(nameof(ShowEye), typeof(bool), typeof(CencelEntryTWEntryDatePciker), false, BindingMode.TwoWay);
    /// <summary>
    /// 取得或設定是否顯示眼睛圖示
    /// </summary>
    public bool ShowEye
    {
        get => (bool)GetValue(ShowEyeProperty);
        set => SetValue(ShowEyeProperty, value);
    }

    public static readonly BindableProperty EyeColorProperty = BindableProperty.Create(nameof(EyeColor), typeof(Color), typeof(CencelEntryTWEntryDatePciker), defaultValue: Color.FromArgb("#18bc9c"), defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// 取得或設定眼睛顏色
    /// </summary>
    public Color EyeColor
    {
        get => (Color)GetValue(EyeColorProperty);
        set => SetValue(EyeColorProperty, value);
    }
    /// <summary>
    /// 睁開眼睛
    /// </summary>
    public FontImageSource OpenEye
    {
        // A new FontImageSource is built on every read with the current EyeColor, so a colour
        // change shows only when TogglePassword next assigns the icon.
        get
        {
            return new FontImageSource
            {
                FontFamily = "IconFonts",
                Color = EyeColor,
                Glyph = "\uf070",
                Size = 40
            };
        }
    }
    /// <summary>
    /// 閉上眼睛
    /// </summary>
    public FontImageSource CloseEye
    {
        get
        {
            return new FontImageSource
            {
                FontFamily = "IconFonts",
                Color = EyeColor,
                Glyph = "\uf06e",
                Size = 40
            };
        }
    }

    public static readonly BindableProperty TextCanChangedProperty = BindableProperty.Create("TextCanChanged", typeof(bool), typeof(CencelEntryTWEntryDatePciker),defaultValue:true, defaultBindingMode: BindingMode.TwoWay);

    public event EventHandler<TextChangedEventArgs>? TextChanged;


    /// <summary>
    /// Null means no date is chosen; the clear button sets it back to null.
    /// </summary>
    public static readonly BindableProperty SelectDateProperty = BindableProperty.Create(nameof(SelectDate), typeof(DateTime?), typeof(CencelEntryTWEntryDatePciker),null,BindingMode.TwoWay);

    /// <summary>
    /// 取得或設定選取的日期
    /// </summary>
    public DateTime? SelectDate
    {
        get => (DateTime?)GetValue(SelectDateProperty);
        set => SetValue(SelectDateProperty, value);
    }



    public static readonly BindableProperty FormatProperty = BindableProperty.Create(nameof(Format), typeof(string), typeof(CencelEntryTWEntryDatePciker), "yyyy/MM/dd",BindingMode.OneWay);

    /// <summary>
    /// 取得或設定日期格式
    /// </summary>
    public string Format
    {
        get => (string)GetValue(FormatProperty);
        set => SetValue(FormatProperty, value);
    }

    public static readonly BindableProperty CancelButtonTextProperty = BindableProperty.Create(nameof(CancelButtonText), typeof(string), typeof(CencelEntryTWEntryDatePciker), "清除",BindingMode.OneWay);

    /// <summary>
    /// 取得或設定取消按鈕文字
    /// </summary>
    public string CancelButtonText
    {
        get => (string)GetValue(CancelButtonTextProperty);
        set => SetValue(CancelButtonTextProperty, value);
    }

    public static readonly BindableProperty ShowFutureProperty = BindableProperty.Create(nameof(ShowFuture), typeof(bool), typeof(CencelEntryTWEntryDatePciker), true,BindingMode.OneWay);

    /// <summary>
    /// 取得或設定是否顯示明日以後的日期
    /// </summary>
    public bool ShowFuture
    {
        get => (bool)GetValue(ShowFutureProperty);
        set => SetValue(ShowFutureProperty, value);
    }

    public static readonly BindableProperty DateShowTypeProperty = BindableProperty.Create(nameof(DateShowType), typeof(TWEntryDatePickerShowType), typeof(CencelEntryTWEntryDatePciker), TWEntryDatePickerShowType.None, BindingMode.OneWay);

    /// <summary>
    /// Lets derived classes reach the inner picker directly.
    /// </summary>
    protected TWEntryDatePicker MyEntry => entry;
    private void Button_Clicked(object? sender, EventArgs e)
    {
        // Text and date are both reset before the command runs, so the command sees the empty
        // state; the two-way bindings carry both resets to the picker.
        this.EntryText = string.Empty;
        this.SelectDate = null;
        // The property pattern skips a null CancelCommand, and CanExecute gets the same null
        // argument that Execute receives.
        if (this.CancelCommand is { } testDelegateCommand && testDelegateCommand.CanExecute(null))
        {
            testDelegateCommand.Execute(null);
        }
    }

    private void TogglePassword(object sender, EventArgs e)
    {
        // The new state is computed from this control's IsPassword, not the picker's; the
        // constructor's two-way binding pushes the picker's new value back to IsPassword, so
        // clicks alternate. Example: IsPassword false, click sets the picker to true, IsPassword
        // becomes true, and the next click sets false.
        entry.IsPassword = !IsPassword;
        // While the text is masked OpenEye is shown, otherwise CloseEye.
        eyeImg.Source = (entry.IsPassword) ? OpenEye : CloseEye;
    }
}
