using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// 載入UI相關動作
    /// </summary>
    public class LoadingScope: IDisposable
    {
        private BaseViewModel model;
        /// <summary>
        /// Initializes a new instance of the <see cref="LoadingScope"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public LoadingScope(BaseViewModel model)
        {
            // Setting IsLoading in the constructor means a using block shows loading for exactly
            // its span.
            this.model = model;
            this.model.IsLoading = true;            
        }
        /// <summary>
        /// Erform application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// 執行與釋放、釋放或重設非受控資源相關聯的應用程式定義工作。
        /// </summary>
        public void Dispose()
        {
            // Dispose always clears IsLoading, even when the guarded work throws; nested scopes
            // are not counted, so an inner scope clears it early.
            model.IsLoading = false;
            model = null;
        }
    }
}
