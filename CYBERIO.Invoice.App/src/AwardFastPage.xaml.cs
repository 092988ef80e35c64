/*
 * Code-behind for a page exposing a bindable RunScan flag, tied to the RunScan value of its
 * binding context.
 */
namespace CYBERIO.Invoice.App;

using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Converters;
using Microsoft.Maui.Storage;

[global::Microsoft.Maui.Controls.Xaml.XamlCompilation(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class AwardFastPage : global::CYBERIO.Invoice.App.BasePage
{
	public AwardFastPage()
	{
		InitializeComponent();
		// With no source given, the binding tracks BindingContext; without one, RunScan stays
		// false.
		this.SetBinding(global::CYBERIO.Invoice.App.AwardFastPage.RunScanProperty, new global::Microsoft.Maui.Controls.Binding("RunScan"));
	}

	/// <summary>
	/// TwoWay by default, so setting RunScan on the page also writes it back to the bound context.
	/// </summary>
	public static readonly global::Microsoft.Maui.Controls.BindableProperty RunScanProperty = 
	global::Microsoft.Maui.Controls.BindableProperty.Create("RunScan", typeof(global::System.Boolean), typeof(global::CYBERIO.Invoice.App.AwardFastPage), false, defaultBindingMode: global::Microsoft.Maui.Controls.BindingMode.TwoWay);
	public global::System.Boolean RunScan {
		get => (global::System.Boolean)GetValue(RunScanProperty); 
		set => SetValue(RunScanProperty, value);
	}
}
