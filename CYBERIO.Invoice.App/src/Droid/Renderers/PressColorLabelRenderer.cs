/*
 * Gives a PressColorLabel a text color that switches to PressTextColor while pressed and otherwise
 * uses TextColor, through an Android ColorStateList. It also sets the font size in dp. Both are
 * applied once, on attach.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using CYBERIO.Invoice.App;
using CYBERIO.Invoice.App.Droid.Renderers;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using System;
using System.Linq;
using Font = Microsoft.Maui.Font;

[assembly: ExportRenderer(typeof(PressColorLabel), typeof(PressColorLabelRenderer))]
namespace CYBERIO.Invoice.App.Droid.Renderers
{
    public class PressColorLabelRenderer : LabelRenderer
    {
        public PressColorLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(Microsoft.Maui.Controls.Platform.ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (Control != null && Element != null)
            {
                var pressColorLabel = Element as PressColorLabel;
                // Each entry pairs by index with the state set below: index 0 for pressed, index 1
                // for the default.
                var colors = new[] {
                    pressColorLabel.PressTextColor.ToAndroid(),
                    pressColorLabel.TextColor.ToAndroid()
                };

                int[][] states = new int[][]
                {
                new int[] { Android.Resource.Attribute.StatePressed }, //pressed

                new int[] {}, // default
                };
                // Android uses the first state set that matches. The empty set matches any state,
                // so it must come last or the pressed color would never show.
                ColorStateList colorStateList = new ColorStateList(states, colors.Select(c => c.ToArgb()).ToArray());

                Control.SetTextColor(colorStateList);
                Control.SetTextSize(Android.Util.ComplexUnitType.Dip, Convert.ToSingle(Element.FontSize));
            }
        }
    }
}
