/*
 * Holds donation state for an invoice item (a donate flag, a recipient name and a status), raising
 * a change notification on each set so bound views can refresh.
 */
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;

namespace CYBERIO.Invoice.ViewModel
{
    public class DonateInvoiceItem : InvoiceItem, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts unchecked; the two strings stay null until first assigned.
        /// </summary>
        private bool checkDonate = false;
        private string donateToSocialWelfareName;
        private string donateStatus;

        public bool CheckDonate
        {
            set
            {
                checkDonate = value;
                // Raised on every assignment, even when the value is unchanged.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CheckDonate"));
            }
            get
            {
                return checkDonate;
            }
        }

        public string DonateToSocialWelfareName
        {
            set
            {
                donateToSocialWelfareName = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DonateToSocialWelfareName"));
            }
            get
            {
                return donateToSocialWelfareName;
            }
        }

        public string DonateStatus
        {
            set
            {
                donateStatus = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DonateStatus"));
            }
            get
            {
                return donateStatus;
            }
        }


        /// <summary>
        /// The setters raise only this event; since the class lists INotifyPropertyChanged itself,
        /// interface subscribers receive this event.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

    }
}
