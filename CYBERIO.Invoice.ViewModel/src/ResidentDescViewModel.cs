/*
 * Holds a resident type number for a description page and has no commands or logic.
 */
namespace CYBERIO.Invoice.ViewModel
{
    public class ResidentDescViewModel : BaseViewModel
    {
        public int ResidentType { get; set; }
		public ResidentDescViewModel()
        {
        }
    }
}
