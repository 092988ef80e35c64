/*
 * Android helpers that keep a MauiPicker's text and hint in step with the cross-platform IPicker,
 * and copy the picker's layout direction onto its AlertDialog and the dialog's list.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Microsoft.Maui.Platform;

namespace CYBERIO.Invoice.App
{
	public static class MyPickerExtensions
	{
		internal static void UpdatePicker(this MauiPicker platformPicker, IPicker picker)
		{
			platformPicker.Hint = picker.Title;

			// An index of -1 or past the end clears the text so the Title hint shows; for example
			// SelectedIndex 3 with 3 items gives null.
			if (picker.SelectedIndex == -1 || picker.SelectedIndex >= picker.GetCount())
				platformPicker.Text = null;
			else
				platformPicker.Text = picker.GetItem(picker.SelectedIndex);
		}

		internal static void UpdateFlowDirection(this AlertDialog alertDialog, MauiPicker platformPicker)
		{
			var direction = platformPicker.LayoutDirection;

			var decorView = alertDialog.Window?.DecorView;
			if (decorView != null)
				decorView.LayoutDirection = direction;

			if (alertDialog?.ListView is Android.Widget.ListView listView)
			{
				listView.LayoutDirection = direction;
				listView.TextDirection = direction.ToTextDirection();
			}
		}

		/// <summary>
		/// Rtl and Ltr map directly; any other direction becomes Inherit.
		/// </summary>
		internal static TextDirection ToTextDirection(this LayoutDirection direction) =>
			direction switch
			{
				LayoutDirection.Rtl => TextDirection.Rtl,
				LayoutDirection.Ltr => TextDirection.Ltr,
				_ => TextDirection.Inherit
			};
	}
}
