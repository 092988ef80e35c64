/*
 * Backs the form for adding or editing one member card. The constructor copies the given
 * MemberCardItemViewModel into bindable properties. On submit, OnSubmit validates the fields and
 * asks the service whether the card already exists. It then writes the edited values back into
 * that same item and its MemberCard, and calls the add or update API depending on the item's
 * Action. After a successful save, checkSwitch may offer to consolidate the card and open a web
 * view. When it does not, the add path navigates to the card list and the update path refreshes
 * the widget and goes back.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    public class ManuallyStoreViewModel: BaseViewModel
    {
        /// <summary>
        /// The item being edited, set by the constructor only when the argument is non-null.
        /// GoBack, both commands and checkSwitch read it, and the submit changes its fields in
        /// place.
        /// </summary>
        private MemberCardItemViewModel memberCard;

        public string Title { get; set; }

        private string storeName;
        public string StoreName
        {
            get { return storeName; }
            set
            {
                storeName = value;
                RaisePropertyChange(nameof(StoreName));
            }
        }

        private string cardName;
        /// <summary>
        /// 卡片名稱
        /// </summary>
        [Required(ErrorMessageResourceName = nameof(Wordings.InputCardName), ErrorMessageResourceType = typeof(Wordings))]
        [StringLength(10)]
        public string CardName
        {
            get { return cardName; }
            set
            {
                cardName = value;
                RaisePropertyChange(nameof(CardName));
            }
        }

        private string cardNum;
        /// <summary>
        /// 卡片號碼
        /// </summary>
        [Required(ErrorMessageResourceName = nameof(Wordings.InputCardNo), ErrorMessageResourceType = typeof(Wordings))]
        [RegularExpression(@"^[A-Za-z0-9]+$", ErrorMessageResourceName = nameof(Wordings.InputMemberCardNumError), ErrorMessageResourceType = typeof(Wordings))]
        [StringLength(30)]
        public string CardNum
        {
            get { return cardNum; }
            set
            {
                cardNum = value;
                RaisePropertyChange(nameof(CardNum));
            }
        }

        private string note;
        /// <summary>
        /// 備註
        /// </summary>
        [StringLength(10)]
        public string Note
        {
            get { return note; }
            set
            {
                note = value;
                RaisePropertyChange(nameof(Note));
            }
        }

        private string storePngLink;
        public string StorePngLink
        {
            get { return storePngLink; }
            set
            {
                storePngLink = value;
                RaisePropertyChange(nameof(StorePngLink));
            }
        }

        private string sort;
        public string Sort
        {
            get { return sort; }
            set
            {
                sort = value;
                RaisePropertyChange(nameof(Sort));
            }
        }

        /// <summary>
        /// Set to true on submit when CardNum differs from the item's Old_CARD_NUM, and never
        /// cleared afterwards. It then stays true for later submits on this instance, and on update
        /// it decides whether the consolidation prompt is offered.
        /// </summary>
        private bool isEdit;

        public ICommand GoScan { get; set;}

        public ICommand OnSubmit { get; set; }

        private InvAppBarcodeFormat barcodeFormat;

        public InvAppBarcodeFormat BarcodeFormat
        {
            get { return barcodeFormat; }
            set
            {
                barcodeFormat = value;
                RaisePropertyChange(nameof(BarcodeFormat));
            }
        }

        /// <summary>
        /// Update mode returns to the MemberBarCodeViewModel page, and any other mode steps back
        /// one page. Because the method is async void, callers cannot await the navigation.
        /// </summary>
        public override async void GoBack()
        {
            // 返回更新頁
            if (memberCard.Action == ActionType.Update)
            {
                await NavigationService.GoBackAsync(nameof(MemberBarCodeViewModel));
            }
            else
            {
                await NavigationService.GoBackAsync();
            }
        }

        public ManuallyStoreViewModel(MemberCardItemViewModel memberCard)
        {
            // The scan page is removed through NavigationService before anything else runs, even
            // when memberCard is null.
            NavigationService.RemovePage(nameof(ScanMemderCardViewModel));
            if (memberCard != null)
            {
                this.memberCard = memberCard;
                this.StoreName = memberCard.STORE_NAME;
                this.StorePngLink = memberCard.StorePngLink;
                this.Sort = memberCard.SORT;
                this.CardName = memberCard.CARD_NAME;
                this.CardNum = memberCard.CARD_NUM;
                this.Note = memberCard.Note;
                // Assigns the field directly, so no BarcodeFormat change notification is raised
                // during construction.
                this.barcodeFormat = (InvAppBarcodeFormat)memberCard.BarcodeFormat;
            }

            GoScan = new DelayCommand(async() =>
            {
                // In add mode this command goes back instead of opening a scanner. Any other
                // action opens a new scan page for the same item.
                if (this.memberCard.Action == ActionType.Add)
                {
                    GoBack();
                }
                else
                {
                    await this.NavigateAsync(new ScanMemderCardViewModel(memberCard));
                }
            });

            OnSubmit = new DelayCommand(async (object obj) =>
            {
                // 驗證欄位
                if (await ValidAndAlert())
                {
                    // The duplicate check uses the user's mobile barcode, the store name, the card
                    // number and the card's own Id. A true Result stops the submit with the
                    // MemberCardExist alert before anything is written back.
                    var checkExist = await ServiceContext.UserService.CheckMemberCardExist(CurrentUser.MobileBarcode, StoreName,this.CardNum, memberCard.MemberCard.Id);
                    if (CheckResult(checkExist))
                    {
                        if (checkExist.Result)
                        {
                            await ShowAlert(Wordings.MemberCardExist);
                            return;
                        }
                        // Values go into the shared item only after the duplicate check passes.
                        // CARD_NAME, CARD_NUM and Note write straight through to its MemberCard.
                        this.memberCard.CARD_NAME = this.CardName;
                        // This comparison runs before CARD_NUM is overwritten. Old_CARD_NUM is
                        // filled in by the page that opened this form for update.
                        if (CardNum != memberCard.Old_CARD_NUM)
                        {
                            isEdit = true;
                        }

                        this.memberCard.CARD_NUM = this.CardNum;
                        this.memberCard.Note = this.Note;
                        this.memberCard.MemberCard.MobileBarcode = CurrentUser.MobileBarcode;
                        // The enum is stored back into MemberCard as an int.
                        // MemberCardItemViewModel's own BarcodeFormat setter does not write to
                        // MemberCard.
                        this.memberCard.MemberCard.BarcodeFormat = (int) BarcodeFormat;

                        // 呼叫API新增會員卡
                        if (this.memberCard.Action == ActionType.Add)
                        {
                            var resp = await ServiceContext.UserService.AddMemberCard(this.memberCard.MemberCard);
                            if (CheckResult(resp))
                            {
                                // A static flag on MemberCardViewModel, set after every successful
                                // add or update.
                                MemberCardViewModel.Update = true;

                                // checkSwitch returns true only when it has already navigated to
                                // the consolidation web view. In that case the list navigation is
                                // skipped.
                                var result = await checkSwitch();
                                if (!result)
                                {
                                    await NavigationService.NavigateDetailAsync(nameof(MemberCardViewModel));
                                }
                            }
                        }
                        else
                        {
                            var response = await ServiceContext.UserService.UpdateMemberCard(this.memberCard.MemberCard);
                            if (CheckResult(response))
                            {
                                MemberCardViewModel.Update = true;

                                // On update the consolidation prompt appears only when the card
                                // number changed. Edits to the name or note alone go straight to
                                // the widget refresh.
                                if (this.isEdit)
                                {
                                    var result = await checkSwitch();
                                    if (result)
                                    {
                                        return;
                                    }
                                }

                               
                                // The store list is fetched again and passed to the DeviceService
                                // widget setter. A failed call or null list skips the widget, but
                                // the form still goes back.
                                var list = await ServiceContext.UserService.GetStoreList(CurrentUser.MobileBarcode);
                                if (CheckResult(list) && list.Result != null)
                                {
                                    UnityContext.DeviceService.SetMemberShipCardWidget(list.Result);
                                }

                                GoBack();
                            }

                            
                        }

                    }
                }
            });
        }


        /// <summary>
        /// 確認歸戶開關
        /// </summary>
        /// <returns></returns>
        private async Task<bool> checkSwitch()
        {
            // 先判斷是否開關為開啟
            var switchStatus =await ServiceContext.CommonService.GetParameter(new GetParameterReq() 
            { 
                Key = "MembercardFunction" 
            });

            // Only a MembercardFunction parameter whose Value is exactly the string "True" enables
            // consolidation. Any other value, a failed call or a null result returns false without
            // asking the user.
            if (CheckResult(switchStatus) &&switchStatus.Result !=null && switchStatus.Result.Value == "True")
            {
                // Looks up cards by the item's STORE_NAME. A non-empty MembershipCards list is
                // what lets the prompt appear.
                var checkShop = await ServiceContext.UserService.GetMemberCardList(new GetMemberCardListReq() 
                {
                    QKey = memberCard.STORE_NAME
                });


                // 如果是可歸戶的店家
                if (CheckResult(checkShop) && checkShop.Result != null)
                {
                    if (checkShop.Result.MembershipCards != null &&
                        checkShop.Result.MembershipCards.Any())
                    {
                        if (await ShowConfirm(Wordings.AskMembershipCardJoinAccount))
                        {
                            // 接歸戶API取得塞入至Model的連結
                            var req = new MemberCardAggregateReq();
                            // Only the first returned card's CardConsolidateNo and CompanyBan are
                            // sent, whatever the length of the list.
                            req.cardConsolidateNo = checkShop.Result.MembershipCards.FirstOrDefault().CardConsolidateNo;
                            req.companyBan = checkShop.Result.MembershipCards.FirstOrDefault().CompanyBan;

                            var result = await ServiceContext.UserService.MemberCardAggregate(req);
                            if (CheckResult(result) && result.Result != null)
                            {
                                var memberCardAggregateResp = result.Result;
                                // The web view opens with PageFrom set to nameof(MemberCard).
                                // Returning true then tells the caller that navigation has already
                                // happened.
                                await NavigateAsync(new MembershipCardRegWebViewViewModel(memberCardAggregateResp) 
                                { 
                                    PageFrom = nameof(MemberCard)
                                });
                                return true;

                            }
                        }
                    }
                    else
                    {
                        // An empty or null card list shows the cannot-join alert and falls through
                        // to false. The caller then still does its own navigation.
                        await ShowAlert(Wordings.MembershipCardCantJoinAccount);
                    }
                }
            }

            // Also reached when the user declines the confirm or the aggregate call fails or
            // returns no result.
            return false;
        }
    }
}
