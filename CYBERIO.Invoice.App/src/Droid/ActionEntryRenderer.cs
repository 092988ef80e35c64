/*
 * Renders Entry elements as Android text fields with zero padding, gravity taken from the
 * horizontal text alignment, and font size in dp. If the element is an ActionEntry, it also gets a
 * transparent background or a grey bordered one, the Search IME option and a
 * letters-and-digits-only filter. Any editor action then hides the soft keyboard and clears focus,
 * and only Search is passed on to the element. SetActionType and SetEnglishAndNumOnly run once
 * when the element is attached and again from OnElementPropertyChanged when those properties
 * change.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Widget;
using CYBERIO.Invoice.App.Droid;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using TextAlignment = Microsoft.Maui.TextAlignment;

[assembly: ExportRenderer(typeof(ActionEntry), typeof(ActionEntryRenderer))]
namespace CYBERIO.Invoice.App.Droid
{
    public class ActionEntryRenderer : EntryRenderer
    {
        public ActionEntryRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(Microsoft.Maui.Controls.Platform.ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Control is the native EditText that the base call creates; without it there is
            // nothing to style.
            if (Control != null)
            {
                var actionEntry = Element as ActionEntry;
                var density = Context.Resources.DisplayMetrics.Density;
                Control.SetPadding(0, 0, 0, 0);
                // Center maps to full centering; End and every other alignment keep the text
                // vertically centered, and anything not Center or End falls to the left.
                switch (Element.HorizontalTextAlignment)
                {
                    case TextAlignment.Center:
                        Control.Gravity = GravityFlags.Center;
                        break;
                    case TextAlignment.End:
                        Control.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
                        break;
                    default:
                        Control.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                        break;
                }
                // Dip units treat FontSize as density-independent pixels rather than scaled sp, so
                // the user's font scale setting does not enlarge it.
                Control.SetTextSize(Android.Util.ComplexUnitType.Dip, Convert.ToSingle(Element.FontSize));

                if (actionEntry != null)
                {
                    // The transparent background removes the default field background; UseBorder
                    // replaces it below with a bordered one.
                    Control.SetBackground(new ColorDrawable(Android.Graphics.Color.Transparent));
                    SetActionType(actionEntry);
                    SetEnglishAndNumOnly(actionEntry);
                    if (actionEntry.UseBorder)
                    {
                        GradientDrawable gd = new GradientDrawable();
                        // The stroke is one dp converted to whole pixels, e.g. density 2.75 gives
                        // (int)2.75 = 2 px.
                        gd.SetStroke((int)(1 * density), Microsoft.Maui.Graphics.Color.FromHex("#9e9e9e").ToAndroid());
                        // The gradient replaces the plain background, so it is filled with the
                        // element's own BackgroundColor to keep that color.
                        gd.SetColor((int)((ActionEntry)Element).BackgroundColor.ToAndroid());
                        Control.SetBackground(gd);
                    }
                    // Done and unlisted actions still reach the keyboard-hiding code below; only
                    // Search also notifies the element through SendAction.
                    Control.EditorAction += new EventHandler<TextView.EditorActionEventArgs>((object sender, TextView.EditorActionEventArgs arg) => {
                        switch (arg.ActionId)
                        {
                            case Android.Views.InputMethods.ImeAction.Search:
                                actionEntry.SendAction(EntryActionType.Search);
                                break;
                            case Android.Views.InputMethods.ImeAction.Done:
                                break;
                            default:
                                break;
                        }
                        Android.Views.InputMethods.InputMethodManager inputManager = (Android.Views.InputMethods.InputMethodManager)Context.GetSystemService(Context.InputMethodService);
                        inputManager.HideSoftInputFromWindow(Control.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                        Control.ClearFocus();
                    });
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ActionEntry actionEntry = Element as ActionEntry;
            if (actionEntry != null)
            {
                // Only a change to true installs the filter; setting the flag back to false leaves
                // the filter and input type already on the control.
                if (e.PropertyName == nameof(actionEntry.EnglishAndNumOnly))
                {
                    if (actionEntry.EnglishAndNumOnly)
                    {
                        SetEnglishAndNumOnly(actionEntry);
                    }
                }
                if (e.PropertyName == nameof(actionEntry.ActionType))
                {
                    SetActionType(actionEntry);
                }
            }
            base.OnElementPropertyChanged(sender, e);
        }
        private void SetActionType(ActionEntry actionEntry)
        {
            // Only Search changes ImeOptions; other action types leave the current option in
            // place.
            if (actionEntry != null && actionEntry.ActionType == EntryActionType.Search)
            {
                Control.ImeOptions = Android.Views.InputMethods.ImeAction.Search;
            }
        }

        private void SetEnglishAndNumOnly(ActionEntry actionEntry)
        {
            if (actionEntry != null && actionEntry.EnglishAndNumOnly)
            {
                Control.SetFilters(new IInputFilter[] { new EnglishAndNumOnlyFilter() });
                // The input type is set in the same branch as the filter, so both are applied
                // together.
                Control.InputType = InputTypes.ClassText | InputTypes.TextVariationVisiblePassword;
            }
        }

        /// <summary>
        /// Rejects any inserted text that has a character outside ASCII letters and digits;
        /// returning source keeps the input unchanged.
        /// </summary>
        private class EnglishAndNumOnlyFilter : Java.Lang.Object, IInputFilter
        {
            public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
            {
                // The whole inserted chunk is tested: typing "a" passes, but pasting "ab-1" is
                // dropped completely because of the hyphen. Deletions pass an empty source, which
                // matches the * pattern.
                if (!Regex.IsMatch(source.ToString(), "^[a-zA-Z0-9]*$"))
                {
                    return new Java.Lang.String(string.Empty);
                }

                return source;
            }
        }
    }
}
