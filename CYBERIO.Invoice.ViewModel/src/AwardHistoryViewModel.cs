/*
 * Holds AwardLog, an award log response with added display strings, and PeriodAndNumber, an
 * invoice period and number pair queued for image upload.
 */
using CommunityToolkit.Mvvm.Input;

namespace CYBERIO.Invoice.ViewModel
{
    public class AwardLog: GetAwardLogResp
    {
        public string StatusC { get; set; }
        public string InvPeriodC { get; set; }
        public string TxnAmountC { get; set; }
    }

    public class PeriodAndNumber
    {
        public string InvPeriod { get; set; }
        public string InvNum { get; set; }
    }
}
