/*
 * Builds a three-spinner date picker whose day, month and year columns follow the locale's date
 * order and whose year column shows the Gregorian year minus 1911. All state lives in four
 * Calendars: mCurrentDate is the selected date, mMinDate and mMaxDate bound it, and mTempDate is
 * scratch space for working out a change before it is committed. A spinner change goes through
 * OnValueChangeListener, which derives the new date in mTempDate and commits it with SetDate,
 * which clamps it to the bounds. It then calls UpdateSpinners to rebuild ranges and values, and
 * NotifyDateChanged to inform the listener. SavedState carries the selected date and both bounds
 * across view-state save and restore.
 */
using System;
using System.Linq;

using Android.Util;
using Android.Views;
using Android.Views.Accessibility;
using Android.Widget;


using Java.Text;
using Java.Util;
using Java.Lang;
using Android.Text;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Accounts;
using Android.Runtime;
using Android.Text.Method;
using Android.Views.InputMethods;

namespace CYBERIO.Invoice.App.Droid
{
    /// <summary>
    /// Inflates the date_picker layout into itself and attaches itself to the root given to its
    /// constructor; callers set bounds with SetMinDate and SetMaxDate, and the initial date and
    /// listener with Init.
    /// </summary>
    public class DatePicker : FrameLayout
    {

        /// The callback used to indicate the user changes\d the date.
        public class OnValueChangeListener : Java.Lang.Object, Android.Widget.NumberPicker.IOnValueChangeListener
        {
             /// <summary>
             /// Owning picker; the listener reads and writes its private calendars and spinners,
             /// and one instance is shared by all three spinners.
             /// </summary>
             DatePicker dPicker;

            public OnValueChangeListener(DatePicker dPicker)
            {
                this.dPicker = dPicker;
            }
     

            /// <summary>
            /// Works out the new date from the spinner's old and new values rather than reading all
            /// three spinners, so wrapping a day or month carries into the next larger field.
            /// </summary>
            public void OnValueChange(Android.Widget.NumberPicker picker, int oldVal, int newVal)
            {
                // Unfocuses whichever spinner text field has the keyboard and hides the keyboard
                // before the date is recomputed.
                dPicker.UpdateInputState();
                // Starts from the committed date; only mTempDate moves here, so mCurrentDate stays
                // unchanged until SetDate.
                dPicker.mTempDate.TimeInMillis = (dPicker.mCurrentDate.TimeInMillis);
                // take care of wrapping of days and months to update greater fields
                if (picker == dPicker.mDaySpinner)
                {
                    // Days in the month being shown, e.g. 29 for February 2024, used to recognise
                    // a wrap from the last day to 1 or back.
                    int maxDayOfMonth = dPicker.mTempDate.GetActualMaximum(Java.Util.CalendarField.DayOfMonth);

                    // A jump from the last day to 1 is a forward wrap: adding one day carries into
                    // the next month, e.g. 31 Jan becomes 1 Feb rather than 1 Jan.
                    if (oldVal == maxDayOfMonth && newVal == 1)
                    {
                        dPicker.mTempDate.Add(Java.Util.CalendarField.DayOfMonth, 1);
                    }
                    else if (oldVal == 1 && newVal == maxDayOfMonth)
                    {
                        // A backward wrap from 1 to the last day steps one day back into the
                        // previous month, e.g. 1 Mar 2024 becomes 29 Feb 2024.
                        dPicker.mTempDate.Add(Java.Util.CalendarField.DayOfMonth, -1);
                    }
                    else
                    {
                        // A plain step moves by the difference between the two values and stays
                        // within the month.
                        dPicker.mTempDate.Add(Java.Util.CalendarField.DayOfMonth, newVal - oldVal);
                    }
                }
                else if (picker == dPicker.mMonthSpinner)
                {
                    // Months are zero-based, so 11 to 0 is a December-to-January wrap; adding one
                    // month also advances the year, and Calendar.Add pins the day to the new
                    // month's length, e.g. 31 Jan plus one month gives 28 or 29 Feb.
                    if (oldVal == 11 && newVal == 0)
                    {
                        dPicker.mTempDate.Add(Java.Util.CalendarField.Month, 1);
                    }
                    else if (oldVal == 0 && newVal == 11)
                    {
                        // January back to December steps into the previous year.
                        dPicker.mTempDate.Add(Java.Util.CalendarField.Month, -1);
                    }
                    else
                    {
                        dPicker.mTempDate.Add(Java.Util.CalendarField.Month, newVal - oldVal);
                    }
                }
                else if (picker == dPicker.mYearSpinner)
                {
                    // The year spinner holds the Gregorian year minus 1911, so newVal is stored
                    // raw here and the SetDate call below adds 1911 back only for this branch,
                    // e.g. 113 becomes 2024. The day and month branches leave a full Gregorian
                    // year in mTempDate, so nothing is added for them.
                    dPicker.mTempDate.Set(Java.Util.CalendarField.Year, newVal);
                }
                else
                {
                    // Only the three spinners registered in the constructor use this listener; any
                    // other picker is rejected.
                    throw new Java.Lang.IllegalArgumentException();
                }

                // make sure the current date is within the valid range
                // Set date using spinner input
                dPicker.SetDate(dPicker.mTempDate.Get(Java.Util.CalendarField.Year) + (picker == dPicker.mYearSpinner ? 1911 : 0), dPicker.mTempDate.Get(Java.Util.CalendarField.Month), dPicker.mTempDate.Get(Java.Util.CalendarField.DayOfMonth));

                // Ranges are rebuilt after every change because limits and wrapping depend on
                // whether the new date sits exactly on a bound; the listener is notified only
                // after the spinners show the settled date.
                dPicker.UpdateSpinners();
                dPicker.NotifyDateChanged();
               

            }
        }

        #region SavedState
        /// <summary>
        /// Published as the static CREATOR field of SavedState; it rebuilds instances from a parcel
        /// when the view hierarchy state is restored.
        /// </summary>
        internal sealed class SavedStateCreator : Java.Lang.Object, Android.OS.IParcelableCreator
        {
            public Java.Lang.Object CreateFromParcel(Android.OS.Parcel source)
            {
                return new SavedState(source);
            }

            public Java.Lang.Object[] NewArray(int size)
            {
                return new SavedState[size];
            }
        }

        /// Class for managing state storing/restoring.
        internal class SavedState : Android.Views.View.BaseSavedState
        {

            /// The current date system time in ms.
            public long CurrentDate;

            /// The minimal date system time in ms.
            public long MinDate;

            /// The maximal date system time in ms.
            public long MaxDate;

            /// Flag for if the day spinner is shown.
            bool isDaySpinnerShown;


            /// <summary>
            /// Android looks up a static CREATOR field on Parcelable types; ExportField publishes
            /// this method's result under that name.
            /// </summary>
            [Java.Interop.ExportField("CREATOR")]
            public static SavedStateCreator InitializeCreator()
            {
                return new SavedStateCreator();
            }

            /// Constructor called from <see cref="DatePicker.OnSaveInstanceState()"/>
            /// <param name="superState">The state of the super class of this view.</param>
            /// <param name="currentDate">The current date as a Calendar object.</param> 
            /// <param name="minDate">The minimal allowed date as a Calendar object</param> 
            /// <param name="maxDate">The maximal allowed date as a Calendar object</param> 
            /// <param name="isDaySpinnerShown">Whether day spinner is currently shown.</param> 
            internal SavedState(Android.OS.IParcelable superState, Java.Util.Calendar currentDate, Java.Util.Calendar minDate, Java.Util.Calendar maxDate, bool isDaySpinnerShown) : base(superState)
            {
                // Only the instants in milliseconds are stored, so the calendars' locale and time
                // zone are not saved.
                CurrentDate = currentDate.TimeInMillis;
                MinDate = minDate.TimeInMillis;
                MaxDate = maxDate.TimeInMillis;
                this.isDaySpinnerShown = isDaySpinnerShown;
            }

            /// Constructor called from <see cref="SavedStateCreator"/>.
            /// <param name="p">The parcel to create the instance from.</param>
            internal SavedState(Android.OS.Parcel p) : base(p)
            {
                // Fields are read in the exact order WriteToParcel writes them, three longs and
                // then one byte; changing either side alone would misread the parcel.
                CurrentDate = p.ReadLong();
                MinDate = p.ReadLong();
                MaxDate = p.ReadLong();
                isDaySpinnerShown = (p.ReadByte() != 0);
            }

            public override void WriteToParcel(Android.OS.Parcel dest, [GeneratedEnum] Android.OS.ParcelableWriteFlags flags)
            {
                base.WriteToParcel(dest, flags);
                dest.WriteLong(CurrentDate);
                dest.WriteLong(MinDate);
                dest.WriteLong(MaxDate);
                // The flag is written as a byte, 1 or 0, to match the ReadByte in the parcel
                // constructor.
                dest.WriteByte(isDaySpinnerShown ? (sbyte)1 : (sbyte)0);
            }
        }
        #endregion 

        #region Date Picker Properties
        private static readonly string DATE_FORMAT = "MM/dd/yyyy";
        private static bool DEFAULT_ENABLED_STATE = true;

        private LinearLayout mPickerContainer;

        private NumberPicker mDaySpinner;

        private NumberPicker mMonthSpinner;
        private NumberPicker mYearSpinner;

        private EditText mDaySpinnerInput;

        private EditText mMonthSpinnerInput;

        private EditText mYearSpinnerInput;

        private readonly Java.Text.DateFormat mDateFormat = new SimpleDateFormat(DATE_FORMAT);

        private Context mContext;
        private IOnDateChangedListener mOnDateChangedListener;

        /// <summary>
        /// Month labels indexed by zero-based month; UpdateSpinners copies a slice of this array
        /// onto the month spinner.
        /// </summary>
        private string[] mShortMonths;

        /// <summary>
        /// Months in the calendar year, the highest month index plus one, e.g. 12 for a Gregorian
        /// calendar; it sizes mShortMonths and the constructor's month range.
        /// </summary>
        private int mNumberOfMonths;

        /// <summary>
        /// Scratch calendar for computing candidate dates and comparing bounds without touching
        /// mCurrentDate.
        /// </summary>
        private Java.Util.Calendar mTempDate;

        /// <summary>
        /// Lower bound for mCurrentDate. Like mMaxDate it starts at the instant SetCurrentLocale
        /// created it, so until SetMinDate and SetMaxDate widen the range, SetDate clamps every
        /// date to about the construction time.
        /// </summary>
        private Java.Util.Calendar mMinDate;

        private Java.Util.Calendar mMaxDate;

        /// <summary>
        /// Selected date; its time-of-day fields survive SetDate because Calendar.Set(year, month,
        /// day) changes only the date fields.
        /// </summary>
        private Java.Util.Calendar mCurrentDate;

        private bool mIsEnabled = DEFAULT_ENABLED_STATE;

        /// <summary>
        /// Drives the day spinner's visibility in UpdateSpinners; only Init changes it.
        /// </summary>
        private bool mIsDayShown = true;

           
        /// <summary>
        /// numberPickerStyle is a theme applied to the inflater, so the layout and all three
        /// spinners are styled by it.
        /// </summary>
        public DatePicker(ViewGroup root, int numberPickerStyle) : base(root.Context)
        {
            mContext = root.Context;

            // Must run before any calendar or month label is used: the four calendars are null
            // until this call creates them, and it fills mShortMonths and mNumberOfMonths for the
            // month spinner below.
            SetCurrentLocale(Java.Util.Locale.Default);

            LayoutInflater inflater = (LayoutInflater)new ContextThemeWrapper(mContext, numberPickerStyle)
        .GetSystemService(Context.LayoutInflaterService);
            inflater.Inflate(Resource.Layout.date_picker, this, true);

            // Container whose children ReorderSpinners replaces; the spinners are inflated
            // detached (attachToRoot false) so they can be added there in locale order.
            mPickerContainer = FindViewById<LinearLayout>(Resource.Id.parent);

            NumberPicker.IOnValueChangeListener onChangeListener = new OnValueChangeListener(this);

            mDaySpinner = (NumberPicker)inflater.Inflate(Resource.Layout.number_picker, mPickerContainer, false);
            mDaySpinner.Id = Resource.Id.day;
            mDaySpinner.SetFormatter((NumberPicker.IFormatter)new TwoDigitFormatter());                       
            // Long-press repeat intervals in milliseconds: day and year step every 100 ms, month
            // every 200 ms.
            mDaySpinner.SetOnLongPressUpdateInterval(100);
            mDaySpinner.SetOnValueChangedListener(onChangeListener);
            // The spinner's inner text field, kept so UpdateInputState can tell which one has the
            // keyboard.
            mDaySpinnerInput = NumberPickers.FindEditText(mDaySpinner);

            mMonthSpinner = (NumberPicker)inflater.Inflate(Resource.Layout.number_picker, mPickerContainer, false);
            mMonthSpinner.Id = Resource.Id.month;
            mMonthSpinner.MinValue = 0;
            // The initial range 0 to mNumberOfMonths - 1 matches the length of mShortMonths;
            // UpdateSpinners later replaces both.
            mMonthSpinner.MaxValue = mNumberOfMonths - 1;
            mMonthSpinner.SetDisplayedValues(mShortMonths);
            mMonthSpinner.SetOnLongPressUpdateInterval(200);
            mMonthSpinner.SetOnValueChangedListener(onChangeListener);
            mMonthSpinnerInput = NumberPickers.FindEditText(mMonthSpinner);

            mYearSpinner = (NumberPicker)inflater.Inflate(Resource.Layout.number_picker, mPickerContainer, false);
            mYearSpinner.Id = Resource.Id.year;
            mYearSpinner.SetOnLongPressUpdateInterval(100);
            mYearSpinner.SetOnValueChangedListener(onChangeListener);
            mYearSpinnerInput = NumberPickers.FindEditText(mYearSpinner);

            mCurrentDate.TimeInMillis = Java.Lang.JavaSystem.CurrentTimeMillis(); //以目前系統時間為預設開啟時間

            ReorderSpinners();
            if (ImportantForAccessibility == ImportantForAccessibility.Auto)
            {
                ImportantForAccessibility = ImportantForAccessibility.Yes;
            }
            // The picker adds itself to root, so constructing it is enough to place it in the
            // layout.
            root.AddView(this);
        }

        /// <summary>
        /// monthOfYear is zero-based, as in Calendar. The listener is stored after the spinners are
        /// set up but before NotifyDateChanged, so it receives the initial, possibly clamped, date
        /// once.
        /// </summary>
        internal void Init(int year, int monthOfYear, int dayOfMonth,
                bool isDayShown, IOnDateChangedListener onDateChangedListener)
        {

            mIsDayShown = isDayShown;
            SetDate(year, monthOfYear, dayOfMonth);
            UpdateSpinners();
            mOnDateChangedListener = onDateChangedListener;
            NotifyDateChanged();
        }

        /// <summary>
        /// Returns early when day, month and year already match, so no redundant notification is
        /// raised.
        /// </summary>
        private void UpdateDate(int year, int month, int dayOfMonth)
        {
            if (!IsNewDate(year, month, dayOfMonth))
            {
                return;
            }
            SetDate(year, month, dayOfMonth);
            UpdateSpinners();
            NotifyDateChanged();
        }


        /// Returns the <c>year</c> currently set in this <see cref="DatePicker"/>.
        /// <returns>Returns the <c>year</c> currently set in this <see cref="DatePicker"/>.</returns>
        internal int GetYear()
        {
            return mCurrentDate.Get(Java.Util.CalendarField.Year);
        }


        /// Returns the <c>month</c> currently set in this <see cref="DatePicker"/>.
        /// <returns>Returns the <c>month</c> currently set in this <see cref="DatePicker"/>.</returns>
        internal int GetMonth()
        {
            // Zero-based month, 0 = January, as Calendar reports it.
            return mCurrentDate.Get(Java.Util.CalendarField.Month);
        }


        /// Returns the <c>day of the month</c> currently set in this <see cref="DatePicker"/>.
        /// <returns>Returns the <c>day of the month</c> currently set in this <see cref="DatePicker"/>.</returns>
        internal int GetDayOfMonth()
        {
            return mCurrentDate.Get(Java.Util.CalendarField.DayOfMonth);
        }

        /// Sets the minimal date supported by this <see cref="DatePicker"/> in milliseconds since
        /// January 1, 1970 00:00:00 in the default time zone.
        /// <param name="minDate">The minimal supported date.</param>
        internal void SetMinDate(long minDate)
        {
            // Compares only year and day of year, so a new minimum on the same calendar day as the
            // old one is ignored even if its time differs.
            mTempDate.TimeInMillis = (minDate);
            if (mTempDate.Get(Java.Util.CalendarField.Year) == mMinDate.Get(Java.Util.CalendarField.Year)
                && mTempDate.Get(Java.Util.CalendarField.DayOfYear) == mMinDate.Get(Java.Util.CalendarField.DayOfYear))
            {
                return;
            }
            mMinDate.TimeInMillis = (minDate);
            // A current date below the new minimum is raised to it; this path refreshes the
            // spinners but does not call NotifyDateChanged.
            if (mCurrentDate.Before(mMinDate))
            {
                mCurrentDate.TimeInMillis = (mMinDate.TimeInMillis);
            }
            UpdateSpinners();
        }

        /// Sets the maximal date supported by this <see cref="DatePicker"/> in milliseconds since
        /// January 1, 1970 00:00:00 in the default time zone.
        /// <param name="maxDate">The maximal supported date.</param>
        internal void SetMaxDate(long maxDate)
        {
            // Same-day check as in SetMinDate: a new maximum on the current maximum's calendar day
            // is ignored.
            mTempDate.TimeInMillis = (maxDate);
            if (mTempDate.Get(Java.Util.CalendarField.Year) == mMaxDate.Get(Java.Util.CalendarField.Year)
                && mTempDate.Get(Java.Util.CalendarField.DayOfYear) == mMaxDate.Get(Java.Util.CalendarField.DayOfYear))
            {
                return;
            }
            mMaxDate.TimeInMillis = (maxDate);
            // A current date above the new maximum is lowered to it, again without notifying the
            // listener.
            if (mCurrentDate.After(mMaxDate))
            {
                mCurrentDate.TimeInMillis = (mMaxDate.TimeInMillis);
            }
            UpdateSpinners();
        }

        /// <see cref="View"/>.
        /// <param name="enabled">True if this view is enabled, false otherwise.</param>
        public override bool Enabled
        {
            get
            {
                return mIsEnabled;
            }
            set
            {
                // The setter pushes the state to each spinner; the getter returns only mIsEnabled.
                mDaySpinner.Enabled = value;
                mMonthSpinner.Enabled = value;
                mYearSpinner.Enabled = value;
                mIsEnabled = value;
            }
        }

        /// <see cref="Android.Views.View"/>. 
        protected override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            // Rebuilds the calendars and month labels for the new locale; the new labels reach the
            // month spinner on the next UpdateSpinners.
            SetCurrentLocale(newConfig.Locale);
        }

        /// <summary>
        /// Fills the event from this view alone and reports it handled, so the child spinners are
        /// not asked to add to it.
        /// </summary>
        public override bool DispatchPopulateAccessibilityEvent(Android.Views.Accessibility.AccessibilityEvent e)
        {
            OnPopulateAccessibilityEvent(e);
            return true;
        }


        /// <summary>
        /// Each calendar is replaced by one for the locale that keeps the same instant; on the
        /// first call they are null and get the current time.
        /// </summary>
        protected void SetCurrentLocale(Java.Util.Locale locale)
        {
            mTempDate = GetCalendarForLocale(mTempDate, locale);
            mMinDate = GetCalendarForLocale(mMinDate, locale);
            mMaxDate = GetCalendarForLocale(mMaxDate, locale);
            mCurrentDate = GetCalendarForLocale(mCurrentDate, locale);

            // Highest month index plus one, e.g. 11 + 1 = 12.
            mNumberOfMonths = mTempDate.GetActualMaximum(Java.Util.CalendarField.Month) + 1;
            // Labels come from DateFormatSymbols for the default locale, not from the locale
            // argument.
            mShortMonths = new DateFormatSymbols().GetShortMonths();
            // When the first label starts with a digit, every label is replaced by its index plus
            // one, "1" to "12" for twelve months.
            if (UsingNumericMonths())
            {
                // We're in a locale where a date should either be all-numeric, or all-text.
                // All-text would require custom NumberPicker formatter for zero-indexing.
                mShortMonths = new string[mNumberOfMonths];
                for (int i = 0; i < mNumberOfMonths; i++)
                {
                    mShortMonths[i] = (i + 1).ToString();
                }
            }
        }

        /// <summary>
        /// Checks only the first character of January's label, e.g. true for "1", false for "Jan".
        /// </summary>
        private bool UsingNumericMonths()
        {
            return Character.IsDigit(mShortMonths[0][0]);
        }


        /// <summary>
        /// Copies the old calendar's instant into a new calendar for the locale; a null calendar
        /// yields one set to now.
        /// </summary>
        private Java.Util.Calendar GetCalendarForLocale(Java.Util.Calendar oldCalendar, Java.Util.Locale locale)
        {
            if (oldCalendar == null)
            {
                return Java.Util.Calendar.GetInstance(locale);
            }
            else
            {
                long currentTimeMillis = oldCalendar.TimeInMillis;
                Java.Util.Calendar newCalendar = Java.Util.Calendar.GetInstance(locale);
                newCalendar.TimeInMillis = currentTimeMillis;
                return newCalendar;
            }
        }



        /// <summary>
        /// Clears the container and re-adds the three spinners in the order given by the locale's
        /// date pattern, also setting each text field's keyboard action.
        /// </summary>
        private void ReorderSpinners()
        {
            mPickerContainer.RemoveAllViews();

            string pattern = null;

            // We'll determine the best way to figure out the row ordering.
            if ((int)Build.VERSION.SdkInt < 18)
            {
                // Below API level 18 the order is read from the system's date format.
                pattern = GetOrderJellyBeanMr2(); // <4.3
            }
            else
            {
                // From API level 18 the locale's best pattern for year, abbreviated month and day
                // gives the order.
                pattern = Android.Text.Format.DateFormat.GetBestDateTimePattern(Java.Util.Locale.Default, "yyyyMMMdd");
            }


            // Compute the order in which the columns should appear.
            char[] order = ICU.GetDateFormatOrder(pattern);
            // One spinner is added per character returned, and its index decides the keyboard
            // action through SetImeOptions.
            int spinnerCount = order.Length;
            for (int i = 0; i < spinnerCount; i++)
            {
                switch (order[i])
                {
                    case 'd':
                        mPickerContainer.AddView(mDaySpinner);
                        SetImeOptions(mDaySpinner, spinnerCount, i);
                        break;
                    case 'M':
                        mPickerContainer.AddView(mMonthSpinner);
                        SetImeOptions(mMonthSpinner, spinnerCount, i);
                        break;
                    case 'y':
                        mPickerContainer.AddView(mYearSpinner);
                        SetImeOptions(mYearSpinner, spinnerCount, i);
                        break;
                    default:
                        // Any character other than d, M or y throws, with the whole order array in
                        // the message.
                        throw new Java.Lang.IllegalArgumentException(Java.Util.Arrays.ToString(order));
                }
            }
        }

        /// <summary>
        /// Uses the short date format when month labels are numeric (the first starts with "1") and
        /// the medium format for text months, then returns its pattern.
        /// </summary>
        private string GetOrderJellyBeanMr2()
        {
            Java.Text.DateFormat dateFormat;
            if (mShortMonths[0].StartsWith("1"))
            {
                dateFormat = Android.Text.Format.DateFormat.GetDateFormat(Context);
            }
            else
            {
                // For all text months, force the standard format.
                dateFormat = Android.Text.Format.DateFormat.GetMediumDateFormat(Context);
            }

            string pattern;
            // Only SimpleDateFormat exposes ToPattern; otherwise the system's order array is
            // turned into a string.
            if (dateFormat is SimpleDateFormat)
            {
                pattern = ((SimpleDateFormat)dateFormat).ToPattern();
            }
            else
            {
                // Shouldn't happen, but just in case.
                pattern = Java.Util.Arrays.ToString(Android.Text.Format.DateFormat.GetDateFormatOrder(Context));
            }

            return pattern;
        }

        /// <summary>
        /// True when year, zero-based month or day differs from mCurrentDate.
        /// </summary>
        private bool IsNewDate(int year, int month, int dayOfMonth)
        {
            return (mCurrentDate.Get(Java.Util.CalendarField.Year) != year
                    || mCurrentDate.Get(Java.Util.CalendarField.Month) != month
                    || mCurrentDate.Get(Java.Util.CalendarField.DayOfMonth) != dayOfMonth);
        }

        /// <summary>
        /// Commits a date to mCurrentDate and clamps it into the range from mMinDate to mMaxDate;
        /// it neither refreshes the spinners nor notifies, so callers follow with UpdateSpinners
        /// and NotifyDateChanged.
        /// </summary>
        private void SetDate(int year, int month, int dayOfMonth)
        {
            // month is zero-based, and Calendar is lenient by default, so an out-of-range day
            // rolls over, e.g. (2024, 1, 31) gives 2 March 2024.
            mCurrentDate.Set(year, month, dayOfMonth);
            // Clamping copies the bound's full instant, so a clamped date equals the bound
            // exactly, which the checks in UpdateSpinners rely on.
            if (mCurrentDate.Before(mMinDate))
            {
                mCurrentDate.TimeInMillis = (mMinDate.TimeInMillis);
            }
            else if (mCurrentDate.After(mMaxDate))
            {
                mCurrentDate.TimeInMillis = (mMaxDate.TimeInMillis);
            }
        }

        /// <summary>
        /// Rebuilds day and month ranges, month labels and the year range, then writes the current
        /// date into all three spinners; day and month ranges are narrowed only when mCurrentDate
        /// equals a bound exactly.
        /// </summary>
        private void UpdateSpinners()
        {
            // set the spinner ranges respecting the min and max dates
            mDaySpinner.Visibility = mIsDayShown ? ViewStates.Visible
                    : ViewStates.Gone;

            // Calendar.Equals needs the same instant and calendar settings, which holds after a
            // clamp to the minimum. Days then run from the current day to the month's end and
            // months from the current month to the year's last, without wrapping.
            if (mCurrentDate.Equals(mMinDate))
            {
                mDaySpinner.MinValue = mCurrentDate.Get(Java.Util.CalendarField.DayOfMonth);
                mDaySpinner.MaxValue = mCurrentDate.GetActualMaximum(Java.Util.CalendarField.DayOfMonth);
                mDaySpinner.WrapSelectorWheel = false;

                // Displayed values are cleared before the range changes and set again below to an
                // array that matches the new range.
                mMonthSpinner.SetDisplayedValues((string[])null);
                mMonthSpinner.MinValue = mCurrentDate.Get(Java.Util.CalendarField.Month);
                mMonthSpinner.MaxValue = mCurrentDate.GetActualMaximum(Java.Util.CalendarField.Month);
                mMonthSpinner.WrapSelectorWheel = false;
            }
            else if (mCurrentDate.Equals(mMaxDate))
            {
                // At the maximum the ranges end at the current day and month, e.g. a maximum of 15
                // May gives days 1 to 15 and months 0 to 4.
                mDaySpinner.MinValue = mCurrentDate.GetActualMinimum(Java.Util.CalendarField.DayOfMonth);
                mDaySpinner.MaxValue = mCurrentDate.Get(Java.Util.CalendarField.DayOfMonth);
                mDaySpinner.WrapSelectorWheel = false;

                mMonthSpinner.SetDisplayedValues((string[])null);
                mMonthSpinner.MinValue = mCurrentDate.GetActualMinimum(Java.Util.CalendarField.Month);
                mMonthSpinner.MaxValue = mCurrentDate.Get(Java.Util.CalendarField.Month);
                mMonthSpinner.WrapSelectorWheel = false;
            }
            else
            {
                // Away from the bounds the ranges are full and wrap; OnValueChangeListener turns
                // each wrap into a carry to the next or previous month or year.
                mDaySpinner.MinValue = 1;
                mDaySpinner.MaxValue = mCurrentDate.GetActualMaximum(Java.Util.CalendarField.DayOfMonth);
                mDaySpinner.WrapSelectorWheel = true;

                mMonthSpinner.SetDisplayedValues((string[])null);
                mMonthSpinner.MinValue = 0;
                mMonthSpinner.MaxValue = 11;
                mMonthSpinner.WrapSelectorWheel = true;
            }

            // Display the proper offset for shortened minimum ranges (Sept-Dec only)
            int monthCount = mMonthSpinner.MaxValue + 1 - mMonthSpinner.MinValue;

            // For example, a range of 8 to 11 gives monthCount 4 and copies labels 8 to 11, so the
            // spinner shows four labels for values 8 to 11.
            string[] displayedValuesTemp = new string[monthCount];
            System.Array.Copy(mShortMonths, mMonthSpinner.MinValue, displayedValuesTemp, 0, monthCount);
            mMonthSpinner.SetDisplayedValues(displayedValuesTemp);

            // The year range is the bound years minus 1911, floored at 1: a minimum in 2000 gives
            // 89, while one in 1900 gives -11 and is raised to 1.
            mYearSpinner.MinValue = (mMinDate.Get(Java.Util.CalendarField.Year) - 1911) <= 1 ? 1: (mMinDate.Get(Java.Util.CalendarField.Year) - 1911);
            mYearSpinner.MaxValue = mMaxDate.Get(Java.Util.CalendarField.Year) - 1911;
            mYearSpinner.WrapSelectorWheel = (false);
            // Values are set after the ranges, e.g. 5 March 2024 sets year 113, month 2 and day 5.
            mYearSpinner.Value = (mCurrentDate.Get(Java.Util.CalendarField.Year)-1911);
            mMonthSpinner.Value = (mCurrentDate.Get(Java.Util.CalendarField.Month));
            mDaySpinner.Value = (mCurrentDate.Get(Java.Util.CalendarField.DayOfMonth));

            // Numeric month labels get a numeric keyboard for the month text field.
            if (UsingNumericMonths())
            {
                mMonthSpinnerInput.SetRawInputType(Android.Text.InputTypes.ClassNumber);
            }
        }

        /// <summary>
        /// Sends a ViewSelected accessibility event, then passes the committed year, zero-based
        /// month and day to the listener when one is set.
        /// </summary>
        private void NotifyDateChanged()
        {
            SendAccessibilityEvent(Android.Views.Accessibility.EventTypes.ViewSelected);
            if (mOnDateChangedListener != null)
            {
                mOnDateChangedListener.OnDateChanged(this, GetYear(),
                        GetMonth(), GetDayOfMonth());
            }
        }

        // Use to set focus forward
        private void SetImeOptions(NumberPicker spinner, int spinnerCount, int spinnerIndex)
        {
            Android.Views.InputMethods.ImeAction imeOptions;
            // Every spinner but the last gets Next, so the keyboard moves focus on; the last gets
            // Done.
            if (spinnerIndex < spinnerCount - 1)
            {
                imeOptions = Android.Views.InputMethods.ImeAction.Next;
            }
            else
            {
                imeOptions = Android.Views.InputMethods.ImeAction.Done;
            }

            EditText input = NumberPickers.FindEditText(spinner);
            input.ImeOptions = (imeOptions);
        }

        /// <summary>
        /// Only the first text field found active with the input method is unfocused, and the
        /// keyboard for this window is hidden.
        /// </summary>
        private void UpdateInputState()
        {
            // When the service is not available the method does nothing.
            Android.Views.InputMethods.InputMethodManager inputMethodManager = base.Context.GetSystemService("input_method") as Android.Views.InputMethods.InputMethodManager;
            if (inputMethodManager != null)
            {
                if (inputMethodManager.InvokeIsActive(mYearSpinnerInput))
                {
                    mYearSpinnerInput.ClearFocus();
                    inputMethodManager.HideSoftInputFromWindow(WindowToken, 0);
                }
                else if (inputMethodManager.InvokeIsActive(mMonthSpinnerInput))
                {
                    mMonthSpinnerInput.ClearFocus();
                    inputMethodManager.HideSoftInputFromWindow(WindowToken, 0);
                }
                else if (inputMethodManager.InvokeIsActive(mDaySpinnerInput))
                {
                    mDaySpinnerInput.ClearFocus();
                    inputMethodManager.HideSoftInputFromWindow(WindowToken, 0);
                }

            }
        }

        /// <summary>
        /// Saves the selected date, both bounds and mIsDayShown along with the base view state.
        /// </summary>
        protected override IParcelable OnSaveInstanceState()
        {
            IParcelable superState = base.OnSaveInstanceState();
            return new SavedState(superState, mCurrentDate, mMinDate, mMaxDate, mIsDayShown);
        }

        protected override void OnRestoreInstanceState(IParcelable state)
        {
            SavedState ss = (SavedState)state;
            base.OnRestoreInstanceState(ss.SuperState);
            // Fresh calendars in the default locale receive the saved instants, replacing those
            // built by SetCurrentLocale.
            mCurrentDate = Java.Util.Calendar.Instance;
            mCurrentDate.TimeInMillis = ss.CurrentDate;
            mMinDate = Java.Util.Calendar.Instance;
            mMinDate.TimeInMillis = ss.MinDate;
            mMaxDate = Java.Util.Calendar.Instance;
            mMaxDate.TimeInMillis = ss.MaxDate;
            // The spinners are refreshed from the restored dates; no date-changed notification is
            // sent.
            UpdateSpinners();
        }

        #endregion

    }
}
