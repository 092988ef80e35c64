/*
 * Loads the service terms through the common service and exposes their content as UrlLink.
 */
using System;

namespace CYBERIO.Invoice.ViewModel
{
    public class TermsViewModel: BaseViewModel
    {
        public string Terms;

        private TermsItem termsContent;

        public TermsItem TermsContent {
            get
            {
                return termsContent;
            }
            set
            {
                termsContent = value;
                RaisePropertyChange(nameof(TermsContent));
            }
        }

        private string urlLink;
        public string UrlLink {
            get { return urlLink; }
            set { urlLink = value; RaisePropertyChange(nameof(UrlLink)); }
        }

        public TermsViewModel()
        {
        }

        protected override async void GetConnectionData(object arg){

            // The scope is disposed when the block ends, even after an exception. UrlLink is set
            // only when CheckResult passes and the result is not null.
            using (LoadingScope)
            {
                var res = await ServiceContext.CommonService.GetServiceTerm();
                if (CheckResult(res, true))
                {
                    if (res.Result != null)
                    {
                        UrlLink = res.Result.Content;
                    }
                }
            }
        }
    }
}
