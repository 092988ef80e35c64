/*
 * Wraps an inner entry in a composite input control, forwarding this control's bindable properties
 * to it. The constructor binds those properties one-way into the entry; only the text binding runs
 * both ways, so typing writes back to EntryText. Text changes on the inner entry are raised again
 * through this control's own TextChanged event. The clear handler empties EntryText and then runs
 * CancelCommand when it can execute. The password toggle flips the entry's masking and swaps the
 * eye image, which is built from EyeColor and the current platform.
 */
using System;
using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace CYBERIO.Invoice.App;

/// <summary>
/// 可取消輸入控制項類別。
/// </summary>
public partial class CencelEntry : CancelEntryBase
{
    /// <summary>
    /// EntryAction儲存格社群屬性。
    /// </summary>
    public static readonly BindableProperty EntryActionProperty = BindableProperty.Create(
        "EntryAction", typeof(EntryActionType), typeof(CencelEntry), EntryActionType.Default, BindingMode.OneWay);

    /// <summary>
    /// Search儲存格社群屬性。
    /// </summary>
    public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(
        "SearchCommand", typeof(ICommand), typeof(CencelEntry), null, BindingMode.OneWay);

    /// <summary>
    /// 鍵盤儲存格社群屬性。
    /// </summary>
    public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(
        "Keyboard", typeof(Keyboard), typeof(CencelEntry), Keyboard.Default, BindingMode.OneWay);

    /// <summary>
    /// 英數字母的儲存格社群屬性。
    /// </summary>
    public static readonly BindableProperty EnglishAndNumOnlyProperty = BindableProperty.Create(
        "EnglishAndNumOnly", typeof(bool), typeof(CencelEntry), false, BindingMode.OneWay);

    /// <summary>
    /// 最大長度的儲存格社群屬性。
    /// </summary>
    public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(
        "MaxLength", typeof(int), typeof(CencelEntry), 100, BindingMode.OneWay);

    /// <summary>
    /// Password儲存格社群屬性。
    /// </summary>
    public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(
        "IsPassword", typeof(bool), typeof(CencelEntry), false, BindingMode.OneWay);

    /// <summary>
    /// ShowDelete儲存格社群屬性。
    /// </summary>
    public static readonly BindableProperty ShowDeleteProperty = BindableProperty.Create(
        "ShowDelete", typeof(bool), typeof(CencelEntry), true, BindingMode.OneWay);

    /// <summary>
    /// FocusAndLost儲存格社群屬性。
    /// </summary>
    public static readonly BindableProperty FocusAndLostCommandProperty = BindableProperty.Create(
        "FocusAndLostCommand", typeof(ICommand), typeof(CencelEntry), null, BindingMode.OneWay);

    /// <summary>
    /// Focus儲存格社群屬性。
    /// </summary>
    public static readonly BindableProperty FocusCommandProperty = BindableProperty.Create(
        "FocusCommand", typeof(ICommand), typeof(CencelEntry), null, BindingMode.OneWay);

    /// <summary>
    /// ShowEye儲存格社群屬性。
    /// </summary>
    public static readonly BindableProperty ShowEyeProperty = BindableProperty.Create(
        "ShowEye", typeof(bool), typeof(CencelEntry), false, BindingMode.OneWay);

    /// <summary>
    /// EyeColor儲存格社群屬性。
    /// </summary>
    public static readonly BindableProperty EyeColorProperty = BindableProperty.Create(
        "EyeColor", typeof(Color), typeof(CencelEntry), Color.FromArgb("#18bc9c"), BindingMode.OneWay);

    /// <summary>
    /// TextCanChanged儲存格社群屬性。
    /// </summary>
    public static readonly BindableProperty TextCanChangedProperty = BindableProperty.Create(
        "TextCanChanged", typeof(bool), typeof(CencelEntry), true, BindingMode.OneWay);

    /// <summary>
    /// 自輸入框。
    /// </summary>
    protected Entry MyEntry
    {
        get
        {
            // Gives subclasses access to the inner entry so they can work with it directly,
            // without going through the forwarded bindable properties.
            return this.entry;
        }
    }

    /// <summary>
    /// Gets or sets 焦點命令。
    /// </summary>
    public ICommand FocusAndLostCommand
    {
        get => (ICommand)this.GetValue(FocusAndLostCommandProperty);
        set => this.SetValue(FocusAndLostCommandProperty, value);
    }

    /// <summary>
    /// Gets or sets 顯示刪除按鈕。
    /// </summary>
    public bool ShowDelete
    {
        get => (bool)this.GetValue(ShowDeleteProperty);
        set => this.SetValue(ShowDeleteProperty, value);
    }

    /// <summary>
    /// Gets or sets 最大長度。
    /// </summary>
    public int MaxLength
    {
        get => (int)this.GetValue(MaxLengthProperty);
        set => this.SetValue(MaxLengthProperty, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether 英數字母。
    /// </summary>
    public bool EnglishAndNumOnly
    {
        get => (bool)this.GetValue(EnglishAndNumOnlyProperty);
        set => this.SetValue(EnglishAndNumOnlyProperty, value);
    }

    /// <summary>
    /// Gets or sets 鍵盤類型。
    /// </summary>
    public Keyboard Keyboard
    {
        get => (Keyboard)this.GetValue(KeyboardProperty);
        set => this.SetValue(KeyboardProperty, value);
    }

    /// <summary>
    /// Gets or sets Search命令。
    /// </summary>
    public ICommand SearchCommand
    {
        get => (ICommand)this.GetValue(SearchCommandProperty);
        set => this.SetValue(SearchCommandProperty, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether 輸入隱視。
    /// </summary>
    public bool IsPassword
    {
        get => (bool)this.GetValue(IsPasswordProperty);
        set => this.SetValue(IsPasswordProperty, value);
    }

    /// <summary>
    /// Gets or sets Action類型。
    /// </summary>
    public EntryActionType EntryAction
    {
        get => (EntryActionType)this.GetValue(EntryActionProperty);
        set => this.SetValue(EntryActionProperty, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether 顯示眼睛。
    /// </summary>
    public bool ShowEye
    {
        get => (bool)this.GetValue(ShowEyeProperty);
        set => this.SetValue(ShowEyeProperty, value);
    }

    /// <summary>
    /// Gets or sets 眼睛色彩。
    /// </summary>
    public Color EyeColor
    {
        get => (Color)this.GetValue(EyeColorProperty);
        set => this.SetValue(EyeColorProperty, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether 文字能變。
    /// </summary>
    public bool TextCanChanged
    {
        get => (bool)this.GetValue(TextCanChangedProperty);
        set => this.SetValue(TextCanChangedProperty, value);
    }

    /// <summary>
    /// Gets 開啟眼睛。
    /// </summary>
    public FontImageSource OpenEye
    {
        // Each read builds a new image source, so a later EyeColor change only appears the next
        // time the image is assigned.
        get
        {
            // The icon size depends on the platform: 25 on Android and 40 everywhere else, so on
            // iOS this icon is 40.
            return new FontImageSource()
            {
                FontFamily = "IconFonts",
                Color = this.EyeColor,
                Glyph = "\uF070",
                Size = DeviceInfo.Platform == DevicePlatform.Android ? 25 : 40,
            };
        }
    }

    /// <summary>
    /// Gets 關閉眼睛。
    /// </summary>
    public FontImageSource CloseEye
    {
        get
        {
            // The initializer's size of 25 is only an initial value; the platform check below
            // decides the final size.
            FontImageSource fontImageSource = new FontImageSource()
            {
                FontFamily = "IconFonts",
                Color = this.EyeColor,
                Glyph = "\uF06E",
                Size = 25,
            };

            // On Android the size stays 25; on any other platform it becomes 40, the same rule the
            // OpenEye icon uses.
            fontImageSource.Size = DeviceInfo.Platform == DevicePlatform.Android ? 25 : 40;
            return fontImageSource;
        }
    }

    /// <summary>
    /// 文字是否改變。
    /// </summary>
    public event EventHandler<TextChangedEventArgs> TextChanged;

    /// <summary>
    /// Initializes a new instance of the <see cref="CencelEntry"/> class.
    /// </summary>
    public CencelEntry()
    {
        // InitializeComponent must run before anything else, because it creates the inner entry
        // and the eye image that the following lines use.
        this.InitializeComponent();
        // Subscribes once per instance, so the control's TextChanged fires for every edit made in
        // the inner entry, including edits pushed through the EntryText binding.
        this.entry.TextChanged += this.Entry_TextChanged;

        // These bindings are one-way from this control to the inner entry, except Text: typing
        // writes back to EntryText.
        this.entry.SetBinding(ActionEntry.ActionTypeProperty, new Binding { Source = this, Path = "EntryAction", Mode = BindingMode.OneWay });
        // TwoWay, so user typing updates EntryText and setting EntryText in code replaces the
        // entry's text.
        this.entry.SetBinding(Entry.TextProperty, new Binding { Source = this, Path = "EntryText", Mode = BindingMode.TwoWay });
        // Each binding looks up its source property by its path string on this control, so
        // renaming a property without updating the matching path quietly stops the value from
        // flowing.
        this.entry.SetBinding(Entry.PlaceholderProperty, new Binding { Source = this, Path = "EntryPlaceholder", Mode = BindingMode.OneWay });
        this.entry.SetBinding(ActionEntry.SearchCommandProperty, new Binding { Source = this, Path = "SearchCommand", Mode = BindingMode.OneWay });
        this.entry.SetBinding(Entry.KeyboardProperty, new Binding { Source = this, Path = "Keyboard", Mode = BindingMode.OneWay });
        // Forwards the English-and-digits restriction to the ActionEntry, which applies it there.
        this.entry.SetBinding(ActionEntry.EnglishAndNumOnlyProperty, new Binding { Source = this, Path = "EnglishAndNumOnly", Mode = BindingMode.OneWay });
        this.entry.SetBinding(Entry.TextColorProperty, new Binding { Source = this, Path = "TextColor", Mode = BindingMode.OneWay });
        this.entry.SetBinding(Entry.FontSizeProperty, new Binding { Source = this, Path = "FontSize", Mode = BindingMode.OneWay });
        // MaxLength defaults to 100 through its bindable property declaration, so the entry is
        // capped at that length unless a different value is set.
        this.entry.SetBinding(Entry.MaxLengthProperty, new Binding { Source = this, Path = "MaxLength", Mode = BindingMode.OneWay });
        this.entry.SetBinding(Entry.IsPasswordProperty, new Binding { Source = this, Path = "IsPassword", Mode = BindingMode.OneWay });
        // FocusAndLostCommand reaches the entry through this binding, while FocusCommand,
        // ShowDelete, ShowEye and TextCanChanged are not bound here.
        this.entry.SetBinding(ActionEntry.FocusAndLostCommandProperty, new Binding { Source = this, Path = "FocusAndLostCommand", Mode = BindingMode.OneWay });
    }

    /// <summary>
    /// 設置輸入自焦點。
    /// </summary>
    public void SetEntryFocus()
    {
        // Lets callers move keyboard focus into the inner entry, since the wrapper itself does not
        // take text input.
        this.entry.Focus();
    }

    private void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Raises the event through a late-bound delegate call and passes the inner entry as
        // sender, not this control; nothing is raised when there are no subscribers.
        this.TextChanged?.DynamicInvoke(sender, e);
    }

    private void Entry_Focused(object sender, FocusEventArgs e)
    {
    }

    private void Button_Clicked(object sender, EventArgs e)
    {
        // Clearing EntryText goes through the two-way text binding, so the inner entry is emptied
        // and its TextChanged handler runs before the cancel command does.
        this.EntryText = string.Empty;
        // The command is optional: a null command or one that reports it cannot run with a null
        // parameter is skipped, and the text is still cleared.
        if (this.CancelCommand != null && this.CancelCommand.CanExecute(null))
        {
            this.CancelCommand.Execute(null);
        }
    }

    /// <summary>
    /// Toggles masking on the inner entry itself and leaves the IsPassword property of this control
    /// unchanged.
    /// </summary>
    private void TogglePassword(object sender, EventArgs e)
    {
        this.entry.IsPassword = !this.entry.IsPassword;
        // When the entry is masked after the flip, it shows OpenEye; when it is unmasked, it shows
        // CloseEye. Both are rebuilt with the current EyeColor.
        this.eyeImg.Source = this.entry.IsPassword ? this.OpenEye : this.CloseEye;
    }
}
