/*
 * Android renderer that turns a TWEntryDatePicker entry into a tap-to-open date field.
 * OnElementChanged styles the native text field, shows the selected date in it and, on focus,
 * opens a spinner-style date dialog that is built once and cached in the dialog field. The dialog
 * calls back OnDateSet, which writes the chosen date to SelectDate; the resulting property change
 * reaches OnElementPropertyChanged, which rewrites the text. The text uses the entry's Format
 * string or, when ShowType is non-zero, year minus 1911/month/day.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using CYBERIO.Invoice.App.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using System.ComponentModel;

namespace CYBERIO.Invoice.App.Droid
{
    public class TWEntryDatePickRenderer : EntryRenderer, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Created on the first focus and reused afterwards, so the preset date and the MaxDate
        /// limit stay as they were at the first tap.
        /// </summary>
        DatePickerDialog dialog;



        public TWEntryDatePickRenderer(Context context) : base(context)
        {
        }


        /// <summary>
        /// Setting SelectDate raises its property change, so OnElementPropertyChanged redraws the
        /// text; the stored time of day is midnight.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            TWEntryDatePicker picker = (TWEntryDatePicker)Element;
            DateTime dateTime = new DateTime(year, (monthOfYear + 1), dayOfMonth);  //monthOfYear會少一個月，所以傳入時自動加1           

            picker.SelectDate = dateTime;            
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Microsoft.Maui.Controls.Entry> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                TWEntryDatePicker entry = (TWEntryDatePicker)Element;
                //控制高度
                Control.SetPadding(0, 0, 0, 0);
                //文字置中
                Control.Gravity = GravityFlags.CenterVertical;
                //透明色，消除底線
                Control.SetBackground(new ColorDrawable(Android.Graphics.Color.Transparent));
                //設定字型大小
                Control.SetTextSize(ComplexUnitType.Dip, Convert.ToSingle(entry.FontSize));

                // With ShowType non-zero, 5 March 2024 shows as "113/3/5" without zero padding;
                // otherwise DateTime.ToString(Format) is used. No date gives null text here but
                // empty text on later changes.
                Element.Text = entry.SelectDate == null
                ? null
                : ((int)entry.ShowType) != 0 ? $"{entry.SelectDate.Value.Year - 1911}/{entry.SelectDate.Value.Month}/{entry.SelectDate.Value.Day}" : entry.SelectDate.Value.ToString(entry.Format);

                // Focus is the trigger for the dialog; it is cleared at once, so the text field
                // does not stay focused while the dialog is open.
                this.Control.FocusChange += (sender, arg) =>
                {
                    if (arg.HasFocus)
                    {
                        Control.ClearFocus();

                        if (dialog == null)
                        {
                            //preset date                                            
                            var date = entry.SelectDate.HasValue ? entry.SelectDate.Value : DateTime.Now;

                            SpinnerDatePickerDialogBuilder dialogBuilder;

                            // DefaultDate and MaxDate take zero-based months, hence Month - 1.
                            dialogBuilder = new SpinnerDatePickerDialogBuilder()
                                .Context(this.Context)
                                .ShowTitle(true)
                                .ShowDaySpinner(true)
                                .DefaultDate(date.Year, date.Month - 1, date.Day)
                                .Callback(this)

                                .SpinnerTheme(Resource.Style.PurpleDatePickerSpinnerSheet);

                            // Unless ShowFuture is set, today is the latest date the dialog
                            // offers.
                            if (!entry.ShowFuture) dialogBuilder.MaxDate(DateTime.Now.Year, DateTime.Now.Month - 1, DateTime.Now.Day);

                            dialog = dialogBuilder.Build();

                            // Back presses and outside touches do not dismiss the dialog, so only
                            // its buttons close it.
                            dialog.SetCancelable(false);
                            dialog.SetCanceledOnTouchOutside(false);
                        }

                        // The button colours below are set after Show because an AlertDialog's
                        // buttons exist only once it has been created; the null-conditional calls
                        // skip any button the dialog lacks.
                        dialog.Show();

                        // Alert Button checked, change color
                        ((TextView)dialog.GetButton((int)DialogButtonType.Negative))?.SetTextColor(Android.Graphics.Color.Rgb(255, 64, 129));

                        // Alert Button write, change color
                        ((TextView)dialog.GetButton((int)DialogButtonType.Positive))?.SetTextColor(Android.Graphics.Color.Rgb(255, 64, 129));

                        //Alert View Text color
                        ((TextView)dialog.GetButton((int)DialogButtonType.Neutral))?.SetTextColor(Android.Graphics.Color.Rgb(255, 64, 129));
                    }
                };
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Reacts only to SelectDate changes and applies the same formatting as
            // OnElementChanged.
            if (e.PropertyName == TWEntryDatePicker.SelectDateProperty.PropertyName)
            {
                TWEntryDatePicker picker = (TWEntryDatePicker)Element;

                Element.Text = picker.SelectDate == null ? string.Empty : ((int)picker.ShowType) != 0
                        ? $"{picker.SelectDate.Value.Year - 1911}/{picker.SelectDate.Value.Month}/{picker.SelectDate.Value.Day}"
                        : picker.SelectDate.Value.ToString(picker.Format);
            }
        }

    }
}
