/*
 * Shows one award record, with a message for its transaction info and a view of its invoice image;
 * screenshots are blocked while the page is visible. The image is read from the local store by
 * period and dash-free invoice number first; only when that is empty is it requested from the
 * service, whose reply carries it as base64 in Message. A fetched image is saved locally before
 * display, so later visits use the local copy.
 */
using System;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    public class AwardHistoryDetailViewModel : BaseViewModel
    {
        public AwardLog AwardLog { get; set; }
        public ICommand OnExplain { get; set; }
        public ICommand OnToInvoiceImage { get; set; }
        public AwardHistoryDetailViewModel()
        {
            OnExplain = new DelayCommand(async () =>
            {
                await MessageService.Alert("", AwardLog.TxnInfo, Wordings.Confirm);
            });
            OnToInvoiceImage = new DelayCommand(async () =>
            {
                using (LoadingScope)
                {
                    // A null or zero-length result counts as missing and triggers the service
                    // request.
                    var getImgRes = await ServiceContext.InvoiceService.GetInvoiceImage(AwardLog.InvPeriod, AwardLog.InvNum.ReplaceDash(), CurrentUser);
                    var img = getImgRes.Result;
                    if (getImgRes.Result != null && getImgRes.Result.Length != 0)
                    {
                        await NavigateAsync(new AwardInvoiceImageViewModel()
                        {
                            Image = img

                        });
                    }
                    else
                    {
                        var request = new GetInvoiceImageReq
                        {
                            InvNum = AwardLog.InvNum,
                            InvPeriod = AwardLog.InvPeriod
                        };
                        var responseRes = await ServiceContext.InvoiceService.GetInvoiceImage(request);
                        // With no image text in Message, nothing opens and the loading scope just
                        // ends.
                        if (CheckResultWithoutAlert(responseRes) && !string.IsNullOrEmpty(responseRes.Message))
                        {
                            byte[] base64ImageBytes = Convert.FromBase64String(responseRes.Message);
                            await ServiceContext.InvoiceService.AddInvoiceImage(AwardLog.InvPeriod, AwardLog.InvNum.ReplaceDash(), base64ImageBytes, CurrentUser);
                            await NavigateAsync(new AwardInvoiceImageViewModel()
                            {
                                Image = base64ImageBytes
                            });
                        }
                    }
                }
            });
        }
        public override void OnAppearing()
        {
            base.OnAppearing();
            // Turned back on in OnDisappearing, so the block lasts only while this page is shown.
            UnityContext.DeviceService.DisableScreenShot();
        }
        public override void OnDisappearing()
        {
            base.OnDisappearing();
            UnityContext.DeviceService.EnableScreenShot();
        }
    }
}
