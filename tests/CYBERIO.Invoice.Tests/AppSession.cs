using System.Reflection;
using CYBERIO.Invoice.Device;
using CYBERIO.Invoice.ViewModel;
using CYBERIO.Invoice.InvoiceServer;
using Newtonsoft.Json.Linq;

namespace CYBERIO.Invoice.Tests
{
    /// <summary>
    /// One try of the app as a user has it: the server stand-in on a loopback port (its state kept in statePath when
    /// given), a new phone (its own database file and preferences; or the given one, started again) and the app
    /// started on the stand-in device.
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        public InvoiceServerHost Server { get; }
        public DeviceHost Device { get; }
        /// <summary>The phone's storage folder.</summary>
        public string Phone { get; }

        public AppSession(string dataPath = null, string statePath = null, string phone = null)
        {
            Phone = phone ?? Directory.CreateTempSubdirectory("phone").FullName;
            Server = InvoiceServer.Program.Start(0, dataPath ?? Path.Combine(AppContext.BaseDirectory, "data.json"), statePath);
            Environment.SetEnvironmentVariable("CYBERIO_API_URL", Server.Url);
            Environment.SetEnvironmentVariable("CYBERIO_DB_PATH", Path.Combine(Phone, "invoice.db3"));
            // ServiceContext keeps the services of the first app in the process; each try's app gets its own.
            foreach (var field in typeof(ServiceContext).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            {
                field.SetValue(null, null);
            }
            Device = new DeviceHost(new DeviceSettings { DataFolder = Phone });
        }

        /// <summary>The first days of today's two-month period and of the one before (the app's invoice list opens on today's).</summary>
        public static readonly DateTime CurrentPeriod = new DateTime(DateTime.Today.Year, DateTime.Today.Month - 1 + DateTime.Today.Month % 2, 1), PeriodBefore = CurrentPeriod.AddMonths(-2);

        /// <summary>
        /// A try on the shipped data file with the invoices named dated as given, the prize numbers (AB12345678 has 六獎
        /// in them) in AB12345678's period: the file's dates are absolute, the jobs count periods from today.
        /// </summary>
        public static AppSession WithInvoicesDated(params (string InvNum, DateTime InvDate)[] dates)
        {
            var data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
            foreach (var (number, date) in dates) data["Invoices"].Single(i => (string)i["InvNum"] == number)["InvDate"] = date;
            data["Prizes"][0]["InvoiceYM"] = ServerState.PeriodOf((DateTime)data["Invoices"].Single(i => (string)i["InvNum"] == "AB12345678")["InvDate"]);
            var path = Path.GetTempFileName();
            File.WriteAllText(path, data.ToString());
            return new AppSession(path);
        }

        /// <summary>The shipped invoices as the file has them around 2026/12/14: GH33334444 in today's period, the others on their days in the one before.</summary>
        public static AppSession InTodaysPeriods() => WithInvoicesDated(("CD87654321", PeriodBefore.AddDays(17)), ("AB12345678", PeriodBefore.AddMonths(1).AddDays(2)),
            ("EF11112222", PeriodBefore.AddMonths(1).AddDays(20)), ("GH33334444", CurrentPeriod));

        /// <summary>The date of the shipped invoice <paramref name="invNum"/> on the server.</summary>
        public DateTime DateOf(string invNum) => Server.State.Data.Invoices.Single(i => i.InvNum == invNum).InvDate;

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

        /// <summary>Signed in, the award notice answered, row <paramref name="menuRow"/> of the menu open.</summary>
        public AppSession OpenMenu(int menuRow)
        {
            SignIn();
            Send("answer 1");
            Send("menu");
            Send("item 1 " + menuRow);
            return this;
        }

        /// <summary>The numbers of the entries on the screen, in order.</summary>
        public List<int> Entries() => Device.Current.Items.Where(i => i.Kind == "entry" || i.Kind == "password").Select(i => i.Number).ToList();

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
