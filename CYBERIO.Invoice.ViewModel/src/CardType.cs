namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// Carrier type codes the API takes (the same codes MyInvoiceListViewModel names).
    /// </summary>
    public static class CardType
    {
        public static readonly string Icash = "2G0001";
        public static readonly string EasyCard = "1K0001";
        public static readonly string IPassCard = "1H0001";
        public static readonly string CreditCard = "EK0002";
        public static readonly string HappyCash = "1J0001";
        public static readonly string ECommerce = "5G0001";
    }
}
