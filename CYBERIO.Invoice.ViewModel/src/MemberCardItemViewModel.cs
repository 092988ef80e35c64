/*
 * Wraps a MemberCard for binding. Most properties read straight through to it, and CARD_NAME,
 * CARD_NUM and Note also write back and raise change notifications. BarcodeFormat is the
 * exception: it lives in its own field and is seeded once in the constructor. Action and
 * Old_CARD_NUM are plain state set by callers. They tell the edit form whether it adds or updates
 * a card, and what the number was before editing.
 */
namespace CYBERIO.Invoice.ViewModel
{
    public class MemberCardItemViewModel : BaseViewModel
    {
        private MemberCard _memberCard;

        /// <summary>
        /// Kept apart from MemberCard.BarcodeFormat. Setting the BarcodeFormat property here does
        /// not change the wrapped card.
        /// </summary>
        private int _barcodeFormat;

        public int Id
        {
            get
            {
                // Every forwarding property dereferences MemberCard, so it must be set before any
                // of them is read.
                return this.MemberCard.Id;
            }
        }

        public string MobileBarcode
        {
            get
            {
                return this.MemberCard.MobileBarcode;
            }
        }

        public string STORE_NAME
        {
            get
            {
                return this.MemberCard.STORE_NAME;
            }
        }

        public string CARD_NAME
        {
            get
            {
                return this.MemberCard.CARD_NAME;
            }
            set
            {
                this.MemberCard.CARD_NAME = value;
                RaisePropertyChange(nameof(CARD_NAME));
            }
        }

        public string CARD_NUM
        {
            get
            {
                return this.MemberCard.CARD_NUM;
            }
            set
            {
                this.MemberCard.CARD_NUM = value;
                RaisePropertyChange(nameof(CARD_NUM));
            }
        }

        public string SORT
        {
            get
            {
                return this.MemberCard.SORT;
            }
        }

        public string StorePngLink
        {
            get
            {
                return this.MemberCard.StorePngLink;
            }
        }

        public string Note
        {
            get
            {
                return this.MemberCard.Note;
            }
            set
            {
                this.MemberCard.Note = value;
                RaisePropertyChange(nameof(Note));
            }
        }

        public int BarcodeFormat
        {
            get
            {
                return _barcodeFormat;
            }
            set
            {
                _barcodeFormat = value;
                RaisePropertyChange(nameof(BarcodeFormat));
            }
        }


        public string Old_CARD_NUM { get; set; }

        /// <summary>
        /// 動作類別
        /// </summary>
        public ActionType Action { get; set; }

        /// <summary>
        /// 會員卡資料
        /// </summary>
        public MemberCard MemberCard
        {
            get
            {
                return _memberCard;
            }
            set
            {
                // Replacing the card raises only MemberCard's own notification, not those of the
                // properties that forward to it.
                _memberCard = value;
                RaisePropertyChange(nameof(MemberCard));
            }
        }

        public MemberCardItemViewModel(MemberCard memberCard)
        {
            // memberCard must not be null, because its BarcodeFormat is read right after this
            // assignment.
            this.MemberCard = memberCard;
            //補預設欄位如果為0
            if (memberCard.BarcodeFormat == 0)
            {
                // The wrapped card keeps its 0 until the edit form writes a format back into
                // MemberCard.
                _barcodeFormat = 4;
            }
            else
            {
                _barcodeFormat = memberCard.BarcodeFormat;
            }
            
        }
    }
}
