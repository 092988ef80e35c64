using CYBERIO.Invoice.ViewModel;

namespace CYBERIO.Invoice.App;

/// <summary>網路狀態 from MAUI Connectivity; where the platform has no Connectivity (it throws), the app counts as connected.</summary>
public class Connection : IConnection
{
    public bool IsConnected
    {
        get
        {
            try
            {
                return Connectivity.Current.NetworkAccess == NetworkAccess.Internet;
            }
            catch (Exception)
            {
                return true;
            }
        }
    }
}
