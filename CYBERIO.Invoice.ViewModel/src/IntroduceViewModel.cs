/*
 * Loads the introduction items from the common service's app-navigation call into List for the
 * page to bind to.
 */
using System;
using System.Collections.Generic;

namespace CYBERIO.Invoice.ViewModel
{
    public class IntroduceViewModel : BaseViewModel
    {
        private List<IntroduceItem> list;

        public List<IntroduceItem> List
        {
            get
            {
                return list;
            }

            set
            {
                list = value;
                this.RaisePropertyChange("List");
            }
        }

        public IntroduceViewModel()
        {
        }

        protected override async void GetConnectionData(object arg)
        {
            // LoadingScope wraps the request; when CheckResult fails, List keeps its previous
            // value.
            using (this.LoadingScope)
            {

                var req = await ServiceContext.CommonService.GetAppNavigation();

                if (this.CheckResult(req))
                {
                    this.List = req.Result;
                }
            }
        }
    }
}
