/*
 * Works the donation, favourite-charity, carrier and member-card pages through text commands on
 * the device host. After each step it checks the screen text, the device log or the server's user
 * state. Most tests start from the shipped invoices redated into today's periods, signed in, with
 * menu row 5, 6 or 7 open. The carrier test keeps the server state in a file, so a second session
 * can start both phone and server again from what the first one left.
 */
using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.Tests
{
    /// <summary>Donation, favourite charity, carriers and member cards, on the stand-in device.</summary>
    public class DonationCarrierCardJobsTests
    {
        /// <summary>Signed in, the award notice answered, row <paramref name="menuRow"/> of the menu open.</summary>
        static AppSession Open(int menuRow) => AppSession.InTodaysPeriods().OpenMenu(menuRow);

        [Fact]
        public void DonatedInvoicesShowAsDonatedAndCannotBeChosenAgain()
        {
            using var s = Open(5);
            // Row 1 shows the period before, and items 1 and 2 of list 3 choose its two invoices.
            s.Send("tap 1");
            s.Send("item 3 1");
            s.Send("item 3 2");
            Assert.Contains("本次捐贈", s.Tap("捐贈發票"));
            // A keyword with no match gives an empty result. The love code is then typed into the
            // same entry, which is now found by the text zzz.
            s.Type("請輸入關鍵字", "zzz");
            Assert.Contains("0 rows", s.Tap("搜尋"));
            s.Type("zzz", "8455");
            Assert.Contains("row 1: 8455", s.Tap("搜尋"));
            Assert.Contains("2張發票捐贈給「財團法人台灣兒童暨家庭扶助基金會」", s.Send("item 9 1"));
            Assert.Contains("已成功捐贈2張發票", s.Send("answer 1"));
            s.Send("answer 1");
            s.Send("tap 1");
            // A donated number shows only its first seven digits. The dates are read from the
            // server's copy of each invoice.
            Assert.Contains($"row 2: 已捐贈 {s.DateOf("CD87654321"):yyyy-MM-dd} CD87654*** 統一超商 博愛門市 已捐贈至 家扶基金會", s.Device.Screen);
            Assert.Contains($"row 3: 已捐贈 {s.DateOf("AB12345678"):yyyy-MM-dd} AB12345***", s.Device.Screen);
            // Choosing the second invoice again still leaves the donation page reachable.
            s.Send("item 3 2");
            Assert.Contains("[DonateInvoicePage]", s.Tap("捐贈發票"));
        }

        [Fact]
        public void FavouriteCharityShowsOnTheHomeBarcodeCarousel()
        {
            using var s = Open(5);
            // The search on tab 2 finds one charity. Choosing it stores its love code on the
            // server's only user, and the home barcode carousel then shows it as a tappable label.
            s.Send("tab 2");
            s.Type("請輸入關鍵字", "伊甸");
            Assert.Contains("1 rows", s.Tap("搜尋"));
            s.Send("item 4 1");
            Assert.Equal(new[] { "25885" }, s.Server.State.Users.Single().LoveCodes);
            s.Send("menu");
            s.Send("item 1 1");
            Assert.Contains("[label tap] 伊甸基金會", s.Send("item 4 2"));
        }

        [Fact]
        public void CarriersAreAddedRenamedAndReleased()
        {
            // A new file path, kept so that the second session at the end can start the server
            // from the state this one writes there.
            var state = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            using var s = new AppSession(statePath: state).OpenMenu(7);
            Assert.Contains($"[label] {s.Server.State.Users.Single().User.MobileBarcode}\n  3. [label]  已歸戶載具", s.Device.Screen);
            s.Tap("新增載具");
            s.Send("pick 1 5");
            s.Tap("申請");
            // An invalid email is refused first. The dialog is answered, and the application is
            // made again with a valid address.
            s.Send("type 0 not-an-email");
            Assert.Contains("電子郵件格式錯誤", s.Send("answer 1"));
            s.Send("answer 1");
            s.Tap("申請");
            s.Send("type 0 me@shop.tw");
            s.Send("answer 1");
            s.Send("answer 1");
            // The code the server recorded as sent goes into the third entry on the screen, which
            // is found by its position.
            s.Send($"type {s.Entries()[2]} {s.Server.State.SentCodes.Values.Last()}");
            s.Type("載具名稱", "我的電商");
            s.Tap("確認");
            s.Tap("新增載具");
            s.Send("pick 1 4");
            s.Type("信用卡號", "4311950012345678");
            s.Type("身分證字號", "A123456789");
            s.Type("生日", "0315");
            s.Tap("選擇銀行");
            s.Send("item 4 1");
            Assert.Contains("row 2: 我的信用卡 12345678", s.Tap("確認"));
            s.Tap("新增載具");
            s.Send("pick 1 2");
            Assert.Contains("請將卡片靠近手機背面進行感應", s.Tap("讀取卡片"));
            s.Send("nfc 0412345678");
            Assert.Contains("row 3: 我的icash 0412345678", s.Tap("確認"));
            s.Tap("新增載具");
            s.Send("pick 1 1");
            s.Type("載具號碼", "1234567890");
            s.Type("驗證碼", "5566");
            Assert.Contains("row 4: 我的悠遊卡 1234567890", s.Tap("確認"));
            Assert.Contains("[label] icash", s.Send("item 1 3"));
            s.Type("我的icash", "上班用");
            Assert.Contains("row 3: 上班用 0412345678", s.Tap("確認"));
            // The row 3 menu releases the renamed card. The server then holds the other three
            // carriers in the order they were added.
            s.Send("tap " + s.Device.Current.Items.Single(i => i.Kind == "row 3 menu").Number);
            Assert.DoesNotContain("0412345678", s.Send("answer 1"));
            Assert.Equal(new[] { "我的電商", "我的信用卡", "我的悠遊卡" }, s.Server.State.Users.Single().Carriers.Select(c => c.CarrierName));
            // Started again, the phone as it was and the server from its state: still signed in, the carriers kept.
            using var again = new AppSession(statePath: state, phone: s.Phone);
            // Reusing the same phone folder keeps the sign-in, so only the award notice has to be
            // answered before the carrier list shows again.
            again.Device.Start();
            again.Send("answer 1");
            again.Send("menu");
            Assert.Contains("row 3: 我的悠遊卡 1234567890", again.Send("item 1 7"));
        }

        [Fact]
        public void MemberCarrierOpensTheChosenShopsRegistration()
        {
            using var s = Open(7);
            s.Tap("新增載具");
            s.Send("pick 1 6");
            s.Tap("選擇店家");
            s.Send("item 4 1");
            Assert.Contains("[entry] 全聯福利中心", s.Device.Screen);
            Assert.Contains("[MembershipCardRegWebViewPage]", s.Tap("確認"));
            // The HTML of the registration page carries the chosen shop's card_ban. It is read
            // from the view model bound to the current page.
            Assert.Contains("card_ban=22555003", ((MembershipCardRegWebViewViewModel)s.Device.Current.Page.BindingContext).HtmlSource);
        }

        [Fact]
        public void MemberCardsAreAddedOpenedReorderedAndDeleted()
        {
            using var s = Open(6);
            // A love code is put on the server's user directly, so the card view has a donation
            // code to show.
            s.Server.State.Users.Single().LoveCodes.Add("25885");
            s.Tap("新增會員卡");
            s.Send("item 4 2");
            s.Send("scan 2900012345678");
            s.Tap("確認");
            s.Send("answer 2");
            s.Tap("新增會員卡");
            s.Send("item 4 3");
            s.Tap("手動輸入");
            s.Type("請輸入會員卡號", "CF-001");
            // A hyphen is refused because card numbers may hold only letters and digits. The same
            // entry, now found by its text CF-001, is then corrected.
            Assert.Contains("會員卡號只能輸入英文或數字", s.Tap("確認"));
            s.Send("answer 1");
            s.Type("CF-001", "CF001");
            s.Tap("確認");
            Assert.Contains("row 2: 家樂福好康卡", s.Send("answer 2"));
            // Every change to the card list is echoed as a widget line in the device log, in list
            // order. Moving card 1 to position 2 swaps the two cards, and reopening the page keeps
            // that order.
            Assert.Contains("[widget] 全聯福利卡 | 家樂福好康卡", s.Device.Log);
            Assert.Contains("[barcode] 2900012345678", s.Send("item 1 1 1"));
            Assert.Contains("[label] 伊甸基金會", s.Tap("捐贈碼"));
            Assert.Contains("[barcode] 25885", s.Device.Screen);
            s.Send("back");
            s.Send("move 1 2 1");
            Assert.Equal("[widget] 家樂福好康卡 | 全聯福利卡", s.Device.Log.Last(l => l.StartsWith("[widget]")));
            s.Send("menu");
            s.Send("item 1 6");
            Assert.Contains("row 1: 家樂福好康卡", s.Device.Screen);
            Assert.Equal("[widget] 家樂福好康卡 | 全聯福利卡", s.Device.Log.Last(l => l.StartsWith("[widget]")));
            // Deletes the card in row 2. CF001 is still listed, so adding it again is refused as a
            // duplicate.
            s.Send("item 1 2 2");
            Assert.DoesNotContain("全聯福利卡", s.Send("answer 1"));
            s.Tap("新增會員卡");
            s.Send("item 4 3");
            s.Tap("手動輸入");
            s.Type("請輸入會員卡號", "CF001");
            Assert.Contains("此會員卡已存在", s.Tap("確認"));
            s.Send("answer 1");
        }
    }
}
