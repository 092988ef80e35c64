/*
 * Holds the national ID card fields of the prize-claim form, with DataAnnotations rules whose
 * messages are read from Wordings resources.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// National ID card data of the prize-claim form (UserAwardsInfoPage).
    /// </summary>
    public class UserLocalInfoViewModel : BaseViewModel
    {
        private string id;
        private DateTime? birth;
        private DateTime? licenseDate;

        /// <summary>
        /// Required rejects null or empty text. The pattern, which lets empty values pass, then
        /// needs a capital letter, a 1 or 2 and eight digits, so "A123456789" passes and
        /// "a123456789" fails.
        /// </summary>
        [Required(ErrorMessageResourceName = "CheckInputId", ErrorMessageResourceType = typeof(Wordings))]
        [RegularExpression("^[A-Z][12][0-9]{8}$", ErrorMessageResourceName = "CheckInputId", ErrorMessageResourceType = typeof(Wordings))]
        public string Id
        {
            get { return id; }
            set { SetProperty(ref id, value); }
        }

        /// <summary>
        /// Both dates only reject null; no range is checked.
        /// </summary>
        [Required(ErrorMessageResourceName = "InputBirthOfDate", ErrorMessageResourceType = typeof(Wordings))]
        public DateTime? Birth
        {
            get { return birth; }
            set { SetProperty(ref birth, value); }
        }

        [Required(ErrorMessageResourceName = "InputLicenseDate", ErrorMessageResourceType = typeof(Wordings))]
        public DateTime? LicenseDate
        {
            get { return licenseDate; }
            set { SetProperty(ref licenseDate, value); }
        }
    }
}
