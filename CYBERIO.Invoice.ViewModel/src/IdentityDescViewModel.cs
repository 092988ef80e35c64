namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// 同意條款
    /// </summary>
    public class IdentityDescViewModel : BaseViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IdentityDescViewModel()
        {
        }
    }
}
