/*
 * Replaces the renderer for every Switch in the app with an AppCompat SwitchCompat that uses the
 * app's SwitchThumb and SwitchTrack drawables. The state is synced both ways: a native checked
 * change writes IsToggled back through SetValueFromRenderer, and the element's Toggled event sets
 * Control.Checked. GetDesiredSize supplies a width when native measuring reports zero. Dispose
 * unhooks both directions.
 */
using System;
using Android.Widget;
using CYBERIO.Invoice.App;
using CYBERIO.Invoice.App.Droid;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Platform;

[assembly: ExportRenderer(typeof(Microsoft.Maui.Controls.Switch), typeof(TPSwitchRenderer))]
namespace CYBERIO.Invoice.App.Droid
{
    public class TPSwitchRenderer : ViewRenderer<Microsoft.Maui.Controls.Switch,AndroidX.AppCompat.Widget.SwitchCompat>, Android.Widget.CompoundButton.IOnCheckedChangeListener
	{
		/// <summary>
		/// Guards against running the cleanup twice when Dispose is called again.
		/// </summary>
		bool _disposed;
		Android.Graphics.Drawables.Drawable _defaultTrackDrawable;

		/// <summary>
		/// Resolves a theme dimension attribute and returns it in dp, or -1 if the theme does not
		/// define it; 96 px at density 2 returns 48.
		/// </summary>
		internal double GetThemeAttributeDp(int resource)
		{
			using (var value = new Android.Util.TypedValue())
			{
				if (!Context.Theme.ResolveAttribute(resource, value, true))
				{
					return -1;
				}

				double pixels = Android.Util.TypedValue.ComplexToDimension(value.Data, Context.Resources.DisplayMetrics);
				return Context.FromPixels(pixels);
			}
		}

		public TPSwitchRenderer(Android.Content.Context context) : base(context)
		{
			AutoPackage = false;
		}

        /// <summary>
        /// The native toggle writes IsToggled; the resulting Toggled event sets Checked to the same
        /// value, and CompoundButton does not notify again when the value is unchanged.
        /// </summary>
        void Android.Widget.CompoundButton.IOnCheckedChangeListener.OnCheckedChanged(Android.Widget.CompoundButton buttonView, bool isChecked)
        {
            ((IElementController)Element).SetValueFromRenderer(Microsoft.Maui.Controls.Switch.IsToggledProperty, isChecked);
        }

        public override SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint)
		{
			SizeRequest result = base.GetDesiredSize(widthConstraint, heightConstraint);

			// When native measuring reports zero width, the width falls back to the constraint, or
			// to the theme's switch minimum width when the constraint is 0 or less; for example, a
			// theme minimum of 48 gives a requested width of 48 with the height unchanged.
			if (result.Request.Width == 0)
			{
				int atmostWidthConstraint = widthConstraint;
				if (widthConstraint <= 0)
				{
					atmostWidthConstraint = (int)GetThemeAttributeDp(Android.Resource.Attribute.SwitchMinWidth);
				}
				result = new SizeRequest(
					new Microsoft.Maui.Graphics.Size(atmostWidthConstraint, result.Request.Height),
					new Microsoft.Maui.Graphics.Size(atmostWidthConstraint, result.Minimum.Height)
				);
			}

			return result;
		}

		protected override AndroidX.AppCompat.Widget.SwitchCompat CreateNativeControl() => new AndroidX.AppCompat.Widget.SwitchCompat(Context);

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;

                if (Element != null)
                    Element.Toggled -= HandleToggled;

                // Removing the listener stops later native toggles from writing to an element that
                // is being torn down.
                Control.SetOnCheckedChangeListener(null);
            }

            base.Dispose(disposing);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Microsoft.Maui.Controls.Switch> e)
        {
            base.OnElementChanged(e);

            // Unhooking the old element stops a reused renderer from reacting to a switch it no
            // longer shows.
            if (e.OldElement != null)
                e.OldElement.Toggled -= HandleToggled;

            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    // The listener and custom drawables are set up before SetNativeControl, and
                    // only the first time a control is needed.
                    var view = CreateNativeControl();
                    view.SetOnCheckedChangeListener(this);
					view.ThumbDrawable = Context.GetDrawable(Resource.Drawable.SwitchThumb);
					view.TrackDrawable = Context.GetDrawable(Resource.Drawable.SwitchTrack);
					SetNativeControl(view);
					_defaultTrackDrawable = view.TrackDrawable;
                }
                else
                {
                    // A reused control only has its enabled state refreshed.
                    UpdateEnabled();
                }

                e.NewElement.Toggled += HandleToggled;
                // The initial sync runs after the listener is attached, so it may call back
                // OnCheckedChanged with the value the element already has.
                Control.Checked = e.NewElement.IsToggled;
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }

        void HandleToggled(object sender, ToggledEventArgs e)
        {
            Control.Checked = Element.IsToggled;
        }

        void UpdateEnabled()
        {
            Control.Enabled = Element.IsEnabled;
        }
    }
}
