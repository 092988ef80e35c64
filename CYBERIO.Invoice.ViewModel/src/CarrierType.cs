namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// Carrier picker item.
    /// </summary>
    public class CarrierType
    {
        public string Text { get; set; }

        public string Value { get; set; }

        public CardTypes Type { get; set; }
    }
}
