/*
 * Shows the service terms for the user to accept. A toggle command flips CheckFlag,
 * GetConnectionData loads the terms content into UrlLink, and the agree command moves on to
 * registration with a new RegisterViewModel.
 */
using System;
using System.Windows;

namespace CYBERIO.Invoice.ViewModel
{
    public class TermsAgreeViewModel: BaseViewModel
    {

        private bool checkFlag;
        private string urlLink;

        public System.Windows.Input.ICommand OnReadChecked { get; set; }

        public System.Windows.Input.ICommand OnAgree { get; set; }

        public bool CheckFlag {
            get { return checkFlag; }
            set { checkFlag = value; RaisePropertyChange(nameof(CheckFlag)); } 
        }

        public string UrlLink {
            get { return urlLink; }
            set { urlLink = value; RaisePropertyChange(nameof(UrlLink)); }
        }

        public TermsAgreeViewModel()
        {
            OnAgree = new DelayCommand(async obj =>
            {
                await NavigateAsync(new RegisterViewModel());
            });
            // Each invocation inverts the current value, so the command ignores its parameter.
            OnReadChecked = new DelayCommand(obj =>
            {
                CheckFlag = !CheckFlag;
            });
        }
        protected override async void GetConnectionData(object arg)
        {
            // The loading scope is disposed when the block exits, whether the call returns
            // normally or throws. A null result leaves UrlLink unchanged.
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
