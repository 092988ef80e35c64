// Stand-in for the app's server: its state (users, verify codes, carriers, issued invoices, prize numbers,
// donations, claims, images) and the work behind each route. Content and issued invoices come from the data file.
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace CYBERIO.Invoice.InvoiceServer
{
	/// <summary>The data file (JSON, Newtonsoft names as the app's classes spell them).</summary>
	public class ServerData
	{
		public List<UserRecord> Users { get; set; } = new();
		/// <summary>Invoices issued to carriers; one with no MobileBarcode goes to the first carrier registered.</summary>
		public List<InvoiceItem> Invoices { get; set; } = new();
		/// <summary>Numbers of drawn periods; the last three drawn periods that are not given here are computed.</summary>
		public List<PrizeNumbers> Prizes { get; set; } = new();
		public List<SocialWelfareItem> Charities { get; set; } = new();
		public List<Bank> Banks { get; set; } = new();
		public List<AwardBankItem> AwardBanks { get; set; } = new();
		public List<QAItem> QA { get; set; } = new();
		public List<AnnounceItem> Announcements { get; set; } = new();
		public List<LocationData> Locations { get; set; } = new();
		public List<IntroduceItem> Navigation { get; set; } = new();
		public List<SysCodeText> SysCodeTexts { get; set; } = new();
		public List<NotifyItem> Notices { get; set; } = new();
		public List<Banner> Banners { get; set; } = new();
		/// <summary>The carriers' type names by CarrierType.</summary>
		public Dictionary<string, string> CarrierTypes { get; set; } = new();
		public List<MemberCard> Stores { get; set; } = new();
		public List<MembershipCard> MembershipCards { get; set; } = new();
		/// <summary>Carrier cards (悠遊卡, 一卡通) with the verify code their issuer gives the holder, for a card typed in.</summary>
		public List<SendCarrierReq> Cards { get; set; } = new();
		public Dictionary<string, string> Parameters { get; set; } = new();
		public TermsItem Terms { get; set; }
		public AboutAPPItem About { get; set; }
		public VersionCheckInfo AppVersion { get; set; }
		/// <summary>The fixed texts and switches of GetMainPageData; its lists are filled per call.</summary>
		public MainData MainPage { get; set; } = new();
		public DateTime? CustomerServiceTime { get; set; }
		public string ForgetUrl { get; set; }
		public string MemberCarrierUrl { get; set; }

		public static ServerData Load(string path) => JsonConvert.DeserializeObject<ServerData>(File.ReadAllText(path));
	}

	public class PrizeNumbers
	{
		public string InvoiceYM { get; set; }
		public string Super { get; set; }
		public string Special { get; set; }
		public List<string> Top { get; set; }
	}

	/// <summary>A registered user and what the server keeps for them.</summary>
	public class UserRecord
	{
		public UserInfo User { get; set; }
		public string VerifyCode { get; set; }
		public NotifySettingModel Notify { get; set; } = new() { AwardsStatus = "Y", IncomeStatus = "Y", InvoiceStatus = "Y" };
		public List<string> LoveCodes { get; set; } = new();
		public List<CardItem> Carriers { get; set; } = new();
		public List<GetAwardLogResp> Claims { get; set; } = new();
		[JsonIgnore] public Dictionary<string, string> CardCodes { get; } = new();
		public Dictionary<string, string> Images { get; } = new();
	}

	public class ServerState
	{
		private const string BarcodeChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ.+-";
		private readonly Dictionary<string, string> pendingOtp = new();
		private string saved;

		public ServerState(ServerData data)
		{
			Data = data;
			Users = data.Users ??= new();
		}

		public ServerData Data { get; }
		public List<UserRecord> Users { get; }
		public string BaseUrl { get; set; }
		/// <summary>The file the state is kept in between starts (a data file as it stands now); none: nothing is kept.</summary>
		public string StatePath { get; set; }
		/// <summary>The last code "sent by SMS" to each mobile (also printed on the console).</summary>
		public Dictionary<string, string> SentCodes { get; } = new();
		/// <summary>For tests: lets the prize periods be computed for another day.</summary>
		public Func<DateTime> Now { get; set; } = () => DateTime.Now;

		/// <summary>Writes the state to StatePath when it changed since it was last written.</summary>
		public void Save()
		{
			if (StatePath == null) return;
			string json = JsonConvert.SerializeObject(Data, Formatting.Indented);
			if (json != saved) File.WriteAllText(StatePath, saved = json);
		}

		public Response<T> Ok<T>(T result, string message = null) => new Response<T>(result, ReturnCodes.CODE_SUCCESS, message);
		public static Response Fail(string code, string message) => new Response { ReturnCode = code, Message = message };
		private static Response Ok() => new Response { ReturnCode = ReturnCodes.CODE_SUCCESS };

		public UserRecord FindUser(string token, string mobile) =>
			string.IsNullOrEmpty(token) ? null : Users.FirstOrDefault(u => u.User.UserToken == token && (string.IsNullOrEmpty(mobile) || u.User.Mobile == mobile));

		private string SendCode(string key, string mobile, string what)
		{
			string code = RandomNumberGenerator.GetInt32(0, 1000000).ToString("000000");
			SentCodes[key] = code;
			Console.WriteLine($"[SMS to {mobile}] {what}: {code}");
			return code;
		}

		public Response Log(string kind, object body)
		{
			Console.WriteLine($"[{kind}] received");
			return Ok();
		}

		// ---- users ----

		private static bool IsMobile(string phone) => phone != null && Regex.IsMatch(phone, "^09[0-9]{8}$");

		public Response NewRegister(RegisterAndForgetInfo req)
		{
			if (!IsMobile(req.PhoneNo)) return Fail(ReturnCodes.CODE_FAILURE, "手機號碼格式錯誤");
			pendingOtp[req.PhoneNo] = SendCode(req.PhoneNo, req.PhoneNo, "一次性驗證碼");
			return Ok<object>(null, "一次性驗證碼已發送");
		}

		/// <summary>Without OneTimeVerify: sends the one-time code. With it: registers the mobile with the verify code Verify.</summary>
		public Response AppCarRegOTP(AppCarRegOTPInfo req)
		{
			if (!IsMobile(req.PhoneNo)) return Fail(ReturnCodes.CODE_FAILURE, "手機號碼格式錯誤");
			if (Users.Any(u => u.User.Mobile == req.PhoneNo)) return Fail(ReturnCodes.CODE_FAILURE, "此手機號碼已註冊");
			if (string.IsNullOrEmpty(req.Verify) || req.Verify != req.CheckVerify) return Fail(ReturnCodes.CODE_NOTMATCH, "驗證碼與確認驗證碼不一致");
			if (string.IsNullOrEmpty(req.OneTimeVerify))
			{
				return NewRegister(new RegisterAndForgetInfo { PhoneNo = req.PhoneNo, Email = req.Email });
			}
			if (!pendingOtp.TryGetValue(req.PhoneNo, out var otp) || otp != req.OneTimeVerify) return Fail(ReturnCodes.CODE_NOTMATCH, "一次性驗證碼錯誤");
			pendingOtp.Remove(req.PhoneNo);
			string barcode;
			do
			{
				barcode = "/" + new string(Enumerable.Range(0, 7).Select(_ => BarcodeChars[RandomNumberGenerator.GetInt32(BarcodeChars.Length)]).ToArray());
			}
			while (Users.Any(u => u.User.MobileBarcode == barcode));
			if (Users.Count == 0)
			{
				foreach (var inv in Data.Invoices.Where(i => string.IsNullOrEmpty(i.MobileBarcode))) inv.MobileBarcode = barcode;
			}
			Users.Add(new UserRecord
			{
				VerifyCode = req.Verify,
				User = new UserInfo { Mobile = req.PhoneNo, Email = req.Email, UserName = req.PhoneNo, MobileBarcode = barcode, CheckPrizeFlag = "Cloud" },
			});
			return Ok<object>(null, "註冊成功");
		}

		private Response<LoginData> LoginData(UserRecord user) => Ok(new LoginData { User = user.User, PrizeInfoList = Prizes() });

		public Response Login(LoginInfo req)
		{
			var user = Users.FirstOrDefault(u => u.User.Mobile == req.Id);
			if (user == null || string.IsNullOrEmpty(req.VerifyCode) || user.VerifyCode != req.VerifyCode) return Fail(ReturnCodes.CODE_NOTMATCH, "手機號碼或驗證碼錯誤");
			user.User.UserToken = Guid.NewGuid().ToString("N");
			user.User.PushToken = req.PushToken ?? user.User.PushToken;
			return LoginData(user);
		}

		public Response ChkVerificationCode(UserRecord user, ChkVerificationCodeReq req) =>
			user.VerifyCode == req.VerificationCode ? LoginData(user) : Fail(ReturnCodes.CODE_NOTMATCH, "驗證碼錯誤");

		public Response ChangeVerificationCode(UserRecord user, ChangeVerificationReq req)
		{
			if (user.VerifyCode != req.OldVerificationCode) return Fail(ReturnCodes.CODE_NOTMATCH, "原驗證碼錯誤");
			if (string.IsNullOrEmpty(req.NewVerificationCode) || req.NewVerificationCode != req.CVerificationCode) return Fail(ReturnCodes.CODE_NOTMATCH, "新驗證碼與確認驗證碼不一致");
			user.VerifyCode = req.NewVerificationCode;
			return Ok<object>(null, "驗證碼變更成功");
		}

		public Response UpdateUserData(UserRecord user, UpdateUserDataReq req)
		{
			if (string.IsNullOrWhiteSpace(req.NickName)) return Fail(ReturnCodes.CODE_FAILURE, "請輸入暱稱");
			user.User.UserName = req.NickName;
			return Ok();
		}

		public Response UpdateIDAccount(UserRecord user, UpdateIDAccountReq req)
		{
			var u = user.User;
			u.IdType = req.IDType; u.Id = req.ID; u.Brithday = req.Birthday; u.IdDate = req.IDDate; u.StayDate = req.StayDate; u.IcSeqNum = req.ICSeqNum;
			u.BankId = req.BankID; u.BankCode = req.BankCode; u.BankAccount = req.BankAccount;
			u.BankName = Data.AwardBanks.FirstOrDefault(b => b.BankCode == req.BankCode || b.BankID == req.BankID)?.BankName
				?? Data.Banks.FirstOrDefault(b => b.BankNo == req.BankCode)?.BankName;
			return Ok();
		}

		public Response GoogleAuth(string authCode)
		{
			if (string.IsNullOrEmpty(authCode)) return Fail(ReturnCodes.CODE_FAILURE, "缺少授權碼");
			return Ok(new GoogleAuth { AccessToken = "ya29." + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(authCode))).ToLowerInvariant() });
		}

		public Response UpdateToken(TokenUpdateReq req, IHeaderDictionary headers)
		{
			var user = FindUser(headers["Token"].ToString(), headers["ValidationToken"].ToString());
			if (user != null && req?.Token != null) user.User.PushToken = req.Token;
			return Ok();
		}

		public Response GetAppVersion(string appVersion)
		{
			var info = Data.AppVersion;
			if (int.TryParse(appVersion?.Split('.').LastOrDefault(), out int current) && int.TryParse(info.VersionNumber?.Split('.').LastOrDefault(), out int latest) && current < latest)
			{
				// The update answer carries the version (with the store link) as JSON in Info, as CommonService.CheckAppVersion reads it.
				return new Response { ReturnCode = ReturnCodes.CODE_APPVERMISS, Message = info.Message, Info = JsonConvert.SerializeObject(info) };
			}
			return Ok(info);
		}

		public Response GetParameter(GetParameterReq req) =>
			req.Key != null && Data.Parameters.TryGetValue(req.Key, out var value) ? Ok(new GetParameterResp { Value = value }) : Fail(ReturnCodes.CODE_FAILURE, "查無參數 " + req.Key);

		public List<DonateSetting> DonateItems(UserRecord user) =>
			user.LoveCodes.Select(c => Data.Charities.FirstOrDefault(x => x.LoveCode == c)).Where(c => c != null)
				.Select(c => new DonateSetting { DonationCode = c.LoveCode, DonationName = c.SocialWelfareAbbrev, FullDonationName = c.SocialWelfareName }).ToList();

		public Response GetMainPageData(UserRecord user, MainDataRequest req)
		{
			var main = JsonConvert.DeserializeObject<MainData>(JsonConvert.SerializeObject(Data.MainPage ?? new MainData()));
			var now = Now();
			main.NotifyItems = Data.Notices.Where(n => (req.NotifyTime == null || n.UpdateTime > req.NotifyTime) && (n.OffDate == null || n.OffDate > now)).ToList();
			main.IsNotifyNew = main.NotifyItems.Count > 0;
			main.Banners = Data.Banners.Where(b => req.BannerTime == null || b.UpdateTime > req.BannerTime || req.BannerCount != Data.Banners.Count).ToList();
			main.CustomerServiceUpdate = Data.CustomerServiceTime != null && (req.CustomerServiceTime == null || Data.CustomerServiceTime > req.CustomerServiceTime);
			main.AwardNotify = HasUnclaimedPrize(user);
			main.DonateItems = DonateItems(user);
			return Ok(main);
		}

		public Response UpdateNotifySetting(UserRecord user, NotifySettingModel req)
		{
			user.Notify = req;
			return Ok();
		}

		// ---- carriers and member cards ----

		public Response GetCardVerifyCode(UserRecord user, CardVerifyCodeReq req)
		{
			if (string.IsNullOrEmpty(req.CarrierType) || string.IsNullOrEmpty(req.CarrierId2)) return Fail(ReturnCodes.CODE_FAILURE, "請輸入載具類別與號碼");
			string code = SendCode(req.CarrierType + req.CarrierId2, user.User.Mobile, $"載具 {req.CarrierId2} 歸戶驗證碼");
			user.CardCodes[req.CarrierType + req.CarrierId2] = code;
			return Ok(new CardVerifyCode { VerifyCode = code }, "驗證碼已發送");
		}

		public Response SendCarrierAggregate(UserRecord user, SendCarrierReq req)
		{
			var issued = Data.Cards.Any(c => c.CarrierType == req.CarrierType && c.CarrierId2 == req.CarrierId2 && c.VerifyCode == req.VerifyCode);
			if (!issued && (!user.CardCodes.TryGetValue(req.CarrierType + req.CarrierId2, out var code) || code != req.VerifyCode)) return Fail(ReturnCodes.CODE_NOTMATCH, "載具驗證碼錯誤");
			user.CardCodes.Remove(req.CarrierType + req.CarrierId2);
			return AddCarrier(user, req.CarrierType, req.CarrierId2, req.CarrierName);
		}

		public Response SendCreditCardAggregate(UserRecord user, SendCreditCardReq req)
		{
			if (string.IsNullOrEmpty(req.CardNo) || req.CardNo.Length < 8) return Fail(ReturnCodes.CODE_FAILURE, "信用卡號錯誤");
			return AddCarrier(user, req.CarrierType, req.CardNo.Substring(req.CardNo.Length - 8), req.CarrierName);
		}

		private Response AddCarrier(UserRecord user, string type, string id, string name)
		{
			if (user.Carriers.Any(c => c.CarrierType == type && c.CarrierId2 == id)) return Fail(ReturnCodes.CODE_FAILURE, "此載具已歸戶");
			user.Carriers.Add(new CardItem { CarrierType = type, CarrierTypeName = Data.CarrierTypes.GetValueOrDefault(type, type), CarrierId2 = id, CarrierName = name });
			return Ok();
		}

		public Response RenameCarrierAggregate(UserRecord user, RenameCarrierAggregateReq req)
		{
			var card = user.Carriers.FirstOrDefault(c => c.CarrierId2 == req.CarrierId2);
			if (card == null) return Fail(ReturnCodes.CODE_FAILURE, "查無此載具");
			card.CarrierName = req.CarrierName;
			return Ok();
		}

		public Response ReleaseCarrierAggregate(UserRecord user, ReleaseCarrierAggregateReq req) =>
			user.Carriers.RemoveAll(c => c.CarrierId2 == req.CarrierId2) > 0 ? Ok() : Fail(ReturnCodes.CODE_FAILURE, "查無此載具");

		public Response GetMemberCardList(GetMemberCardListReq req) =>
			Ok(new GetMemberCardListResp
			{
				MembershipCards = Data.MembershipCards.Where(c => string.IsNullOrEmpty(req.QKey) || (c.StoreName ?? "").Contains(req.QKey) || (c.CompanyName ?? "").Contains(req.QKey)).ToList()
			});

		public Response MemberCardAggregate(UserRecord user, MemberCardAggregateReq req)
		{
			var sign = new MemberCardAggregateSignatureModel
			{
				cardConsolidateNo = req.cardConsolidateNo, companyBan = req.companyBan, cardNo = user.User.MobileBarcode,
				timeStamp = Now().ToString("yyyyMMddHHmmss"), uuid = Guid.NewGuid().ToString(),
			};
			var resp = new MemberCardAggregateResp(sign);
			resp.signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(sign))));
			resp.memberCarrierUrl = $"{Data.MemberCarrierUrl}?card_ban={req.companyBan}&card_no1={Uri.EscapeDataString(user.User.MobileBarcode)}&card_no2={req.cardConsolidateNo}";
			return Ok(resp);
		}

		// ---- prize numbers ----

		/// <summary>ROC period "YYYMM" of the even month that ends the two-month period holding the date.</summary>
		public static string PeriodOf(DateTime date) => $"{date.Year - 1911:000}{date.Month + date.Month % 2:00}";

		private static DateTime PeriodEnd(string period) => new DateTime(int.Parse(period.Substring(0, 3)) + 1911, int.Parse(period.Substring(3, 2)), 1);

		/// <summary>The given periods plus the last three drawn ones (drawn on the 25th of the month after), oldest first: the app starts on the last.</summary>
		public List<PrizeInfo> Prizes()
		{
			var given = Data.Prizes.ToDictionary(p => p.InvoiceYM);
			// A period is drawn on the 25th of the month after it: 24 days back, the last one drawn ends before that month.
			var drawnMonth = Now().AddDays(-24);
			var last = PeriodEnd(PeriodOf(drawnMonth.AddMonths(drawnMonth.Month % 2 == 0 ? -2 : -1)));
			foreach (var period in Enumerable.Range(0, 3).Select(i => PeriodOf(last.AddMonths(-2 * i))).Where(p => !given.ContainsKey(p)))
			{
				var random = new Random(int.Parse(period));
				string Number() => random.Next(0, 100000000).ToString("00000000");
				given[period] = new PrizeNumbers { InvoiceYM = period, Super = Number(), Special = Number(), Top = new List<string> { Number(), Number(), Number() } };
			}
			return given.Values.OrderBy(p => p.InvoiceYM).Select(ToPrizeInfo).ToList();
		}

		private static PrizeInfo ToPrizeInfo(PrizeNumbers n)
		{
			var end = PeriodEnd(n.InvoiceYM);
			PrizeData Prize(PrizeTypes type, string name, int amount, string amountC, int digits, IEnumerable<string> nums) => new PrizeData
			{
				DBPrizeType = type.PrizeTypeConvert(), PrizeType = type, PrizeTypeC = name, PrizeAmount = amount, PrizeAmountC = amountC, PrizeDigit = digits,
				PrizeNum = nums.Select(x => x.Substring(x.Length - digits)).ToList(),
			};
			return new PrizeInfo
			{
				InvoiceYM = n.InvoiceYM,
				AwardDate = end.AddMonths(1).AddDays(24).AddHours(13).AddMinutes(30),
				AwardBegin = end.AddMonths(2).AddDays(5),
				AwardEnd = end.AddMonths(5).AddDays(4),
				PrizeData = new List<PrizeData>
				{
					Prize(PrizeTypes.Super, "特別獎", 10000000, "1000萬", 8, new[] { n.Super }),
					Prize(PrizeTypes.Special, "特獎", 2000000, "200萬", 8, new[] { n.Special }),
					Prize(PrizeTypes.Top, "頭獎", 200000, "20萬", 8, n.Top),
					Prize(PrizeTypes.Second, "二獎", 40000, "4萬", 7, n.Top),
					Prize(PrizeTypes.Third, "三獎", 10000, "1萬", 6, n.Top),
					Prize(PrizeTypes.Fourth, "四獎", 4000, "4千", 5, n.Top),
					Prize(PrizeTypes.Fifth, "五獎", 1000, "1千", 4, n.Top),
					Prize(PrizeTypes.Sixth, "六獎", 200, "2百", 3, n.Top),
					// No prize of their own: the app's 3-digit check tells whose last three digits these are.
					Prize(PrizeTypes.DrawPosition, "特別獎", 0, "", 8, new[] { n.Super }),
					Prize(PrizeTypes.DrawPosition, "特獎", 0, "", 8, new[] { n.Special }),
				},
			};
		}

		/// <summary>Changes whenever the numbers change.</summary>
		public string PrizeToken() => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Prizes())))).Substring(0, 16);

		/// <summary>The periods' numbers as Gzip&lt;T&gt;.UnZip reads them: JSON, gzip, Base64.</summary>
		public Response PackedPrizes()
		{
			using var output = new MemoryStream();
			using (var zip = new GZipStream(output, CompressionMode.Compress))
			{
				zip.Write(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Prizes())));
			}
			return new Response { ReturnCode = ReturnCodes.CODE_SUCCESS, Message = Convert.ToBase64String(output.ToArray()), Info = PrizeToken() };
		}

		/// <summary>The prize rule: the last PrizeDigit characters of the number match; the largest amount wins.</summary>
		public (InvoiceStatus Status, PrizeData Prize) Check(string invNum, string period)
		{
			var prizes = Prizes();
			var info = prizes.FirstOrDefault(p => p.InvoiceYM == period);
			if (info == null || string.IsNullOrEmpty(invNum))
			{
				return (prizes.Count > 0 && string.CompareOrdinal(period, prizes.First().InvoiceYM) < 0 ? InvoiceStatus.OutOfRange : InvoiceStatus.NotYet, null);
			}
			var won = info.PrizeData.Where(p => invNum.Length >= p.PrizeDigit && p.PrizeNum.Contains(invNum.Substring(invNum.Length - p.PrizeDigit)))
				.OrderByDescending(p => p.PrizeAmount).FirstOrDefault();
			if (won == null) return (InvoiceStatus.Lose, null);
			won.PrizeNum = new List<string> { invNum.Substring(invNum.Length - won.PrizeDigit) };
			return (InvoiceStatus.Win, won);
		}

		public Response ChkInvPrize(List<ChkInvPrizeReq> reqs) =>
			Ok(reqs.Select(r =>
			{
				var (status, prize) = Check(r.InvNum, r.InvPeriod);
				return new ChkInvPrizeResp { InvNum = r.InvNum, InvPeriod = r.InvPeriod, CarrierStatus = r.CarrierStatus, InvStatus = status, PrizeData = prize };
			}).ToList());

		// ---- invoices ----

		private IEnumerable<InvoiceItem> InvoicesOf(UserRecord user) => Data.Invoices.Where(i => i.MobileBarcode == user.User.MobileBarcode);

		/// <summary>A copy of the stored invoice with its prize result.</summary>
		private InvoiceItem View(InvoiceItem stored, bool details)
		{
			var inv = JsonConvert.DeserializeObject<InvoiceItem>(JsonConvert.SerializeObject(stored));
			inv.InvPeriod ??= PeriodOf(inv.InvDate);
			inv.RemoteFlag = true;
			(inv.InvStatus, inv.PrizeData) = Check(inv.InvNum, inv.InvPeriod);
			if (!details) inv.Details = new List<InvoiceDetail>();
			return inv;
		}

		private static bool TryDate(string text, out DateTime date) =>
			DateTime.TryParseExact(text, new[] { "yyyy/MM/dd", "yyyy-MM-dd", "yyyyMMdd" }, null, System.Globalization.DateTimeStyles.None, out date);

		public Response ChkCarrierInv(UserRecord user, CarrierInvoiceReq req)
		{
			if (!TryDate(req.StartDate, out var start) || !TryDate(req.EndDate, out var end) || start > end) return Fail(ReturnCodes.CODE_FAILURE, "查詢日期錯誤");
			// Sent without their items: the app asks ChkCarrierInvDetail for those of a cloud invoice marked UnKnowHave.
			var list = InvoicesOf(user).Where(i => i.InvDate.Date >= start && i.InvDate.Date <= end).Select(i => View(i, false)).Select(i => { i.CarrierStatus = CarrierStatus.UnKnowHave; return i; })
				.Where(i => string.IsNullOrEmpty(req.InvPeriod) || i.InvPeriod == req.InvPeriod)
				.Where(i => !req.OnlyWinningInv || i.InvStatus == InvoiceStatus.Win)
				.OrderByDescending(i => i.InvDate).ToList();
			// Winning ones asked for a claim (the award list) come with the carrier's status, Normal: the app's claim path for them.
			if (req.OnlyWinningInv) list.ForEach(i => i.CarrierStatus = CarrierStatus.Normal);
			return Ok(list);
		}

		private InvoiceItem Find(IEnumerable<InvoiceItem> from, string invNum, DateTime? date) =>
			from.FirstOrDefault(i => i.InvNum == invNum && (date == null || i.InvDate.Date == date.Value.Date));

		public Response ChkCarrierInvDetail(UserRecord user, ChkCarrierInvDetailReq req)
		{
			var stored = Find(InvoicesOf(user), req.InvNum, req.InvDate);
			if (stored == null) return Fail(ReturnCodes.CODE_INVSEARCHERROR, "查無此發票");
			var inv = View(stored, true);
			return Ok(new ChkCarrierInvDetailResp
			{
				InvNum = inv.InvNum, InvDate = inv.InvDate, SellerName = inv.SellerName, Currency = inv.Currency, Amount = inv.Amount?.ToString("0.##"),
				InvStatus = inv.InvStatus.ToString(), InvPeriod = inv.InvPeriod, SellerBan = inv.SellerBan, SellerAddress = inv.SellerAddress,
				Details = inv.Details.Select(d => new ChkCarrierInvDetail
				{
					RowNum = d.RrowNum, Description = d.Description, Quantity = d.Quantity?.ToString("0.##"), UnitPrice = d.UnitPrice?.ToString("0.##"), Amount = d.Amount?.ToString("0.##"),
				}).ToList(),
			});
		}

		/// <summary>Any issued invoice (a scanned QR code), by number and date, and by random number when given.</summary>
		public Response ChkInv(string invNum, DateTime? date, string randomNumber, bool details)
		{
			var stored = Find(Data.Invoices.Where(i => string.IsNullOrEmpty(randomNumber) || i.RandomNumber == randomNumber), invNum, date);
			return stored == null ? Fail(ReturnCodes.CODE_INVSEARCHERROR, "查無此發票") : Ok(View(stored, details));
		}

		// ---- prize claims and images ----

		public bool HasUnclaimedPrize(UserRecord user) =>
			InvoicesOf(user).Select(i => View(i, false)).Any(i => i.InvStatus == InvoiceStatus.Win && i.DonateMark != "1" && !user.Claims.Any(c => c.InvNum == i.InvNum && c.InvPeriod == i.InvPeriod));

		public Response GetAwardInvStatus(UserRecord user, GetAwardInvStatusReq[] reqs)
		{
			var now = Now();
			return Ok(reqs.Select(r =>
			{
				var (status, prize) = Check(r.InvNum, r.InvoiceYYYMM);
				var info = Prizes().FirstOrDefault(p => p.InvoiceYM == r.InvoiceYYYMM);
				var stored = Find(InvoicesOf(user), r.InvNum, r.InvDate);
				string code, text;
				if (status != InvoiceStatus.Win) (code, text) = ("8", "未中獎");
				else if (stored?.DonateMark == "1") (code, text) = ("4", "已捐贈");
				else if (user.Claims.Any(c => c.InvNum == r.InvNum && c.InvPeriod == r.InvoiceYYYMM)) (code, text) = ("9", "獎金入帳中");
				else if (now < info.AwardBegin) (code, text) = ("3", "尚未到領獎期間");
				else if (now > info.AwardEnd) (code, text) = ("2", "已超過領獎期限");
				else (code, text) = ("5", $"{prize.PrizeTypeC} {prize.PrizeAmountC}，可領獎");
				return new GetAwardInvStatusResp { InvDate = r.InvDate, InvoiceYYYMM = r.InvoiceYYYMM, InvNum = r.InvNum, InvAwardStatus = code, InvInfo = text };
			}).ToList());
		}

		public Response SendAwardData(UserRecord user, SendAwardDataReq req)
		{
			var (status, prize) = Check(req.InvNum, req.InvPeriod);
			if (status != InvoiceStatus.Win) return Fail(ReturnCodes.CODE_FAILURE, "此發票未中獎");
			if (Find(InvoicesOf(user), req.InvNum, req.InvDate)?.DonateMark == "1") return Fail(ReturnCodes.CODE_FAILURE, "此發票已捐贈，無法兌領獎金");
			if (Users.Any(u => u.Claims.Any(c => c.InvNum == req.InvNum && c.InvPeriod == req.InvPeriod))) return Fail(ReturnCodes.CODE_FAILURE, "此發票已領獎，無法重複領獎");
			var now = Now();
			user.Claims.Add(new GetAwardLogResp
			{
				TxnNo = $"T{now:yyyyMMddHHmmss}{user.Claims.Count + 1:000}", SendDate = now, InvNum = req.InvNum, InvDate = req.InvDate, SellerName = req.SellerName,
				Status = "0", TxnInfo = "獎金入帳中", InvAmount = req.Amount, InvPeriod = req.InvPeriod, SellerBan = req.SellerBan, Id = user.User.Id,
				BankId = user.User.BankId, BankAccount = user.User.BankAccount, PrizeType = prize.PrizeType.PrizeTypeConvert(), PrizeTypeC = prize.PrizeTypeC,
				PrizeAmount = prize.PrizeAmount, PrizeAmountC = prize.PrizeAmountC, TxnAmount = prize.PrizeAmount,
			});
			return Ok(new SendAwardDataResp { InvNum = req.InvNum, InvAwardStatus = "9" });
		}

		public Response UploadInvoiceImage(UserRecord user, UploadInvoiceImageReq req)
		{
			if (string.IsNullOrEmpty(req.ImageName) || string.IsNullOrEmpty(req.Image)) return Fail(ReturnCodes.CODE_FAILURE, "缺少圖檔");
			user.Images[req.ImageName] = req.Image;
			return Ok();
		}

		public Response GetInvoiceImage(UserRecord user, GetInvoiceImageReq req) =>
			// The app names an invoice's image mobile + number + period + ".png".
			user.Images.TryGetValue(user.User.Mobile + req.InvNum + req.InvPeriod + ".png", out var image) ? Ok<object>(null, image) : Fail(ReturnCodes.CODE_INVSEARCHERROR, "查無此發票圖檔");

		// ---- donations ----

		/// <summary>Replaces the favourite charities with the codes in "A|B|".</summary>
		public Response UpdateLoveCode(UserRecord user, LoveCodeReq req)
		{
			var codes = (req.LoveCode ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries).Distinct().ToList();
			var unknown = codes.FirstOrDefault(c => !Data.Charities.Any(x => x.LoveCode == c));
			if (unknown != null) return Fail(ReturnCodes.CODE_FAILURE, "查無捐贈碼 " + unknown);
			user.LoveCodes.Clear();
			user.LoveCodes.AddRange(codes);
			return Ok();
		}

		public Response InvoiceDonation(UserRecord user, InvoiceDonationReq req)
		{
			if (!Data.Charities.Any(c => c.LoveCode == req.NpoBan || c.SocialWelfareBan == req.NpoBan)) return Fail(ReturnCodes.CODE_FAILURE, "查無受捐贈機關");
			var failed = new List<string>();
			int success = 0;
			foreach (var d in req.DonateInvoices ?? new List<DonateInv>())
			{
				var inv = Find(InvoicesOf(user), d.InvNum, d.InvDate);
				if (inv == null) failed.Add($"{d.InvNum} 查無此發票");
				else if (inv.DonateMark == "1" || !inv.InvDonatable) failed.Add($"{d.InvNum} 不可捐贈");
				else if (user.Claims.Any(c => c.InvNum == inv.InvNum)) failed.Add($"{d.InvNum} 已領獎");
				else
				{
					inv.DonateMark = "1";
					inv.InvDonatable = false;
					success++;
				}
			}
			return Ok(new InvoiceDonationResp { Success = success, FailedMsg = failed });
		}
	}
}
