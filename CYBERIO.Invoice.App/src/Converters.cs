/*
 * Value converters used by the XAML for visibility, dates, negation and row shading. Each computes
 * its result directly from the bound value and, where one is given, the converter parameter.
 */
using System.Globalization;

namespace CYBERIO.Invoice.App;

/// <summary>清除鈕: shown while the entry has text.</summary>
public class CencelEntryConverter : IValueConverter
{
    /// <summary>
    /// value as string turns any non-string into null, so only non-empty text shows the button.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrEmpty(value as string);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}

/// <summary>眼睛圖示: shown while the entry has text (values[0]) and ShowEye (values[1]).</summary>
public class CencelEntryShowEyeConverter : IMultiValueConverter
{
    /// <summary>
    /// Needs at least two values, and values[1] must be a boxed true, so null or a non-bool hides
    /// the eye.
    /// </summary>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) =>
        values != null && values.Length > 1 && !string.IsNullOrEmpty(values[0] as string) && values[1] is true;

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
}

/// <summary>底線: shown for ShowType.UnderLine.</summary>
public class CencelEntryShowTypeConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is ShowType type && type == ShowType.UnderLine;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}

/// <summary>日期 -> text in the format of the parameter (yyyy/MM/dd by default); text -> date.</summary>
public class DateConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is DateTime date ? date.ToString(parameter as string ?? "yyyy/MM/dd") : string.Empty;

    /// <summary>
    /// Parses in the current culture and ignores the parameter format; text that cannot be parsed
    /// gives null.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        DateTime.TryParse(value as string, out var date) ? date : null;
}

/// <summary>Negates a bool.</summary>
public class BoolReveresConverter : IValueConverter
{
    /// <summary>
    /// Any non-bool counts as false, so null becomes true in both directions.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is true);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is true);
}

/// <summary>列底色: alternate rows of the ListView given as parameter are shaded.</summary>
public class BackgroundConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A linear search for the item in the list's source on every call. With no list the index
        // is 0 and the row is white; an item that is not found gives -1, which is odd and so
        // shaded. Example: index 3 gives 3 % 2 = 1, the shaded colour.
        var index = (parameter as ListView)?.ItemsSource?.Cast<object>().ToList().IndexOf(value) ?? 0;
        return index % 2 == 0 ? Colors.White : Color.FromArgb("#EEFAF8");
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}

/// <summary>獎號: shown when there is a number.</summary>
public class PrizeNoConverter : IValueConverter
{
    /// <summary>
    /// ToString lets numbers count too; null, empty or whitespace hides the number.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrWhiteSpace(value?.ToString());

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
