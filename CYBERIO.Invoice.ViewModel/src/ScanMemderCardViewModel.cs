/*
 * Captures a member card number from the live scanner or from a picked image. It writes the result
 * into the MemberCardItemViewModel it was given, then passes that same object to
 * ManuallyStoreViewModel. While a result is being handled, scanning is paused; an empty result
 * resumes it after 200 ms. GoManuallyStore skips scanning: it opens manual entry for a new card
 * and goes back otherwise. The appearing and disappearing hooks switch the scanner and torch on
 * and off.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace CYBERIO.Invoice.ViewModel
{
    public class ScanMemderCardViewModel : BaseViewModel
    {
        /// <summary>
        /// Shared with the next page, which receives this same object, so values written here are
        /// what it sees.
        /// </summary>
        private MemberCardItemViewModel memberCard;

        private bool isAnalyzing;

        public ICommand OnScanResult { get; set; }
        public ICommand OnTorchChanged { get; set; }
        public ICommand OnCameraPermissionsResult { get; set; }
        public ICommand OnAlbum { get; set; }

        public ICommand GoManuallyStore { get; set; }

        private bool isScan;
        public bool IsScan
        {
            get { return isScan; }
            set
            {
                isScan = value;
                RaisePropertyChange(nameof(IsScan));
            }
        }

        public bool IsAnalyzing
        {
            get => isAnalyzing;

            set
            {
                isAnalyzing = value;
                RaisePropertyChange(nameof(IsAnalyzing));
            }
        }



        private bool torchOn;

        public bool TorchOn
        {
            get { return torchOn; }
            set
            {
                torchOn = value;
                RaisePropertyChange(nameof(TorchOn));
            }
        }

        private bool _isDisappearing = false;

        public ScanMemderCardViewModel(MemberCardItemViewModel memberCard)
        {
            this.memberCard = memberCard;
            OnScanResult = new Command<QRScanData>(async itemData =>
            {
                // Scanning stops before the result is handled, so the camera does not report again
                // during navigation.
                IsAnalyzing = false;
                IsScan = false;
                if (itemData != null && itemData.Items.Any())
                {
                    // Only the first scanned item is used.
                    var result = itemData.Items.FirstOrDefault();
                    // Whatever the length of an existing number, every branch ends with CARD_NUM
                    // set to the new result and BarcodeFormat set to the scanned format.
                    if (!string.IsNullOrWhiteSpace(memberCard.CARD_NUM))
                    {
                        if (memberCard.CARD_NUM.Length > result.Length)
                        {
                            memberCard.CARD_NUM = result;
                            memberCard.BarcodeFormat = (int)itemData.BarcodeFormat;
                        }
                        else
                        {
                            memberCard.BarcodeFormat = (int)itemData.BarcodeFormat;
                            memberCard.CARD_NUM = result;
                        }
                    }
                    else
                    {
                        memberCard.BarcodeFormat = (int)itemData.BarcodeFormat;
                        memberCard.CARD_NUM = result;
                    }

                    await NavigateAsync(new ManuallyStoreViewModel(memberCard) { Title = Wordings.ManuallyTitle });
                }
                else
                {
                    // An empty result turns the scanner back on after 200 ms.
                    await Task.Delay(200);
                    IsAnalyzing = true;
                    IsScan = true;
                }
            });
            OnCameraPermissionsResult = new DelayCommand<bool>(async b =>
            {
                if (!b)
                {
                    // A false permission result leaves the scanner for the invoice list.
                    await NavigateAsync(nameof(MyInvoiceListViewModel));
                }
            });
            OnTorchChanged = new DelayCommand(() =>
            {
                TorchOn = !TorchOn;
            });
            OnAlbum = new DelayCommand<object>(async (obj) =>
            {
                // A null stream, meaning nothing was picked, does nothing.
                Stream stream = await DependencyService.Get<IPicturePicker>().GetImageStreamAsync();
                if (stream != null)
                {
                    byte[] buffer = new byte[1024];
                    using (MemoryStream ms = new MemoryStream())
                    {
                        int read;

                        // Copies the image into memory in 1 KB chunks so the device scanner gets
                        // the whole byte array.
                        while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                            ms.Write(buffer, 0, read);

                        var bytes = ms.ToArray();
                        var scanResult = UnityContext.DeviceService.Scan(bytes);
                        // A null scan result means the image had no barcode. The alert is shown
                        // and the scanner page stays open.
                        if (scanResult == null)
                        {
                            ShowAlert("圖片中無條碼資訊");
                            return;
                        }

                        IsAnalyzing = false;
                        IsScan = false;
                        // This path sets only CARD_NUM and leaves BarcodeFormat as it was.
                        memberCard.CARD_NUM = scanResult;
                        await NavigateAsync(new ManuallyStoreViewModel(memberCard) { Title = Wordings.ManuallyTitle });
                    }
                }
            });

            GoManuallyStore = new DelayCommand(async () =>
            {
                // Only a card being added goes to manual entry; any other action returns to the
                // previous page.
                if (memberCard.Action == ActionType.Add)
                {
                    await NavigateAsync(new ManuallyStoreViewModel(memberCard) { Title = Wordings.ManuallyTitle });
                }
                else
                {
                    GoBack();
                }
            });
        }

        public override void OnAppearing()
        {
            _isDisappearing = false;
            base.OnAppearing();
            IsScan = true;
            IsAnalyzing = true;
        }

        public override void OnDisappearing()
        {
            _isDisappearing = true;
            base.OnDisappearing();
            TorchOn = false;
            IsScan = false;
            IsAnalyzing = false;
        }
    }
}
