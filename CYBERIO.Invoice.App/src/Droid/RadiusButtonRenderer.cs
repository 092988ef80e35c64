/*
 * Draws TPButton on Android with a GradientDrawable background that carries the fill color, a
 * density-scaled corner radius and border, plus a pressed copy faded to half alpha, combined
 * through a StateListDrawable. OnElementChanged also applies the font size, clears padding and
 * minimum widths, and gives the text a pressed/normal ColorStateList. OnElementPropertyChanged
 * rebuilds only the shape background, and only when FillBackgroundColor changes. Both methods
 * build the drawables with the same steps, so a change to one path usually has to be mirrored in
 * the other.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using CYBERIO.Invoice.App;
using CYBERIO.Invoice.App.Droid;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android.AppCompat;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Graphics.Platform;
using Android.Widget;
using ButtonRenderer = Microsoft.Maui.Controls.Compatibility.Platform.Android.AppCompat.ButtonRenderer;
using Button = Microsoft.Maui.Controls.Button;
using Microsoft.Maui.Platform;
using System.Linq;

[assembly: ExportRenderer(typeof(CYBERIO.Invoice.App.TPButton),
    typeof(RadiusButtonRenderer))]
namespace CYBERIO.Invoice.App.Droid
{
	public class RadiusButtonRenderer : ButtonRenderer
	{
		public RadiusButtonRenderer(Context context) : base(context)
		{

		}
		protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
		{
			base.OnElementChanged(e);
			if (Control != null && Element != null)
			{
				// MultiplyAlpha scales the color's existing alpha, so an opaque color (alpha 1.0)
				// becomes 0.5 in the pressed state and a color already at 0.6 becomes 0.3.
				float alpha = 0.5f;
				var tpButton = Element as TPButton;
				// Dip makes the size density-independent, but it does not follow the user's system
				// font-scale setting.
				Control.SetTextSize(Android.Util.ComplexUnitType.Dip, Convert.ToSingle(Element.FontSize));
				// Clearing the padding and both minimum widths (the View one and the TextView one)
				// lets the button shrink to its text instead of the native default width.
				Control.SetPadding(0, 0, 0, 0);
				Control.SetMinimumWidth(0);
				Control.SetMinWidth(0);

				// A plain color background is set first; if a border or radius is requested, the
				// block below replaces it with a shaped drawable.
				if (tpButton.FillBackgroundColor != null)
				{
					Control.SetBackgroundColor(tpButton.FillBackgroundColor.ToPlatform());
				}

				// The shape drawable is built only when a border or rounded corners are needed;
				// otherwise the plain color or native background stays.
				if (tpButton.BorderWidth > 0 || tpButton.CornerRadius > 0)
				{
					// A null fill falls back to Transparent, so a border-only button still gets a
					// background drawable.
					var fillColor = tpButton.FillBackgroundColor ?? KnownColor.Transparent;
					// Density converts dp to pixels: CornerRadius 8 at density 2.75 gives 22 px,
					// and BorderWidth 1.5 at density 2.0 gives a 3 px stroke.
					var density = Context.Resources.DisplayMetrics.Density;

					var gradientDrawable = new GradientDrawable();
					gradientDrawable.SetColor(fillColor.ToPlatform());
					if (tpButton.CornerRadius > 0)
					{
						gradientDrawable.SetCornerRadius(tpButton.CornerRadius * density);
					}
					if (tpButton.BorderWidth > 0)
					{
						// The int cast truncates, so BorderWidth 0.4 at density 2.0 gives a 0 px
						// stroke.
						gradientDrawable.SetStroke((int)(tpButton.BorderWidth * density), tpButton.BorderColor.ToPlatform());
					}

					GradientDrawable pressedGradientDrawable = null;

					// The pressed drawable is skipped only when both fill and border equal
					// KnownColor.Default; a Default color is reused as is rather than faded.
					if (fillColor != KnownColor.Default || tpButton.BorderColor != KnownColor.Default)
					{
						pressedGradientDrawable = new GradientDrawable();
						pressedGradientDrawable.SetColor(fillColor != KnownColor.Default ? fillColor.MultiplyAlpha(alpha).ToPlatform() : fillColor.ToPlatform());

						if (tpButton.CornerRadius > 0)
						{
							pressedGradientDrawable.SetCornerRadius(tpButton.CornerRadius * density);
						}
						if (tpButton.BorderWidth > 0)
						{
							pressedGradientDrawable.SetStroke((int)(tpButton.BorderWidth * density), (tpButton.BorderColor != KnownColor.Default) ? tpButton.BorderColor.MultiplyAlpha(alpha).ToPlatform() : tpButton.BorderColor.ToPlatform());
						}
					}


					if (pressedGradientDrawable != null)
					{
						var stateListDrawable = new StateListDrawable();
						// A StateListDrawable uses the first entry whose states match, and the
						// empty state array matches everything, so the pressed entry must be added
						// before it.
						stateListDrawable.AddState(new[] { Android.Resource.Attribute.StatePressed }, pressedGradientDrawable);
						stateListDrawable.AddState(new int[] { }, gradientDrawable);
						Control.SetBackground(stateListDrawable);
					}
					else
					{
						Control.SetBackground(gradientDrawable);
					}
				}

				// Pressed text is drawn at half alpha; the entry order follows the same
				// first-match rule as the background states.
				if (tpButton.TextColor != KnownColor.Default)
				{
					Android.Graphics.Color[] colors = { tpButton.TextColor.MultiplyAlpha(alpha).ToPlatform(), tpButton.TextColor.ToPlatform()};
					int[][] states = { new int[] { Android.Resource.Attribute.StatePressed }, new int[] { } };
					// ColorStateList takes packed ARGB ints, so each platform color is converted
					// with ToArgb.
					var tintList = new Android.Content.Res.ColorStateList(states, colors.Select(c => c.ToArgb()).ToArray());
					Control.SetTextColor(tintList); 
				}

			}

		}
		/// <summary>
		/// Other property changes leave the background as OnElementChanged built it.
		/// </summary>
		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			float alpha = 0.5f;

			if (e.PropertyName == "FillBackgroundColor")
			{
				var tpButton = Element as TPButton;

				// When neither a border nor a radius is set, a fill change is not applied by this
				// method.
				if (tpButton.BorderWidth > 0 || tpButton.CornerRadius > 0)
				{
					var fillColor = tpButton.FillBackgroundColor;
					var density = Context.Resources.DisplayMetrics.Density;

					var gradientDrawable = new GradientDrawable();
					gradientDrawable.SetColor(fillColor.ToPlatform());
					if (tpButton.CornerRadius > 0)
					{
						gradientDrawable.SetCornerRadius(tpButton.CornerRadius * density);
					}
					if (tpButton.BorderWidth > 0)
					{
						gradientDrawable.SetStroke((int)(tpButton.BorderWidth * density), tpButton.BorderColor.ToPlatform());
					}

					GradientDrawable pressedGradientDrawable = null;

					if (fillColor != KnownColor.Default || tpButton.BorderColor != KnownColor.Default)
					{
						pressedGradientDrawable = new GradientDrawable();
						pressedGradientDrawable.SetColor(fillColor != KnownColor.Default ? fillColor.MultiplyAlpha(alpha).ToPlatform() : fillColor.ToPlatform());

						if (tpButton.CornerRadius > 0)
						{
							pressedGradientDrawable.SetCornerRadius(tpButton.CornerRadius * density);
						}
						if (tpButton.BorderWidth > 0)
						{
							pressedGradientDrawable.SetStroke((int)(tpButton.BorderWidth * density), (tpButton.BorderColor != KnownColor.Default) ? tpButton.BorderColor.MultiplyAlpha(alpha).ToPlatform() : tpButton.BorderColor.ToPlatform());
						}
					}


					if (pressedGradientDrawable != null)
					{
						var stateListDrawable = new StateListDrawable();
						stateListDrawable.AddState(new[] { Android.Resource.Attribute.StatePressed }, pressedGradientDrawable);
						stateListDrawable.AddState(new int[] { }, gradientDrawable);
						Control.SetBackground(stateListDrawable);
					}
					else
					{
						Control.SetBackground(gradientDrawable);
					}
				}
			}
		}

	}



}
