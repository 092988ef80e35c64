/*
 * String keys naming pages; each value matches its field name except AwardFastView, whose value
 * ends in Page.
 */
namespace CYBERIO.Invoice.ViewModel
{
    public static class PageKeys
    {
        public static readonly string GuideCarouse = "GuideCarouse";
        public static readonly string CreateInvoiceBack = "CreateInvoiceBack";
        public static readonly string AwardFastView = "AwardFastViewPage";
        public static readonly string SysDataModel = "SysDataModel";
    }
}
