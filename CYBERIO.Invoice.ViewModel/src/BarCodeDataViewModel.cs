/*
 * Holds one carousel slide's barcode text and labels, whether it is the user's own barcode
 * (IsMain) and whether it has data, plus two commands that open DonateSettingViewModel as a detail
 * page; the modal variant calls GoBack first so the current screen closes before navigating.
 */
using Microsoft.Maui.Controls;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    public class BarCodeDataViewModel:BaseViewModel
    {
        public string BarCodeText { get; set; }
        public string BarCodeName { get; set; } = " ";
        public string BarCodeFullName { get; set; }

        public bool IsMain { get; set; }

        public bool HasData { get; set; } = true;

        public ICommand OnGoDonateSetting { get; set; }

        public ICommand OnModalGoDonateSetting { get; set; }

        public BarCodeDataViewModel()
        {
            OnGoDonateSetting = new DelayCommand(() =>
            {
                this.NavigationService.NavigateDetailAsync(nameof(DonateSettingViewModel));
            });

            OnModalGoDonateSetting = new DelayCommand(() =>
            {
                this.GoBack();
                this.NavigationService.NavigateDetailAsync(nameof(DonateSettingViewModel));
            });

            
        }
    }
}
