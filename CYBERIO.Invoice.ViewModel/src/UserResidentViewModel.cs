/*
 * Holds the resident certificate fields of the prize-claim form, with DataAnnotations rules whose
 * messages come from Wordings resources. No has no attribute, so nothing here checks it.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// Resident certificate data of the prize-claim form (UserAwardsInfoPage); No is checked by
    /// the caller for chip certificates only.
    /// </summary>
    public class UserResidentViewModel : BaseViewModel
    {
        private string id;
        private string no;
        private DateTime? dateOfIssue;
        private DateTime? residentDate;

        /// <summary>
        /// Both attributes share the InputIdNo message. Required stops null or empty text, and the
        /// pattern wants a capital letter, then A–D, 8 or 9, then eight digits: "AC01234567"
        /// passes, and "A101234567" fails on its second character.
        /// </summary>
        [Required(ErrorMessageResourceName = "InputIdNo", ErrorMessageResourceType = typeof(Wordings))]
        [RegularExpression("^[A-Z][A-D89][0-9]{8}$", ErrorMessageResourceName = "InputIdNo", ErrorMessageResourceType = typeof(Wordings))]
        public string Id
        {
            get { return id; }
            set { SetProperty(ref id, value); }
        }

        public string No
        {
            get { return no; }
            set { SetProperty(ref no, value); }
        }

        /// <summary>
        /// A null date fails Required; any non-null date passes, since no range is set.
        /// </summary>
        [Required(ErrorMessageResourceName = "InputIssueDate", ErrorMessageResourceType = typeof(Wordings))]
        public DateTime? DateOfIssue
        {
            get { return dateOfIssue; }
            set { SetProperty(ref dateOfIssue, value); }
        }

        [Required(ErrorMessageResourceName = "InputResidentDate", ErrorMessageResourceType = typeof(Wordings))]
        public DateTime? ResidentDate
        {
            get { return residentDate; }
            set { SetProperty(ref residentDate, value); }
        }
    }
}
