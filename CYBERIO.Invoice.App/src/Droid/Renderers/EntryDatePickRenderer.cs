/*
 * Turns an EntryDatePicker into a read-only field that opens a spinner date dialog whenever it
 * gains focus. The chosen date is written to both the text and SelectDate, and changes to
 * SelectDate from elsewhere rewrite the text in Format. The dialog is built on first focus and
 * kept in a field for reuse.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CYBERIO.Invoice.App.Droid.Dependency_Services;
using CYBERIO.Invoice.App.Droid.Renderers;
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using SpinnerDatePickerMaui;
using System;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(EntryDatePicker), typeof(EntryDatePickRenderer))]
namespace CYBERIO.Invoice.App.Droid.Renderers
{
    public class EntryDatePickRenderer : EntryRenderer
    {
        /// <summary>
        /// Built on the first focus and reused afterwards, so the default date and maximum date it
        /// was built with stay fixed for this renderer.
        /// </summary>
        SpinnerDatePickerMaui.DatePickerDialog dialog;
        public EntryDatePickRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(Microsoft.Maui.Controls.Platform.ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                var entry = Element as EntryDatePicker;
                Control.SetPadding(0, 0, 0, 0);
                Control.Gravity = GravityFlags.CenterVertical;
                Control.SetBackground(new ColorDrawable(Android.Graphics.Color.Transparent));
                Control.SetTextSize(Android.Util.ComplexUnitType.Dip, Convert.ToSingle(entry.FontSize));
                // A missing SelectDate shows no text; a set one is formatted with the element's
                // Format string.
                Element.Text = entry.SelectDate.HasValue ? entry.SelectDate.Value.ToString(entry.Format) : null;
                Control.FocusChange += new EventHandler<View.FocusChangeEventArgs>(async (object sender,
                View.FocusChangeEventArgs arg) => {
                    if (arg.HasFocus == true)
                    {
                        // Focus is dropped at once so the field is never left focused for typing,
                        // and each later tap raises a new focus event that reopens the dialog.
                        Control.ClearFocus();
                        if (dialog == null)
                        {
                            DateTime mDateTime = entry.SelectDate.HasValue ? entry.SelectDate.Value : DateTime.Now;
                            // Months are passed zero-based, as the Month - 1 shows: March (3) goes
                            // in as 2.
                            var builder = new SpinnerDatePickerDialogBuilder()
                                .Context(this.Context)
                                .ShowTitle(true)
                                .ShowDaySpinner(true)
                                .DefaultDate(mDateTime.Year, mDateTime.Month - 1, mDateTime.Day)
                                .SpinnerTheme(2131820877);

                            // When ShowFuture is false, dates after today are blocked. This is
                            // read only when the dialog is first built.
                            if (!entry.ShowFuture)
                            {
                                builder = builder.MaxDate(DateTime.Now.Year, DateTime.Now.Month - 1, DateTime.Now.Day);
                            }
                            dialog = builder.Build();

                            // The dialog cannot be dismissed by back or an outside touch, only
                            // through its buttons.
                            dialog.SetCancelable(false);
                            dialog.SetCanceledOnTouchOutside(false);
                            dialog.DateSet += OnDateSet;
                        }
                        dialog.Show();

                        // Buttons are looked up after Show, since a dialog's buttons exist only
                        // once it is shown; a missing button fails the pattern and is skipped.
                        if (dialog.GetButton((int)DialogButtonType.Negative) is TextView negativeButton)
                            negativeButton.SetTextColor(Android.Graphics.Color.Rgb(255, 64, 129));

                        if (dialog.GetButton((int)DialogButtonType.Neutral) is TextView neutralButton)
                            neutralButton.SetTextColor(Android.Graphics.Color.Rgb(255, 64, 129));

                        if (dialog.GetButton((int)DialogButtonType.Positive) is TextView positiveButton)
                            positiveButton.SetTextColor(Android.Graphics.Color.Rgb(255, 64, 129));
                    }
                });
                // Local function capturing entry. Setting SelectDate raises the property change
                // below, which writes the same formatted text again.
                void OnDateSet(object obj, DataPickerEventArgs d)
                {
                    Control.Text = d.Date.ToString(entry.Format);
                    entry.SelectDate = d.Date;
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Keeps the text in step with SelectDate set from code; a null date clears the field
            // to an empty string.
            if (e.PropertyName == EntryDatePicker.SelectDateProperty.PropertyName)
            {
                var entry = Element as EntryDatePicker;
                Control.Text = entry.SelectDate.HasValue ? entry.SelectDate.Value.ToString(entry.Format) : string.Empty;
            }
        }
    }
}
