namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// Identity document picker item.
    /// </summary>
    public class IdentityType
    {
        public string Text { get; set; }

        public string Value { get; set; }
    }
}
