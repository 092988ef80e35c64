namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// Handed to OnBeforeRaiseResult before a scan result is raised; the handler decides whether
    /// the scanner stays shown and whether the result is added.
    /// </summary>
    public class BeforeRaiseArg
    {
        public object Data { get; set; }

        public bool ShowScan { get; set; }

        public bool AddResult { get; set; }
    }
}
