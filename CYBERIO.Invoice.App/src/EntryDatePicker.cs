/*
 * Keeps Text and SelectDate in step both ways. A SelectDate change reformats Text through
 * ShowDate, and a text change is parsed back through ParseDate into SelectDate. FormatDate and
 * ParseDate are virtual, so a derived picker can change how a date is written and read while the
 * syncing stays here.
 */
namespace CYBERIO.Invoice.App;

/// <summary>
/// 日期輸入框: an Entry showing SelectDate in Format (Android's renderer opens a date dialog with a clear button,
/// CancelButtonText, and no future dates unless ShowFuture). Typed text in Format sets SelectDate.
/// </summary>
public class EntryDatePicker : Entry
{
    /// <summary>
    /// Two-way, so a date picked in the control reaches the bound view model.
    /// </summary>
    public static readonly BindableProperty SelectDateProperty = BindableProperty.Create(nameof(SelectDate), typeof(DateTime?), typeof(EntryDatePicker), null, BindingMode.TwoWay,
        propertyChanged: (b, o, n) => ((EntryDatePicker)b).ShowDate());
    public static readonly BindableProperty FormatProperty = BindableProperty.Create(nameof(Format), typeof(string), typeof(EntryDatePicker), "yyyy/MM/dd");
    public static readonly BindableProperty CancelButtonTextProperty = BindableProperty.Create(nameof(CancelButtonText), typeof(string), typeof(EntryDatePicker), "清除");
    /// <summary>
    /// When false, typed dates after today are ignored.
    /// </summary>
    public static readonly BindableProperty ShowFutureProperty = BindableProperty.Create(nameof(ShowFuture), typeof(bool), typeof(EntryDatePicker), true);

    public DateTime? SelectDate { get => (DateTime?)GetValue(SelectDateProperty); set => SetValue(SelectDateProperty, value); }
    public string Format { get => (string)GetValue(FormatProperty); set => SetValue(FormatProperty, value); }
    public string CancelButtonText { get => (string)GetValue(CancelButtonTextProperty); set => SetValue(CancelButtonTextProperty, value); }
    public bool ShowFuture { get => (bool)GetValue(ShowFutureProperty); set => SetValue(ShowFutureProperty, value); }

    public EntryDatePicker()
    {
        TextChanged += (sender, e) =>
        {
            // Empty text clears the date. Text that fails to parse, equals the current date or is
            // a blocked future date leaves SelectDate as it was, so a half-typed value does not
            // reset it.
            if (string.IsNullOrEmpty(e.NewTextValue))
                SelectDate = null;
            else if (ParseDate(e.NewTextValue) is DateTime date && date != SelectDate && (ShowFuture || date <= DateTime.Today))
                SelectDate = date;
        };
    }

    /// <summary>
    /// Format is read on every call, so a changed Format applies from the next date shown.
    /// </summary>
    protected virtual string FormatDate(DateTime date) => date.ToString(Format);

    /// <summary>
    /// Needs an exact match with Format in the current culture: with yyyy/MM/dd, a single-digit
    /// month without its leading zero fails and leaves SelectDate unchanged.
    /// </summary>
    protected virtual DateTime? ParseDate(string text) =>
        DateTime.TryParseExact(text, Format, null, System.Globalization.DateTimeStyles.None, out var date) ? date : null;

    void ShowDate()
    {
        var text = SelectDate == null ? string.Empty : FormatDate(SelectDate.Value);
        // Text is written only when it differs and does not already parse to the same date, which
        // keeps the TextChanged handler and this method from triggering each other.
        if (text != (Text ?? string.Empty) && ParseDate(Text ?? string.Empty) != SelectDate)
            Text = text;
    }
}
