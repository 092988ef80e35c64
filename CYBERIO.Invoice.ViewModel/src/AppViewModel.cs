using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using CYBERIO.Invoice;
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
            // The start flag is on only here, so the server is always asked at launch, while a
            // resume within 10 minutes of the last check compares the cached version.
            var response = await ServiceContext.CommonService.CheckAppVersion(isStart: true, currentVer: UnityContext.AppVersionService.GetVersionNumber());
            return await CheckResultAsync(response);
        }

        /// <summary>
        /// 應用程式繼續執行時檢查
        /// </summary>
        public async void OnResumeAsync()
        {
            // Resume checks quietly; the result is awaited but ignored, and the prize-check flag
            // is refreshed whether or not the check passes.
            var response = await ServiceContext.CommonService.CheckAppVersion(isStart: false, currentVer: UnityContext.AppVersionService.GetVersionNumber());
            await CheckResultAsync(response);
            await SetCheckPrizeFlag();            
        }
    }
}
