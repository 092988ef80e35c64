using CYBERIO.Invoice.Device;

// The app's services live in process-wide DependencyService and Unity registrations: test classes take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CYBERIO.Invoice.Tests
{
    /// <summary>
    /// The app started as the device stand-in starts it (MauiProgram, App, its window, the phone's services), against
    /// the server stand-in.
    /// </summary>
    public class DeviceStartTests
    {
        [Fact]
        public void FirstRunShowsTheGuideAndThenTheLoginPage()
        {
            using var session = new AppSession();
            var device = session.Device;

            Assert.Contains("[GuideCarouselPage]", device.Start());
            Assert.Contains("主動對獎最貼心", device.Send("item 1 2"));
            Assert.Contains("載具歸戶好便利", device.Send("item 1 4"));
            device.Send("tap " + device.Find("開始使用"));

            Assert.Contains("[LoginPage]", device.Screen);
            Assert.Empty(device.Dialogs);
        }
    }
}
