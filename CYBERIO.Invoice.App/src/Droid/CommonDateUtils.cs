/*
 * Holds shared date formats fixed to the US locale, so digits and field order do not follow the
 * device locale, plus a default hour constant.
 */
using Android.Accounts;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Text.Format;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.Accessibility;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using Java.Text;
using Java.Util;

namespace CYBERIO.Invoice.App.Droid;

public class CommonDateUtils
{
    /// <summary>
    /// Month and day without a year, e.g. "--03-15" for 15 March.
    /// </summary>
    public static readonly SimpleDateFormat NO_YEAR_DATE_FORMAT = new SimpleDateFormat("--MM-dd", Locale.Us);
    public static readonly SimpleDateFormat FULL_DATE_FORMAT = new SimpleDateFormat("yyyy-MM-dd", Locale.Us);
    /// <summary>
    /// T and Z are quoted, so they are written as literal characters; the time itself is formatted
    /// in the formatter's own time zone.
    /// </summary>
    public static readonly SimpleDateFormat DATE_AND_TIME_FORMAT = new SimpleDateFormat("yyyy-MM-dd'T'HH:mm:ss.SSS'Z'", Locale.Us);
    public static readonly SimpleDateFormat NO_YEAR_DATE_AND_TIME_FORMAT = new SimpleDateFormat("--MM-dd'T'HH:mm:ss.SSS'Z'", Locale.Us);
    public static readonly int DEFAULT_HOUR = 8;
}
