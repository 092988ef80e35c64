using System.Collections.Generic;

namespace CYBERIO.Invoice
{
    /// <summary>
    /// Remote government data: QA, announcements and prize claim locations.
    /// </summary>
    public interface IGOVRepository
    {
        Response<List<QAItem>> GetQA();
        Response<List<AnnounceItem>> GetAnnounce();
        Response<List<LocationData>> GetLocation();
    }
}
