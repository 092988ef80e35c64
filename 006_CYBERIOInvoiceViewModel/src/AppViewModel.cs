using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using CYBERIO.Invoice;
using CYBERIO.Invoice.DomainModel;
using CYBERIO.Invoice.Model;
using Microsoft.Maui.Graphics;
using Unity;

namespace CYBERIO.Invoice.ViewModel
{
    public class AppViewModel : BaseViewModel
    {
        /// <summary>
        /// 應用程式啟動處理。
        /// </summary>
        /// <returns>
        /// <c>true</c> 表示繼續流程；<c>false</c> 表示中斷流程。
        /// </returns>
        public async Task<bool> OnStartAsync()
        {
            // The toast flag is on only here at start, so a version message is shown to the user
            // at launch but not on resume.
            var response = await ServiceContext.CommonService.CheckAppVersion(isToast: true, versionNumber: UnityContext.AppVersionService.GetVersionNumber());
            return await CheckResultAsync(response);
        }

        /// <summary>
        /// 應用程式繼續執行時檢查
        /// </summary>
        public async void OnResumeAsync()
        {
            // Resume checks quietly; the result is awaited but ignored, and the prize-check flag
            // is refreshed whether or not the check passes.
            var response = await ServiceContext.CommonService.CheckAppVersion(isToast: false, versionNumber: UnityContext.AppVersionService.GetVersionNumber());
            await CheckResultAsync(response);
            await SetCheckPrizeFlag();            
        }
    }
}
