/*
 * Switches EntryDatePicker's text between its own format and a year/month/day form whose year is
 * offset by 1911, both when showing a date and when reading typed text.
 */
namespace CYBERIO.Invoice.App;

/// <summary>EntryDatePicker that can show the Minguo year (ShowType TW: year - 1911, e.g. "113/3/5").</summary>
public class TWEntryDatePicker : EntryDatePicker
{
    public static readonly BindableProperty ShowTypeProperty = BindableProperty.Create(nameof(ShowType), typeof(TWEntryDatePickerShowType), typeof(TWEntryDatePicker), TWEntryDatePickerShowType.None);

    public TWEntryDatePickerShowType ShowType { get => (TWEntryDatePickerShowType)GetValue(ShowTypeProperty); set => SetValue(ShowTypeProperty, value); }

    protected override string FormatDate(DateTime date) =>
        ShowType != TWEntryDatePickerShowType.None ? $"{date.Year - 1911}/{date.Month}/{date.Day}" : base.FormatDate(date);

    protected override DateTime? ParseDate(string text)
    {
        if (ShowType == TWEntryDatePickerShowType.None)
            return base.ParseDate(text);
        var parts = text.Split('/');
        // The text needs exactly three numeric parts that form a real calendar day after adding
        // 1911; otherwise the result is null. For example, "112/2/29" maps to February 2023, which
        // has 28 days, so it is rejected, while "113/2/29" gives 29 February 2024.
        return parts.Length == 3 && int.TryParse(parts[0], out var y) && int.TryParse(parts[1], out var m) && int.TryParse(parts[2], out var d)
            && m >= 1 && m <= 12 && d >= 1 && d <= DateTime.DaysInMonth(y + 1911, m) ? new DateTime(y + 1911, m, d) : null;
    }
}
