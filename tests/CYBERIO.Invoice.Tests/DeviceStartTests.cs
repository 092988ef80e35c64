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
            var phone = Directory.CreateTempSubdirectory("phone").FullName;
            using var server = InvoiceServer.Program.Start(0, Path.Combine(AppContext.BaseDirectory, "data.json"));
            Environment.SetEnvironmentVariable("CYBERIO_API_URL", server.Url);
            Environment.SetEnvironmentVariable("CYBERIO_DB_PATH", Path.Combine(phone, "invoice.db3"));
            var device = new DeviceHost(new DeviceSettings { DataFolder = phone });

            Assert.Contains("[GuideCarouselPage]", device.Start());
            device.Send("item 1 4");
            device.Send("tap " + device.Find("開始使用"));

            Assert.Contains("[LoginPage]", device.Screen);
            Assert.Empty(device.Dialogs);
        }
    }
}
