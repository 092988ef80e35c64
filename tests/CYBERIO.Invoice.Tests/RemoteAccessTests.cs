/*
 * Tests the HTTP repositories and the services over them against a local HttpListener that records
 * each request's path, headers and body and answers with a configurable status and body. Each test
 * builds a service from a repository (server URL, a timeout, a function giving the current user or
 * null, and the app double for version and OS headers) and, where data must be stored, the TempDb
 * repositories. The checks then cover the requests that went out, the parsed response, and what
 * landed in SQLite.
 */
using System.Collections.Specialized;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using CYBERIO.Invoice.RemoteAccess;

namespace CYBERIO.Invoice.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own database file and
    /// listener, and Dispose runs after it.
    /// </summary>
    public class RemoteAccessTests : IDisposable
    {
        private readonly TempDb db = new TempDb();
        private readonly Loopback server = new Loopback();
        private readonly AppDouble app = new AppDouble();

        public void Dispose()
        {
            // The listener closes first, ending its serve loop before the database folder is
            // deleted.
            server.Dispose();
            db.Dispose();
        }

        /// <summary>
        /// Its two values come back as the AppVersion and OS request headers.
        /// </summary>
        private class AppDouble : IAppService
        {
            public string GetVersionNumber() => "1.2.3";
            public string GetOS() => "Android";
        }

        /// <summary>Answers on 127.0.0.1 and records each request's path, headers and body.</summary>
        private sealed class Loopback : IDisposable
        {
            /// <summary>
            /// Started in the constructor on a free loopback port and closed by Dispose.
            /// </summary>
            private readonly HttpListener listener = new HttpListener();
            /// <summary>
            /// Filled by the serve loop in arrival order; tests read it after awaiting their calls.
            /// </summary>
            public readonly List<(string Path, NameValueCollection Headers, string Body)> Seen = new();
            /// <summary>
            /// Chooses the status and body by request path; the default is a bare success with
            /// ReturnCode 0000.
            /// </summary>
            public Func<string, (int, string)> Answer = _ => (200, "{\"ReturnCode\":\"0000\"}");
            /// <summary>
            /// Milliseconds to wait after reading a request and before answering, used to force
            /// client timeouts; 0 answers at once.
            /// </summary>
            public int Delay;
            public string Url { get; }

            public Loopback()
            {
                // Binding port 0 lets the OS pick a free port; the probe is stopped so
                // HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
                probe.Stop();
                listener.Prefixes.Add(Url);
                listener.Start();
                // The loop runs in the background so the constructor returns with the listener
                // ready.
                Task.Run(Serve);
            }

            private async Task Serve()
            {
                // Closing the listener makes the pending GetContextAsync throw; the catch swallows
                // it and IsListening ends the loop.
                while (listener.IsListening)
                {
                    try
                    {
                        var c = await listener.GetContextAsync();
                        // The body is read in full before the delay, so a request is recorded even
                        // when the client gives up waiting.
                        Seen.Add((c.Request.Url.AbsolutePath, c.Request.Headers, new StreamReader(c.Request.InputStream).ReadToEnd()));
                        await Task.Delay(Delay);
                        var (status, body) = Answer(c.Request.Url.AbsolutePath);
                        c.Response.StatusCode = status;
                        c.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
                        c.Response.Close();
                    }
                    catch (Exception) { }
                }
            }

            public void Dispose() => listener.Close();
        }

        [Fact]
        public async Task RequestsCarryRouteJsonBodyAndAppHeadersWithoutAUser()
        {
            server.Answer = _ => (200, "{\"ReturnCode\":\"0000\",\"Result\":{\"AppText\":\"hello\"}}");
            // The user function returns null, so no user headers are sent.
            var common = new CommonService(new CommonRepository(server.Url, 5000, () => null, app), db.Common, null);

            Assert.Equal("hello", (await common.GetAboutApp(new AboutAPPReq { AboutAPP = "A1" })).Result.AppText);
            var seen = server.Seen.Single();
            Assert.Equal("/common/GetAboutAPP", seen.Path);
            Assert.Contains("\"AboutAPP\":\"A1\"", seen.Body);
            // Absent headers read as null from the NameValueCollection.
            Assert.Equal(("1.2.3", "Android", null, null), (seen.Headers["AppVersion"], seen.Headers["OS"], seen.Headers["Token"], seen.Headers["NetScalerToken"]));
        }

        [Fact]
        public async Task NewPrizeNumbersAreFetchedWithUserAndPrizeHeadersThenStored()
        {
            var user = db.Member;
            // T1 differs from the T2 the prize-time call returns, and the next path carries T2.
            user.LastPrizeInfo = "T1";
            var prizes = new List<PrizeInfo> { new PrizeInfo { InvoiceYM = "11302", AwardDate = new DateTime(2024, 3, 25),
                PrizeData = new List<PrizeData> { new PrizeData { PrizeType = PrizeTypes.Special, PrizeAmount = 2000000, PrizeNum = new List<string> { "12345678", "87654321" } } } } };
            var packed = new MemoryStream();
            // The prize list travels as JSON, gzipped and then base64-encoded into the Message
            // field.
            using (var zip = new GZipStream(packed, CompressionMode.Compress))
                zip.Write(Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(prizes)));
            server.Answer = path => (200, "{\"ReturnCode\":\"0000\",\"Message\":\"" + (path == "/User/GetPrizeTime" ? "T2" : Convert.ToBase64String(packed.ToArray())) + "\"}");
            var invoices = new InvoiceService(new InvoiceRepository(server.Url, 5000, () => user, app), db.Invoice, db.User, db.Common);

            var fetched = await invoices.GetPrize(new GetPrizeDataParams { ChkConnect = true, UserInfo = user });
            Assert.Equal("11302", fetched.Result.Single().InvoiceYM);
            Assert.Equal(new[] { "/User/GetPrizeTime", "/Invoice/GetPrizeDataCloud/T2" }, server.Seen.Select(s => s.Path));
            // Each request carries NetScalerToken none, and the user's token, mobile barcode and
            // mobile number as headers, with a placeholder JSON body.
            Assert.All(server.Seen, s => Assert.Equal(("none", "tok", "/AB+123", "0912345678", "{\"\":\"\"}"),
                (s.Headers["NetScalerToken"], s.Headers["Token"], s.Headers["CarrierCode"], s.Headers["ValidationToken"], s.Body)));

            // Reads back by period what the first call stored.
            var stored = await invoices.GetPrize(new GetPrizeDataParams { ChkConnect = false, InvPeriod = "11302" });
            Assert.Equal(new[] { "12345678", "87654321" }, stored.Result.Single().PrizeData.Single().PrizeNum);
            Assert.Equal("T2", db.User.GetUserInfo().LastPrizeInfo);
            Assert.Equal(new[] { "11302" }, (await new MyInvoiceListService(null, db.Invoice).GetPrizeInfoPeriods()).Result);
        }

        [Fact]
        public async Task PushTokenAndForgottenCodeRequestsCarryTheirOwnRouteAndValues()
        {
            var user = db.Member;
            // The user is stored first, so the push token update has a local record to change.
            db.User.UpdateUserInfo(user);
            var users = new UserService(new UserRepository(server.Url, 5000, () => user, app), db.User);

            users.UpdatePushToken(user, "push-2", "Android", "dev-1");
            await users.Forget(new RegisterAndForgetInfo { PhoneNo = "0912345678", Email = "a@b.tw" });
            Assert.Equal(new[] { "/User/UpdateToken", "/User/ForgetVerificationCode" }, server.Seen.Select(s => s.Path));
            Assert.Contains("\"Token\":\"push-2\"", server.Seen[0].Body);
            Assert.Contains("\"PhoneNo\":\"0912345678\",\"Email\":\"a@b.tw\"", server.Seen[1].Body);
            Assert.Equal("push-2", db.User.GetUserInfo().PushToken);
        }

        [Fact]
        public async Task ServerErrorsAndTimeoutsComeBackAsErrorResponses()
        {
            // The 500 timeout is shorter than the 2000 ms delay set below, so the second call
            // times out.
            var gov = new GOVService(new GOVRepository(server.Url, 500, () => null, app));
            server.Answer = _ => (500, "");
            // A 500 status comes back as an error response whose message is the status name, not
            // as a thrown exception.
            Assert.Equal("InternalServerError", (await gov.GetQA()).ExceptionData.Message);

            server.Answer = _ => (200, "{\"ReturnCode\":\"0000\"}");
            server.Delay = 2000;
            Assert.IsType<TimeoutException>((await gov.GetAnnounce()).ExceptionData.InnerException);
        }
    }
}
