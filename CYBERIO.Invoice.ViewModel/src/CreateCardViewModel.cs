/*
 * Two view models back forms for adding a carrier card and a paper invoice. In
 * CreateCardViewModel, a picker chooses a CarrierType, and OnSelectedPicker switches the layout
 * flags and clears the entered fields. OnSubmit then checks the inputs for that type, sends a
 * request through ServiceContext.UserService and navigates to the card list. A card read through
 * the device NFC reader can supply the card id, and the service then returns a verify code for it.
 * CreateInvoiceViewModel joins a letter prefix and digits into an invoice number, checks it
 * against existing invoices, pairs it for prizes, adds it and broadcasts the new item.
 */
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using System.Globalization;
using System.ComponentModel.DataAnnotations;
using System.Net.Mail;

namespace CYBERIO.Invoice.ViewModel
{
	public class CreateCardViewModel : BaseViewModel
	{
		public CreateCardViewModel()
		{

			// The field initializer has already built carrierList, so on iOS index 1 is the entry
			// with Value "0" and Type HappyCash, and that carrier can't be picked there.
			if (Device.RuntimePlatform.Equals("iOS"))
			{
				CarrierList.RemoveAt(1);
			}

			OnMsg = new DelayCommand(async () =>
			{
				// Msg is set by OnSelectedPicker. It can be empty before any choice, or as "" for
				// membership cards, and then the choose-carrier wording is stored and shown.
				if (string.IsNullOrWhiteSpace(Msg))
				{
					Msg = Wordings.PleaseChooseCarrier;
				}
				await ShowAlert(Msg);
			});


			OnCancelBank = new Command(() =>
			{
				this.Bank = null;
			});

			// Passed to the bank list page as its selection callback; setting Bank raises the
			// change so the view shows the chosen bank.
			OnSelectBank = (AwardBankItem bank) =>
			{
				this.Bank = bank;
			};

			OnAwardsBankList = new DelayCommand(async (object obj) =>
			{
				// On iOS a "ClosePicker" message goes out, followed by a 500 ms wait, so any
				// listener can act before the bank list page is pushed.
				if (Device.RuntimePlatform == "iOS")
				{
					WeakReferenceMessenger.Default.Send("ClosePicker", "ClosePicker");
					await Task.Delay(500);
				}
				await NavigateAsync(new CreateCardBankListViewModel() { OnSelectBank = OnSelectBank });
			});

			OnReadCard = new DelayCommand(async () =>
			{

				// "-1" is the Value of the placeholder item that the field and the CarrierItem
				// setter use when no carrier is chosen.
				if (CarrierItem.Value == "-1")
				{
					await ShowAlert(Wordings.PleaseChooseCarrier);
					return;
				}


				// StartNFCReader returns a status at once. The callback runs later with the card
				// value, asks the service for a verify code and, when that succeeds, stores both
				// values, stops the reader and closes the waiting alert opened below.
				var status = UnityContext.DeviceService.StartNFCReader(CarrierItem.Type, async(bool isSucess, string value) =>
				{
					var req = new CardVerifyCodeReq()
					{
						CarrierType = ConvertCarrierTypeValue(CarrierItem.Value),
						CarrierId2 = value,
					};
			
					using (LoadingScope)
					{

						Response<CardVerifyCode> result = await ServiceContext.UserService.GetCardVerifyCode(req);


						if (CheckResult(result, true))
						{
							// When CheckSkip is true, nothing is stored and the reader is not
							// stopped from inside the callback.
							if (CheckSkip(result))
							{
								return;
							}
							CarrierId = value;
							CarrierVertify = result.Result.VerifyCode;
							UnityContext.DeviceService.StopNFCReader();
							MessageService.CloseAlert();
						}
					}
				});


				// On success the alert with a Stop button stays until it returns, and the reader
				// is stopped after it in every case. Any status not listed falls into the
				// unsupported message with UnSupport.
				switch (status)
				{
					case NFCStatus.Sucess:
						await MessageService.Alert(string.Empty, Wordings.NFCMsg, Wordings.Stop);
						UnityContext.DeviceService.StopNFCReader();

						break;
					case NFCStatus.UnSupport:
					default:
						await ShowAlert(Wordings.NFCUnSupport);
						break;
					case NFCStatus.Disabled:
						await ShowAlert(Wordings.NFCDisabled);
						break;
				}

			});

			OnSubmit = new DelayCommand(async () =>
			{
				// Reads the backing field, the same object that CarrierItem returns.
				if (carrierItem.Value == "-1")
                {
					await ShowAlert(Wordings.PleaseChooseCarrier);
					return;
				}


				// Branches on Type, not on the displayed Text. For example, the list entry with
				// Text Wordings.Easy has Type Icash and Value "1", so it goes to the Icash branch,
				// and ConvertCarrierTypeValue("1") sends CardType.EasyCard.
				switch(CarrierItem.Type)
                {
					case CardTypes.HappyCash:
						{
							// For this type the id can only come from an NFC read, so an empty
							// CarrierId means the card was never read.
							if (string.IsNullOrEmpty(CarrierId))
							{
								await ShowAlert(Wordings.ClickReadCard);
								return;
							}
							if (string.IsNullOrEmpty(CarrierName))
							{
								CarrierName = Wordings.Carrier2G0001;
							}
							using (LoadingScope)
							{

								var req = new SendCarrierReq()
								{
									CarrierType = ConvertCarrierTypeValue(carrierItem.Value),
									CarrierId2 = CarrierId,
									VerifyCode = CarrierVertify,
									CarrierName = CarrierName.SafeSubstring(0, 20)
								};
								Response result = await ServiceContext.UserService.SentCarrierCardData(req);

								// The return code is checked directly. The break leaves the switch
								// and disposes LoadingScope without navigating.
								if (result.ReturnCode != ReturnCodes.CODE_SUCCESS)
								{
									await ShowAlert(result.Message);
									break;
								}
								await NavigationService.NavigateDetailAsync(nameof(CardNoListViewModel), null);

							}
							break;
						}
					case CardTypes.Icash:
					case CardTypes.IPass:
					case CardTypes.CreditCard:
					case CardTypes.ECommerce:
						{
							// For ECommerce, CarrierId is only filled by OnApplyECommerce after a
							// verify code was sent, so an empty id means no apply step yet.
							if (CarrierItem.Type == CardTypes.ECommerce && string.IsNullOrEmpty(CarrierId))
							{
								await ShowAlert(Wordings.ClickECommerceApply);
								return;
							}

							if (string.IsNullOrEmpty(CarrierId))
							{
								await ShowAlert(Wordings.InputCarrierCode);
								return;
							}

							// A verify code is needed only in manual input mode, because in read
							// mode the NFC callback fills it.
							if (RadioEasyInputCheck && string.IsNullOrEmpty(CarrierVertify))
							{
								await ShowAlert(Wordings.InputCardPwd);
								return;
							}

							// Gives each type its own default name when the user left it blank,
							// and writes it back to the bound property.
							if (string.IsNullOrEmpty(CarrierName))
							{
								switch (CarrierItem.Type)
								{
									case CardTypes.Icash:
										CarrierName = Wordings.Carrier1K0001;
										break;
									case CardTypes.IPass:
										CarrierName = Wordings.Carrier1H0001;
										break;
									case CardTypes.CreditCard:
										CarrierName = Wordings.Carrier1J0001;
										break;
									case CardTypes.ECommerce:
										CarrierName = Wordings.Carrier5G0001;
										break;
								}
							}

							using (LoadingScope)
							{

								var req = new SendCarrierReq()
								{
									CarrierType = ConvertCarrierTypeValue(carrierItem.Value),
									CarrierId2 = CarrierId,
									VerifyCode = CarrierVertify,
									CarrierName = CarrierName.SafeSubstring(0, 20)
								};
								Response result = await ServiceContext.UserService.SentCarrierCardData(req);

								if (CheckResult(result, true))
								{
									await NavigationService.NavigateDetailAsync(nameof(CardNoListViewModel), null);
								}

							}


							break;
						}
					case CardTypes.HappyCard:
						// CheckCreditData shows its own alert for the first bad field and returns
						// false.
						if (CheckCreditData())
						{
							// A local copy, so the default name is sent without changing the bound
							// CarrierName.
							var carrierName = this.CarrierName;

							if (string.IsNullOrEmpty(carrierName))
							{
								carrierName = Wordings.CarrierEK0002;
							}

							// The bank is checked only after the card data passed; the alert text
							// here is a literal, not a Wordings entry.
							if(this.Bank == null)
                            {
								await ShowAlert("請選擇銀行");
								return;
							}

							using (LoadingScope)
							{
								var req = new SendCreditCardReq()
								{
									CarrierType = ConvertCarrierTypeValue(CarrierItem.Value),
									CardNo = CreditCardID,
									Id = ID,
									Birth = Birthday,
									CarrierName = carrierName.SafeSubstring(0, 20),
									BankNo = Bank.BankID,
								};

								Response result = await ServiceContext.UserService.SentCreditCardData(req);

								if (result.ReturnCode != ReturnCodes.CODE_SUCCESS)
								{
									await ShowAlert(result.Message);
									break;
								}
								await NavigationService.NavigateDetailAsync(nameof(CardNoListViewModel), null);

							}
						}
						break;
					case CardTypes.MembershipCard:

						// MembershipCard is set by the OnSelectedShop callback from the shop list
						// page, and cleared by OnCancelShop.
						if (MembershipCard == null)
                        {
							await ShowAlert(Wordings.InputChooseShop);
							return;
                        }

						var req1 = new MemberCardAggregateReq();
						req1.cardConsolidateNo = MembershipCard.CardConsolidateNo;
						req1.companyBan = MembershipCard.CompanyBan;

						var result1 = await ServiceContext.UserService.MemberCardAggregate(req1);
						if (CheckResult(result1, true))
                        {
							if(result1.Result != null)
                            {
								// Sets a static flag on CardNoListViewModel before opening the
								// registration web view built from the service result. A success
								// with a null result does neither.
								CardNoListViewModel.NeedRefresh = true;
								var model = result1.Result;
								await NavigateAsync(new MembershipCardRegWebViewViewModel(model));
							}

						}
						break;
				}
			});

			// Every listed type sets one layout flag true and the rest false, and resets
			// HasApplyECommerce. It clears entered values and sets Note and Msg for OnMsg.
			// HappyCash keeps CarrierName, and HappyCard keeps CarrierVertify.
			OnSelectedPicker = new DelayCommand<CarrierType>((obj) =>
			{
				switch (obj.Type)
				{
					case CardTypes.HappyCash:
						ICashLayout = true;
						EasyLayout = false;
						CreditLayout = false;
						ECommerceLayout = false;
						HasApplyECommerce = false;
						MembershipCardLayout = false;

						RadioEasyInputCheck = true;
						CarrierId = string.Empty;
						CarrierVertify = string.Empty;

						this.Note = Wordings.CarrierNote;
						this.Msg = Wordings.CarrierMsg;
						break;
					case CardTypes.Icash:
					case CardTypes.IPass:
					case CardTypes.CreditCard:
						ICashLayout = false;
						EasyLayout = true;
						CreditLayout = false;
						ECommerceLayout = false;
						HasApplyECommerce = false;
						MembershipCardLayout = false;

						RadioEasyInputCheck = true;

						RadioEasyInputCheck = true;
						RadioEasyReadCheck = false;

						CarrierId = string.Empty;
						CarrierVertify = string.Empty;
						CarrierName = string.Empty;

						this.Note = Wordings.CarrierNote;
						this.Msg = Wordings.CarrierMsg;
						break;
					case CardTypes.HappyCard:
						ICashLayout = false;
						EasyLayout = false;
						CreditLayout = true;
						ECommerceLayout = false;
						MembershipCardLayout = false;
						HasApplyECommerce = false;

						CarrierId = string.Empty;
						CarrierName = string.Empty;

						this.Note = Wordings.CarrierNote;
						this.Msg = Wordings.CarrierMsg;
						break;
					case CardTypes.ECommerce:
						ICashLayout = false;
						EasyLayout = false;
						CreditLayout = false;
						ECommerceLayout = true;
						MembershipCardLayout = false;
						HasApplyECommerce = false;

						CarrierId = string.Empty;
						CarrierVertify = string.Empty;
						CarrierName = string.Empty;

						this.Note = Wordings.ECommerceNote;
						this.Msg = Wordings.ECommerceInfo;
						break;
					case CardTypes.MembershipCard:
						ICashLayout = false;
						EasyLayout = false;
						CreditLayout = false;
						ECommerceLayout = false;
						HasApplyECommerce = false;
						MembershipCardLayout = true;

						RadioEasyInputCheck = false;

						RadioEasyInputCheck = false;
						RadioEasyReadCheck = false;

						CarrierId = string.Empty;
						CarrierVertify = string.Empty;
						CarrierName = string.Empty;

						this.Note = Wordings.MembershipCardNote;
						this.Msg = "";
						break;
				}
			});

			// Keeps exactly one of the two radios on. If both are off, input is turned back on; if
			// both are on, read is turned off. The id and code are cleared because they belong to
			// the mode just left.
			OnChangeRadioEasyInput = new DelayCommand(() => {
				if (!RadioEasyInputCheck && !RadioEasyReadCheck) 
				{
					RadioEasyInputCheck = true;
				}

				if(RadioEasyInputCheck && RadioEasyReadCheck)
                {
					RadioEasyReadCheck = false;
				}

				CarrierId = string.Empty;
				CarrierVertify = string.Empty;
			});

			// Mirror of the input handler. For example, with input on and read just turned on,
			// both are true, so input is switched off and read stays selected.
			OnChangeRadioEasyRead = new DelayCommand(() => {

				if (!RadioEasyInputCheck && !RadioEasyReadCheck) 
				{
					RadioEasyReadCheck = true;
				}

				if(RadioEasyInputCheck && RadioEasyReadCheck)
                {
					RadioEasyInputCheck = false;
				}

				CarrierId = string.Empty;
				CarrierVertify = string.Empty;
			});

			// The label versions force their own radio on and the other off. They don't clear
			// CarrierId or CarrierVertify.
			OnChangeRadioEasyInputByLabel = new DelayCommand(() => {
				if (!RadioEasyInputCheck) 
				{
					RadioEasyInputCheck = true;
					RadioEasyReadCheck = false;
				}
			});

			OnChangeRadioEasyReadByLabel = new DelayCommand(() => {
				if (!RadioEasyReadCheck) 
				{
					RadioEasyInputCheck = false;
					RadioEasyReadCheck = true;
				}
			});

			// Asks for an email in an input alert. Cancel or empty text does nothing. A valid
			// address is sent as CarrierId2 to request a verify code; on success HasApplyECommerce
			// turns on and the email becomes CarrierId, which OnSubmit needs for ECommerce.
			OnApplyECommerce = new DelayCommand(async() => {
				var result = await MessageService.Alert("", Wordings.PleaseInputECommerceEmail, Wordings.AlertOK, Wordings.AlertCancel, "", false);

				if(!result.IsCancel && !string.IsNullOrEmpty(result.Text))
                {
					if(!IsValidEmail(result.Text))
                    {
						await ShowAlert(Wordings.EmailFormatErrorMsg);
						return;

					}

					using (LoadingScope)
					{
						var req = new CardVerifyCodeReq()
						{
							CarrierType = CardType.ECommerce,
							CarrierId2 = result.Text,
						};
						var resp = await ServiceContext.UserService.GetCardVerifyCode(req);

						if (resp.ReturnCode != ReturnCodes.CODE_SUCCESS)
						{
							await ShowAlert(resp.Message);
							HasApplyECommerce = false;
						    return;
						}

						await ShowAlert(Wordings.VerifyCodehasSend);
						HasApplyECommerce = true;
						CarrierId = result.Text;
					}				
				}


			});

			OnCancelShop = new Command(() =>
			{
				this.MembershipCard = null;
			});

			// Same iOS picker-close message and 500 ms wait as the bank list, before the shop list
			// page is pushed.
			OnMembershipCardList = new DelayCommand(async (object obj) =>
			{
				if (Device.RuntimePlatform == "iOS")
				{
					WeakReferenceMessenger.Default.Send("ClosePicker", "ClosePicker");
					await Task.Delay(500);
				}
				await NavigateAsync(new MembershipCardShopListViewModel() { OnSelectedShop = OnSelectedShop });
			});

			OnSelectedShop = (MembershipCard card) =>
			{
				this.MembershipCard = card;
			};
		}

		/// <summary>
		/// ShowAlert is not awaited here, so the method returns false right away while the alert is
		/// shown.
		/// </summary>
		bool CheckCreditData()
		{
			if (string.IsNullOrEmpty(CreditCardID))
			{
				ShowAlert(Wordings.InputCreditCard);
				return false;
			}

			// IDs shorter than 4 characters are rejected as well as empty ones.
			if (string.IsNullOrEmpty(ID) || ID.Length < 4)
			{
				ShowAlert(Wordings.CheckInputId);
				return false;
			}
			if (string.IsNullOrEmpty(Birthday) || Birthday.Length < 4)
			{
				ShowAlert(Wordings.InputBirthday);
				return false;
			}

			var validDate = false;

			DateTime birthdayresult;
			// For example, "1231" parses and "1332" fails. "0229" is accepted separately, because
			// a parse with no year can reject 29 February.
			if (DateTime.TryParseExact(Birthday, "MMdd",
										null, //provider -- can be null for current culture
										DateTimeStyles.None, //DateTimeStyles enum, no additional formatting
										out birthdayresult))
			{
				validDate = true;
			}
			else if (Birthday == "0229")
			{
				validDate = true;
			}


			if (!validDate)
			{
				ShowAlert(Wordings.PleaseInputCorrectDate);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Maps the picker Value to the API carrier type constant. "0" to "5" are mapped; any other
		/// value, such as "6" or "-1", returns an empty string.
		/// </summary>
		string ConvertCarrierTypeValue(string selectedValue)
		{
			//顯示參數轉換
			var apiCarrierType = "";
			switch (selectedValue)
			{
				case "0":
					apiCarrierType = CardType.Icash;
					break;
				case "1":
					apiCarrierType = CardType.EasyCard;
					break;
				case "2":
					apiCarrierType = CardType.IPassCard;
					break;
				case "3":
					apiCarrierType = CardType.CreditCard;
					break;
				case "4":
					apiCarrierType = CardType.HappyCash;
					break;
				case "5":
					apiCarrierType = CardType.ECommerce;
					break;
			}

			return apiCarrierType;
		}

        bool IsValidEmail(string email)
        {
            try
            {
                var addr = new MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }

		/// <summary>
		/// Value feeds ConvertCarrierTypeValue and Type picks the OnSubmit branch; Text and Type
		/// don't always match by name. The iOS RemoveAt(1) in the constructor depends on this
		/// order.
		/// </summary>
		private IList<CarrierType> carrierList = new List<CarrierType> {
					new CarrierType{ Text =Wordings.Easy, Value = "1", Type = CardTypes.Icash },
					new CarrierType{ Text =Wordings.ICash, Value = "0", Type = CardTypes.HappyCash},
					new CarrierType{ Text =Wordings.IPass, Value = "2", Type = CardTypes.IPass },
					new CarrierType{ Text =Wordings.CreditCardCarrier, Value = "3", Type = CardTypes.HappyCard },
					new CarrierType{ Text =Wordings.ECommerce, Value = "5", Type = CardTypes.ECommerce },
					new CarrierType{ Text =Wordings.MembershipCardCarrier, Value = "6", Type = CardTypes.MembershipCard },
		};

        public IList<CarrierType> CarrierList
		{
			get => carrierList;
            set
            {
				carrierList = value;
            }
        }


        private bool hasApplyECommerce;
        public bool RadioICashValue { get; set; } = true;
        /// <summary>
        /// Placeholder item with Value "-1"; OnReadCard and OnSubmit treat it as "no carrier
        /// chosen".
        /// </summary>
        private CarrierType carrierItem = new CarrierType { Text = Wordings.PleaseChooseCarrier, Value = "-1" };
		public AwardBankItem Bank
		{
			get
			{
				return bank;
			}
			set
			{
				bank = value;
				RaisePropertyChange("Bank");
			}
		}


		/// <summary>
		/// Set in the constructor before OnAwardsBankList. The command reads it when it runs, when
		/// it hands it to the bank list page.
		/// </summary>
		private Action<AwardBankItem> OnSelectBank { get; set; }
		private bool iCashLayout = false;
		public bool ICashLayout
		{
			get
			{
				return iCashLayout;
			}
			set
			{
				iCashLayout = value;
				RaisePropertyChange("ICashLayout");
			}
		}

		private bool radioEasyInputCheck = true;
		private bool easyLayout = true;
		public bool EasyLayout
		{
			get
			{
				return easyLayout;
			}
			set
			{
				easyLayout = value;
				RaisePropertyChange("EasyLayout");
			}
		}

		private bool creditLayout = false;
		public bool CreditLayout
		{
			get
			{
				return creditLayout;
			}
			set
			{
				creditLayout = value;
				RaisePropertyChange("CreditLayout");
			}
		}

		private bool eCommerceLayout = false;
		public bool ECommerceLayout
		{
			get
			{
				return eCommerceLayout;
			}
			set
			{
				eCommerceLayout = value;
				RaisePropertyChange("ECommerceLayout");
			}
		}

		private bool membershipCardLayout = false;
		public bool MembershipCardLayout
		{
			get
			{
				return membershipCardLayout;
			}
			set
			{
				membershipCardLayout = value;
				RaisePropertyChange("MembershipCardLayout");
			}
		}

		private string carrierId;


		public bool HasApplyECommerce
		{
			get
			{
				return hasApplyECommerce;
			}
			set
			{
				hasApplyECommerce = value;
				RaisePropertyChange("HasApplyECommerce");
			}
		}

		public bool RadioEasyInputCheck
		{
			get
			{
				return radioEasyInputCheck;
			}
			set
			{
				radioEasyInputCheck = value;
				RaisePropertyChange("RadioEasyInputCheck");
			}
		}
		private bool radioEasyReadCheck = false;
		public bool RadioEasyReadCheck
		{
			get
			{
				return radioEasyReadCheck;
			}
			set
			{
				radioEasyReadCheck = value;
				RaisePropertyChange("RadioEasyReadCheck");
			}
		}

		public string Note
		{
			get => this._note;
			set
			{
				this._note = value;
				RaisePropertyChange("Note");
			}
		}

		/// <summary>
		/// A null selection is replaced by a new placeholder, so code reading CarrierItem.Value
		/// never gets a null item and the "-1" check still applies.
		/// </summary>
		public CarrierType CarrierItem
		{
			get
			{
				return carrierItem;
			}
			set
			{
				if (value == null)
				{
					carrierItem = new CarrierType { Text = Wordings.PleaseChooseCarrier, Value = "-1" };
				}
				else
				{
					carrierItem = value;
				}

				RaisePropertyChange("CarrierItem");
			}
		}

		public string CarrierId
		{
			get
			{
				return carrierId;
			}
			set
			{
				carrierId = value;
				RaisePropertyChange("CarrierId");
			}
		}
		private string carrierVertify;
		public string CarrierVertify
		{
			get
			{
				return carrierVertify;
			}
			set
			{
				carrierVertify = value;
				RaisePropertyChange("CarrierVertify");
			}
		}

		private string carrierName;
		public string CarrierName
		{
			get
			{
				return carrierName;
			}
			set
			{
				carrierName = value;
				RaisePropertyChange("CarrierName");
			}
		}


		private string creditCardID;
		[RegularExpression("^[0-9]*$", ErrorMessageResourceName = "PleaseInputCorrectDate", ErrorMessageResourceType = typeof(Wordings))]
		public string CreditCardID
		{
			get
			{
				return creditCardID;
			}
			set
			{
				creditCardID = value;
				RaisePropertyChange("CreditCardID");
			}
		}

		private string id;
		public string ID
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
				RaisePropertyChange("ID");
			}
		}

		/// <summary>
		/// A plain auto-property with no change notification, unlike the other input fields.
		/// </summary>
		public string Birthday { get; set; }

		private string _msg;
		public string Msg
		{
			get => _msg; set
			{
				_msg = value;
				RaisePropertyChange("Msg");
			}
		}

		private AwardBankItem bank;
		private string _note;

		public MembershipCard MembershipCard
		{
			get
			{
				return _membershipCard;
			}
			set
			{
				_membershipCard = value;
				RaisePropertyChange("MembershipCard");
			}
		}

		private MembershipCard _membershipCard;
		/// <summary>
		/// Assigned last in the constructor, after OnMembershipCardList is created. That still
		/// works, because the command reads the property only when it runs.
		/// </summary>
		private Action<MembershipCard> OnSelectedShop { get; set; }

		public ICommand OnMsg { get; set; }
		public ICommand OnReadCard { get; set; }
		public ICommand OnSubmit { get; set; }
		public ICommand OnSelectedPicker { get; set; }
		public ICommand OnChangeRadioEasyInput { get; set; }
		public ICommand OnChangeRadioEasyRead { get; set; }
		public ICommand OnChangeRadioEasyInputByLabel { get; set; }
		public ICommand OnChangeRadioEasyReadByLabel { get; set; }
		public ICommand OnApplyECommerce { get; set; }
		public ICommand OnCancelShop { get; set; }
		public ICommand OnMembershipCardList { get; set; }
		public ICommand OnAwardsBankList { get; set; }
		public ICommand OnCancelBank { get; set; }

		/// <summary>
		/// Screenshots are disabled while this page is shown and enabled again in OnDisappearing.
		/// </summary>
		public override void OnAppearing()
		{
			base.OnAppearing();
			UnityContext.DeviceService.DisableScreenShot();
		}

		public override void OnDisappearing()
		{
			base.OnDisappearing();
			UnityContext.DeviceService.EnableScreenShot();
		}

	}


	/// <summary>
	/// Form model for adding an invoice by hand; CleanData resets every input after a successful
	/// add or on cancel.
	/// </summary>
	public class CreateInvoiceViewModel : BaseViewModel
	{
		ChangeMonthViewModel.ChangeMonthItem periodItem;
		public List<ChangeMonthViewModel.ChangeMonthItem> periodList;

		private string invoiceNumEn = string.Empty;

		private DateTime date = DateTime.Now.Date;
		public DateTime Date
		{
			get => date;
			set
			{
				this.date = value;
				RaisePropertyChange(nameof(Date));
			}
		}

		/// <summary>
		/// The pattern needs two or more letters: "A" fails and "ab" passes, and the setter stores
		/// it as "AB".
		/// </summary>
		[Required(ErrorMessageResourceName = "InputInvoicePreEn", ErrorMessageResourceType = typeof(Wordings))]
		[RegularExpression("^[A-Za-z][A-Za-z]+$", ErrorMessageResourceName = "InputInvoiceOnlyEn", ErrorMessageResourceType = typeof(Wordings))]
		public string InvoiceNumEn
		{
			get => invoiceNumEn;
			set
			{
				// Stored upper-cased; ToUpper on a null value would throw, so CleanData resets
				// with string.Empty.
				this.invoiceNumEn = value.ToUpper();
				RaisePropertyChange(nameof(InvoiceNumEn));
			}
		}

		private string invoiceNum;
		[Required(ErrorMessageResourceName = "InputInvoiceNum", ErrorMessageResourceType = typeof(Wordings))]
		[RegularExpression("^[0-9]{8}?$", ErrorMessageResourceName = "InputInvoiceNumShort", ErrorMessageResourceType = typeof(Wordings))]
		public string InvoiceNum
		{
			get => invoiceNum;
			set
			{
				this.invoiceNum = value;
				RaisePropertyChange(nameof(InvoiceNum));
			}
		}

		public List<ChangeMonthViewModel.ChangeMonthItem> PeriodList
		{
			get => this.periodList;
			set
			{
				this.periodList = value;
				RaisePropertyChange(nameof(this.PeriodList));
			}
		}

		public ChangeMonthViewModel.ChangeMonthItem PeriodItem
		{
			get => this.periodItem;
			set
			{
				this.periodItem = value;
				RaisePropertyChange(nameof(this.PeriodItem));
			}
		}


		private string amount;
		[RegularExpression("^[0-9]*$", ErrorMessageResourceName = "OnlyNumeric", ErrorMessageResourceType = typeof(Wordings))]
		public string Amount
		{
			get => amount;
			set
			{
				amount = value;
				RaisePropertyChange(nameof(Amount));
			}
		}

		private string sellerName;
		public string SellerName
		{
			get => sellerName;
			set
			{
				sellerName = value;
				RaisePropertyChange(nameof(SellerName));
			}
		}

		private string note;
		public string Note
		{
			get => this.note;
			set
			{
				this.note = value;
				RaisePropertyChange(nameof(this.Note));
			}
		}

		public ICommand OnSubmit { get; set; }
		public ICommand OnCancel { get; set; }

		public CreateInvoiceViewModel()
		{
			var model = ChangeMonthViewModel.CreateByMyInvoiceDate();
			// Takes the first 12 items after sorting by Text descending. GetRange throws if there
			// are fewer than 12.
			this.PeriodList = model.Items.OrderByDescending(x => x.Text).ToList().GetRange(0, 12); //只填12個月內
			this.PeriodItem = model.CurrentItem;

			OnCancel = new DelayCommand(() => {
				CleanData(model);
			});

			OnSubmit = new DelayCommand(async (object obj) =>
			{
				
				if(await ValidAndAlert())
                {
					// For example, "AB" and "12345678" give "AB12345678", the number used for both
					// existence checks and the add.
					var invNum = InvoiceNumEn + InvoiceNum;
					var isExistResult = await ServiceContext.InvoiceService.CheckInvoiceExist(this.PeriodItem.Value,
							invNum, CurrentUser);

					var carrierExist = await ServiceContext.InvoiceService.CheckCarrierInvoiceExist(this.PeriodItem.Value, invNum, CurrentUser);

					// Both checks must pass. A number already under a carrier blocks the add; one
					// that merely exists asks the user to confirm.
					if (CheckResult(isExistResult, true) && CheckResult(carrierExist, true))
					{
						if (CheckSkip(isExistResult)||CheckSkip(carrierExist))
						{
							return;
						}

						if (carrierExist.Result == true)
						{
							await ShowAlert(Wordings.CarrierInoviceExist);
							return;
						}

						if (isExistResult.Result && !await ShowConfirm(Wordings.InoviceExistAsk))
						{
							return;
						}

						// An empty Amount becomes null; any other value goes through
						// Convert.ToDecimal.
						var data = new InvoiceItem()
						{
							CarrierStatus = CarrierStatus.Excluded,
							InvDate = Date,
							InvNum = invNum,
							InvPeriod = this.PeriodItem.Value,
							SellerName = this.SellerName,
							Amount = string.IsNullOrEmpty(Amount) ? (decimal?) null : Convert.ToDecimal(Amount),
							InvDonatable = false,
						};

						// The invoice is added whether or not pairing succeeds. Prize fields are
						// copied only when it succeeds with a non-null result.
						var pairawardResult = await ServiceContext.InvoiceService.PairAward(invNum, this.PeriodItem.Value, CarrierStatus.Excluded);

						if (CheckResult(pairawardResult, true))
						{
							if(pairawardResult.Result != null)
                            {
								data.InvStatus = pairawardResult.Result.InvoiceStatus;
								data.PrizeData = pairawardResult.Result.PrizeData;
								data.PrizeChecked = pairawardResult.Result.PrizeChecked;
							}
						}

						var result = await ServiceContext.InvoiceService.AddInvoiceData(data, CurrentUser, this.Note,null,null);
						if (CheckResult(result, true))
						{
							CleanData(model);
							// Inputs are cleared first, then listeners on the "OnAddMyInvoice"
							// token get the new item, then the page navigates back.
							WeakReferenceMessenger.Default.Send(data, "OnAddMyInvoice");
							await NavigationService.NavigateAsync(PageKeys.CreateInvoiceBack, null);//回上一頁
						}
					}


				}
				
			});

		}

		/// <summary>
		/// Resets the period to the current item of the model captured in the constructor, not to
		/// the current date at reset time.
		/// </summary>
		private void CleanData(ChangeMonthViewModel model)
		{
			this.PeriodItem = model.CurrentItem;
			InvoiceNumEn = string.Empty;
			InvoiceNum = string.Empty;
			Date = DateTime.Now.Date;
			Amount = string.Empty;
			SellerName = string.Empty;
			Note = string.Empty;
		}
	}
}
