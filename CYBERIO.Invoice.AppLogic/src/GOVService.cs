/*
 * Wraps three govRepository lookups, for Q&A, announcements and locations, as awaitable calls.
 * Each runs the synchronous repository call inside Task.Run and passes its Response through
 * unchanged, converting any thrown exception into an error response so callers need no try/catch
 * of their own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CYBERIO.Invoice
{
    public class GOVService : BaseService
    {
        private IGOVRepository govRepository;

        public GOVService(IGOVRepository govRepository)
        {
            this.govRepository = govRepository;
        }

        /// <summary>
        /// Exceptions thrown inside Task.Run surface at the await, which is why the surrounding
        /// catch sees them.
        /// </summary>
        public async Task<Response<List<QAItem>>> GetQA()
        {
            try
            {
                return await Task.Run(() => govRepository.GetQA());
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<List<QAItem>>(ex);
            }
        }

        public async Task<Response<List<AnnounceItem>>> GetAnnounce()
        {
            try
            {
                return await Task.Run(() => govRepository.GetAnnounce());
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<List<AnnounceItem>>(ex);
            }
        }

        public async Task<Response<List<LocationData>>> GetLocation()
        {
            try
            {
                return await Task.Run(() => govRepository.GetLocation());
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<List<LocationData>>(ex);
            }
        }
    }
}
