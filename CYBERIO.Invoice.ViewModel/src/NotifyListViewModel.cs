/*
 * Fetches the user's notification items from the user service and shows them as a bindable list.
 * The list is replaced only when CheckResult accepts the response.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using CYBERIO.Invoice;

namespace CYBERIO.Invoice.ViewModel
{
    public class NotifyListViewModel : BaseViewModel
    {
        private List<NotifyItem> list;
        public List<NotifyItem> List
        {
            get
            {
                return this.list;
            }
            set
            {
                this.list = value;
                RaisePropertyChange("List");
            }
        }

        protected async override void GetConnectionData(object arg)
        {
            var resp = await ServiceContext.UserService.GetNotifyItem();
            if (CheckResult(resp))
            {
                // Assigning through the property rather than the field raises the List change
                // notification, so bound views refresh.
                List = resp.Result;
            }
        }
    }
}
