using System.Reflection;
using CYBERIO.Invoice.Device;
using CYBERIO.Invoice.ViewModel;
using CYBERIO.Invoice.InvoiceServer;

namespace CYBERIO.Invoice.Tests
{
    /// <summary>
    /// One try of the app as a user has it: the server stand-in on a loopback port, a new phone (its own database file
    /// and preferences) and the app started on the stand-in device.
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        public InvoiceServerHost Server { get; }
        public DeviceHost Device { get; }

        public AppSession(string dataPath = null)
        {
            var phone = Directory.CreateTempSubdirectory("phone").FullName;
            Server = InvoiceServer.Program.Start(0, dataPath ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
            Environment.SetEnvironmentVariable("CYBERIO_API_URL", Server.Url);
            Environment.SetEnvironmentVariable("CYBERIO_DB_PATH", Path.Combine(phone, "invoice.db3"));
            // ServiceContext keeps the services of the first app in the process; each try's app gets its own.
            foreach (var field in typeof(ServiceContext).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            {
                field.SetValue(null, null);
            }
            Device = new DeviceHost(new DeviceSettings { DataFolder = phone });
        }

        public string Send(string line) => Device.Send(line);

        public string Tap(string text) => Device.Send("tap " + Device.Find(text));

        public string Type(string text, string value) => Device.Send($"type {Device.Find(text)} {value}");

        /// <summary>
        /// Starts the app past the guide, has the server register <paramref name="mobile"/> (set-up, not the register job)
        /// and signs in on the login page; the home page is then on the screen.
        /// </summary>
        public UserRecord SignIn(string mobile = "0912345678", string verifyCode = "Abc12345")
        {
            Server.State.AppCarRegOTP(new AppCarRegOTPInfo { PhoneNo = mobile, Verify = verifyCode, CheckVerify = verifyCode });
            Server.State.AppCarRegOTP(new AppCarRegOTPInfo { PhoneNo = mobile, Verify = verifyCode, CheckVerify = verifyCode, OneTimeVerify = Server.State.SentCodes.Values.Last() });
            Device.Start();
            if (Device.Screen.Contains("[GuideCarouselPage]"))
            {
                Send("item 1 4");
                Tap("開始使用");
            }
            Send($"type {Entries()[0]} {mobile}");
            Send($"type {Entries()[1]} {verifyCode}");
            Tap("登入");
            return Server.State.Users.Single(u => u.User.Mobile == mobile);
        }

        /// <summary>The numbers of the entries on the screen, in order.</summary>
        public List<int> Entries() => Device.Current.Items.Where(i => i.Kind == "entry" || i.Kind == "password").Select(i => i.Number).ToList();

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
