/*
 * Runs an auto-advancing banner carousel: once the carousel initializes, a timer scrolls it one
 * position forward every four seconds on the main thread. Rotation pauses while the user touches
 * or drags and resumes when scrolling settles, judged on Android by the carousel's scroll-ended
 * flag and on iOS by the offset resting exactly on a page boundary. Messenger registrations made
 * on appearing and removed on disappearing stop or start the timer for sleep and wakeup, and tell
 * the view model to close screen brightness on resign activation.
 */
using CommunityToolkit.Mvvm.Messaging;
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using static CYBERIO.Invoice.App.ConstantParameter;

namespace CYBERIO.Invoice.App;

public partial class HomePage : BasePage
{

	/// <summary>
	/// Null until the carousel raises OnInit, so earlier start or stop calls do nothing.
	/// </summary>
	System.Timers.Timer? timer;

	 /// <summary>
	 /// Starts true so Android Scrolled events before any drag keep the timer running.
	 /// </summary>
	 bool isScrollEnd = true;
    /// <summary>
    /// Zero means the carousel rests exactly on an item, e.g. offset 750 with width 375 gives 0.
    /// </summary>
    private double horizontalOffsetRemainder;

	public HomePage()
	{
		InitializeComponent();
		bannerCarouselView1.Scrolled += BannerCarouselView1_Scrolled;
		bannerCarouselView1.OnInit += BannerCarouselView1_OnInit;
		bannerCarouselView1.AndroidScroll += BannerCarouselView1_AndroidScroll;
	}

    private void BannerCarouselView1_AndroidScroll(object sender, bool scrollEnded)
    {
		if (scrollEnded)
		{
			isScrollEnd = true;
			timer?.Start();
        }
        else
		{
			isScrollEnd = false;
			timer?.Stop();
		}
    }

    private void BannerCarouselView1_OnInit(object? sender, EventArgs e)
    {
		timer = new System.Timers.Timer(4000);//设置一个计时器，间隔几秒滚动条目
		timer.AutoReset = true;
		timer.Elapsed += (source, args) =>
		{
			// Elapsed fires off the UI thread, so the scroll is marshalled back to it.
			MainThread.BeginInvokeOnMainThread(() =>
				bannerCarouselView1.ScrollTo(bannerCarouselView1.Position + 1, animate : true)
			);
		};
		timer.Start();
    }


  
    protected override void OnAppearing()
    {
        WeakReferenceMessenger.Default.Register<string, string>(this, "wakeup", (re, key) =>
		{
			timer?.Start();
		});

		WeakReferenceMessenger.Default.Register<string, string>(this, "sleep", (re,key) =>
		{
			timer?.Stop();
		});

		WeakReferenceMessenger.Default.Register<string, string>(this, "onResignActivation", (re, key) =>
		{
            (this.BindingContext as HomeViewModel).CloseScreenBrightness();
		});

	

        base.OnAppearing();
    }

    protected override void OnDisappearing()
	{

        WeakReferenceMessenger.Default.Unregister<string, string>(this, "wakeup");
        WeakReferenceMessenger.Default.Unregister<string, string>(this, "sleep");
		WeakReferenceMessenger.Default.Unregister<string, string>(this, "onResignActivation");

        base.OnDisappearing();

		timer?.Stop();

    }

  

    private void BannerCarouselView1_Scrolled( object? sender, ItemsViewScrolledEventArgs e)
    {

		
		horizontalOffsetRemainder = Math.Abs(e.HorizontalOffset) % bannerCarouselView1.Width;
       
        if (DeviceInfo.Platform == DevicePlatform.Android)
        {
			
            if (isScrollEnd)
			{
                timer?.Start();
            }
            else
			{
                timer?.Stop();
            }
        }
        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            // Exact equality, so a scroll stopping between items leaves rotation paused.
            if (horizontalOffsetRemainder == 0)
            {
                timer?.Start();
				
            }
            else
            {
                timer?.Stop();
            }
        }
    }

    /// <summary>
    /// Any touch start pauses rotation; only iOS restarts here, while Android restarts through
    /// AndroidScroll.
    /// </summary>
    void TouchBehavior_InteractionStatusChanged(System.Object? sender, CommunityToolkit.Maui.Core.TouchInteractionStatusChangedEventArgs e)
    {
        if (e.TouchInteractionStatus == CommunityToolkit.Maui.Core.TouchInteractionStatus.Started)
        {
            timer?.Stop();
        }
        else if (e.TouchInteractionStatus == CommunityToolkit.Maui.Core.TouchInteractionStatus.Completed && DeviceInfo.Platform == DevicePlatform.iOS)
        {
            if (horizontalOffsetRemainder == 0)
            {
                timer?.Start();
            }
        }
    }
}
