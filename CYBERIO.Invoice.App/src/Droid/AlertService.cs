/*
 * Shows Android alert dialogs for the shared alert interface and turns each button press into the
 * result of an awaitable task. Each Alert overload and LogoutAlert follows the same order: build a
 * dialog on the current activity, make it ignore back presses and outside touches, attach button
 * handlers, show it, and only then restyle its text and buttons. The single alert field holds the
 * most recently created dialog; button handlers clear it, IsShow reads it and CloseAlert dismisses
 * it. When the activity is already finishing, nothing is shown and the task completes at once with
 * a default result.
 */
using System;
using System.Threading.Tasks;
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.ApplicationModel;
using Android.App;
using Android.Widget;
using Android.Graphics;
using Android.Text;
using CYBERIO.Invoice.App;
using Microsoft.Maui.Platform;

namespace CYBERIO.Invoice.App.Droid
{
    /// <summary>
    /// Every dialog is created on Platform.CurrentActivity, so each dialog method needs a current
    /// activity; ToastMessage needs only the application context.
    /// </summary>
    public class AlertService : IAlertService
    {
        /// <summary>
        /// Most recently created dialog, or null once a button handler or CloseAlert has cleared
        /// it. Each new call overwrites it, so only the latest dialog is tracked.
        /// </summary>
        AlertDialog alert;

        /// <summary>
        /// True only while the tracked dialog exists and Android reports it as showing; false after
        /// a button or CloseAlert has dismissed it.
        /// </summary>
        public bool IsShow()
        {
            if (alert != null && alert.IsShowing)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// One-button message box. The returned Task carries no value, so callers only await the
        /// press or the immediate completion on a finishing activity.
        /// </summary>
        public Task Alert(string title, string content, string okButton)
        {
            // Both the two-character text backslash-n and a real newline become
            // Environment.NewLine, so a message stored as Line1\nLine2 is shown on two lines. Only
            // this overload rewrites the text, and a null content throws here.
            content = content.Replace("\\n", Environment.NewLine).Replace("\n", Environment.NewLine);
            // The string type only gives the TaskCompletionSource a result type; within this
            // method the value set is always null.
            var task = new TaskCompletionSource<string>();
            alert = new AlertDialog.Builder(Platform.CurrentActivity)
                                   .SetTitle(title)
                                   .SetMessage(content)
                                   .Create();
            // Not cancelable, so neither the back key nor a touch outside closes it; a button
            // press is the path that completes the task once the dialog is shown.
            alert.SetCancelable(false);
            alert.SetCanceledOnTouchOutside(false);

            // SetButton fills the positive slot, which is Button1 below. The handler dismisses and
            // disposes the dialog that raised the click, clears the shared field and completes the
            // task.
            alert.SetButton(okButton, (sender, e) =>
            {
                AlertDialog _alert = sender as AlertDialog;
                _alert.Dismiss();
                _alert.Dispose();

                if (alert != null)
                {
                    alert = null;
                }
                task?.SetResult(null);
                // The captured variable is nulled after completion, so a repeated click finds null
                // and task?. skips a second SetResult, which would throw on an already completed
                // TaskCompletionSource.
                task = null;
            });
            // The dialog is skipped when the activity is finishing. The task then completes at once,
            // and the FindViewById calls below are not reached.
            if (!Platform.CurrentActivity.IsFinishing)
            {
                alert.Show();
            }
            else
            {
                task.SetResult(null);
                return task.Task;
            }

            // AlertDialog builds its content views when it is first shown, so these lookups have
            // to come after Show.
            var messageView = alert.FindViewById<TextView>(Android.Resource.Id.Message);
            // Dip units scale 16 by screen density but not by the user's font-size setting, as Sp
            // would.
            messageView.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);

            // Button1 is the positive and Button2 the negative slot; the null-conditional calls
            // leave any button the lookup does not return unstyled. Both get the same size and
            // fixed RGB color.
            var positiveButton = alert.FindViewById<Button>(Android.Resource.Id.Button1);
            positiveButton?.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);
            positiveButton?.SetTextColor(Android.Graphics.Color.Rgb(255, 64, 129)); // 設置文字顏色

            var negativeButton = alert.FindViewById<Button>(Android.Resource.Id.Button2);
            negativeButton?.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);
            negativeButton?.SetTextColor(Android.Graphics.Color.Rgb(255, 64, 129)); // 設置文字顏色

            return task.Task;
        }

        /// <summary>
        /// Confirm dialog: the positive button completes the task with true, the negative one with
        /// false, and a finishing activity yields false without showing anything. Unlike the
        /// one-button overload, content is shown as given, with no newline rewriting.
        /// </summary>
        public Task<bool> Alert(string title, string content, string okButton, string cancelButton)
        {
            var task = new TaskCompletionSource<bool>();
            alert = new AlertDialog.Builder(Platform.CurrentActivity)
                                   .SetTitle(title)
                                   .SetMessage(content)
                                   .Create();
            alert.SetCancelable(false);
            alert.SetCanceledOnTouchOutside(false);

            alert.SetButton(okButton, (sender, e) =>
            {
                AlertDialog _alert = sender as AlertDialog;
                _alert.Dismiss();
                _alert.Dispose();

                if (alert != null)
                {
                    alert = null;
                }
                task?.SetResult(true);
                task = null;
            });

            // SetButton2 fills the negative slot (Button2); its handler mirrors the positive one
            // except for the false result.
            alert.SetButton2(cancelButton, (sender, e) =>
            {
                AlertDialog _alert = sender as AlertDialog;
                _alert.Dismiss();
                _alert.Dispose();

                if (alert != null)
                {
                    alert = null;
                }
                task?.SetResult(false);
                task = null;
            });

            if (!Platform.CurrentActivity.IsFinishing)
            {
                alert.Show();
            }
            else
            {
                task.SetResult(false);
                return task.Task;
            }

            var messageView = alert.FindViewById<TextView>(Android.Resource.Id.Message);
            messageView.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);

            var positiveButton = alert.FindViewById<Button>(Android.Resource.Id.Button1);
            positiveButton?.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);
            positiveButton?.SetTextColor(Android.Graphics.Color.Rgb(255, 64, 129)); // 設置文字顏色

            var negativeButton = alert.FindViewById<Button>(Android.Resource.Id.Button2);
            negativeButton?.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);
            negativeButton?.SetTextColor(Android.Graphics.Color.Rgb(255, 64, 129)); // 設置文字顏色

            return task.Task;
        }

        /// <summary>
        /// Three-way prompt whose parameter order differs from the button slots: okButton goes to
        /// the positive slot and yields IsKeep true, notButton to the negative slot with IsKeep
        /// false, and cancelButton to the neutral slot with IsCancel true.
        /// </summary>
        public Task<LogoutAlertResult> LogoutAlert(string title, string content, string cancelButton, string okButton, string notButton)
        {
            var task = new TaskCompletionSource<LogoutAlertResult>();
            alert = new AlertDialog.Builder(Platform.CurrentActivity)
                                   .SetTitle(title)
                                   .SetMessage(content)
                                   .Create();
            alert.SetCancelable(false);
            alert.SetCanceledOnTouchOutside(false);

            alert.SetButton(okButton, (sender, e) =>
            {
                AlertDialog _alert = sender as AlertDialog;
                _alert.Dismiss();
                _alert.Dispose();

                if (alert != null)
                {
                    alert = null;
                }
                task?.SetResult(new LogoutAlertResult() { IsCancel = false, IsKeep = true });
                task = null;
            });

            alert.SetButton2(notButton, (sender, e) =>
            {
                AlertDialog _alert = sender as AlertDialog;
                _alert.Dismiss();
                _alert.Dispose();

                if (alert != null)
                {
                    alert = null;
                }
                task?.SetResult(new LogoutAlertResult() { IsCancel = false, IsKeep = false });
                task = null;
            });

            alert.SetButton3(cancelButton, (sender, e) =>
            {
                AlertDialog _alert = sender as AlertDialog;
                _alert.Dismiss();
                _alert.Dispose();

                if (alert != null)
                {
                    alert = null;
                }
                // Only IsCancel is set here; IsKeep keeps the LogoutAlertResult default, so
                // IsCancel has to be checked before IsKeep means anything.
                task?.SetResult(new LogoutAlertResult() { IsCancel = true });
                task = null;
            });

            if (!Platform.CurrentActivity.IsFinishing)
            {
                alert.Show();
            }
            else
            {
                // A finishing activity gets the same result as the cancel button.
                task.SetResult(new LogoutAlertResult() { IsCancel = true });
                return task.Task;
            }

            var messageView = alert.FindViewById<TextView>(Android.Resource.Id.Message);
            messageView.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);

            var positiveButton = alert.FindViewById<Button>(Android.Resource.Id.Button1);
            positiveButton?.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);
            positiveButton?.SetTextColor(Android.Graphics.Color.Rgb(255, 64, 129)); // 設置文字顏色

            var negativeButton = alert.FindViewById<Button>(Android.Resource.Id.Button2);
            negativeButton?.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);
            negativeButton?.SetTextColor(Android.Graphics.Color.Rgb(255, 64, 129)); // 設置文字顏色

            // Only this dialog sets a neutral button, so only here is Button3 looked up and
            // styled.
            var neutralButton = alert.FindViewById<Button>(Android.Resource.Id.Button3);
            neutralButton?.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);
            neutralButton?.SetTextColor(Android.Graphics.Color.Rgb(255, 64, 129)); // 設置文字顏色

            return task.Task;
        }

        /// <summary>
        /// Input prompt: the positive button returns the typed text with IsCancel false; the
        /// negative button or a finishing activity returns IsCancel true with Text unset.
        /// </summary>
        public Task<InputAlertResult> Alert(string title, string content, string okButton, string cancelButton, string EntryPlaceholder, bool IsSecure = true)
        {
            var task = new TaskCompletionSource<InputAlertResult>();
            alert = new AlertDialog.Builder(Platform.CurrentActivity)
                                   .SetTitle(title)
                                   .SetMessage(content)
                                   .Create();
            alert.SetCancelable(false);
            alert.SetCanceledOnTouchOutside(false);

            // The EditText sits below the message and is kept in a local that the positive handler
            // captures, so the text is read at the moment of the click.
            EditText userInput = new EditText(Platform.CurrentActivity);
            alert.SetView(userInput);

            alert.SetButton(okButton, (sender, e) =>
            {
                AlertDialog _alert = sender as AlertDialog;
                _alert.Dismiss();
                _alert.Dispose();

                if (alert != null)
                {
                    alert = null;
                }
                task?.SetResult(new InputAlertResult() { IsCancel = false, Text = userInput.Text });
                task = null;
            });

            alert.SetButton2(cancelButton, (sender, e) =>
            {
                AlertDialog _alert = sender as AlertDialog;
                _alert.Dismiss();
                _alert.Dispose();

                if (alert != null)
                {
                    alert = null;
                }
                task?.SetResult(new InputAlertResult() { IsCancel = true });
                task = null;
            });

            if (!Platform.CurrentActivity.IsFinishing)
            {
                alert.Show();
            }
            else
            {
                task.SetResult(new InputAlertResult() { IsCancel = true });
                return task.Task;
            }


            var messageView = alert.FindViewById<TextView>(Android.Resource.Id.Message);
            messageView.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);

            var positiveButton = alert.FindViewById<Button>(Android.Resource.Id.Button1);
            positiveButton?.SetTextColor(Android.Graphics.Color.Rgb(255, 64, 129)); // 設置文字顏色
            positiveButton?.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);

            var negativeButton = alert.FindViewById<Button>(Android.Resource.Id.Button2);
            negativeButton?.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);
            negativeButton?.SetTextColor(Android.Graphics.Color.Rgb(255, 64, 129)); // 設置文字顏色

            // IsSecure, true by default, masks the characters as a password; false shows plain
            // text with an email-address keyboard. Each variation is combined with ClassText,
            // which the variation flags need in order to take effect.
            if (IsSecure)
            {
                userInput.InputType = InputTypes.TextVariationPassword | InputTypes.ClassText;
            }
            else
            {
                userInput.InputType = InputTypes.TextVariationEmailAddress | InputTypes.ClassText;
            }
            userInput.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);

            return task.Task;
        }

        /// <summary>
        /// Dismisses and disposes the tracked dialog and clears the field; with nothing tracked it
        /// does nothing, so repeated calls are fine.
        /// </summary>
        public void CloseAlert()
        {
            if (alert != null)
            {
                alert.Dismiss();
                alert.Dispose();
                alert = null;
            }
        }

        /// <summary>
        /// Uses the application context and ToastLength.Long, so it works without a current
        /// activity.
        /// </summary>
        public void ToastMessage(string message)
        {
            Toast.MakeText(Android.App.Application.Context, message, ToastLength.Long).Show();
        }
    }
}
