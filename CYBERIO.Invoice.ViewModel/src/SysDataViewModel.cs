/*
 * Backs up, restores and deletes the current user's invoice data, and opens the app's store page
 * for updates. The constructor copies the last backup, delete and restore times from CurrentUser
 * into the backing fields. Each command that succeeds writes its returned time to the bound
 * property and back onto CurrentUser, so a view model built later starts from the same times.
 */
using System;

namespace CYBERIO.Invoice.ViewModel
{
    public class SysDataViewModel : BaseViewModel
    {
        public System.Windows.Input.ICommand OnBackUp { get; set; }

        DateTime? backUpTime;
        public DateTime? SaveTime { 
            get { return saveTime; }
            set { saveTime = value; RaisePropertyChange(nameof(SaveTime)); } 
        }
        public System.Windows.Input.ICommand OnSave { get; set; }

        DateTime? saveTime;
        public DateTime? DelTime { 
            get { return delTime; }
            set { delTime = value; RaisePropertyChange(nameof(DelTime)); } 
        }
        public System.Windows.Input.ICommand OnWinningDataDel { get; set; }
        public System.Windows.Input.ICommand OnAllDataDel { get; set; }
        public System.Windows.Input.ICommand OnGoUpdate { get; set; }

        DateTime? delTime;

        public DateTime? BackUpTime {
            get { return backUpTime; }
            set { backUpTime = value;RaisePropertyChange(nameof(BackUpTime)); } 
        }

        public SysDataViewModel()
        {
            // The fields are set directly here, so no change notification is raised during
            // construction.
            backUpTime = CurrentUser.BackupTime;

            //顯示刪除上次兌獎的時間
            delTime = CurrentUser.BackupDeleteTime;

            //顯示上次還原的時間
            saveTime = CurrentUser.BackupRestoreTime;

            OnWinningDataDel = new DelayCommand(() =>
            {
                // Navigates by the view model's type name rather than by passing an instance.
                NavigateAsync(nameof(DeleteDataViewModel));
            });
            //刪除裝置上所有手動輸入的發票資料
            OnAllDataDel = new DelayCommand(async obj =>
            {
                // Nothing is deleted unless the awaited ShowConfirm result is true.
                if (await ShowConfirm("", "將刪除裝置上所有手動輸入的發票資料，請確認是否要刪除。", "確認", "取消"))
                {
                    //刪除裝置上所有手動輸入的發票資料
                    var res = await ServiceContext.InvoiceService.DeleteAllInvoiceDataByUser(CurrentUser);
                    // When CheckResult rejects the response, neither DelTime nor CurrentUser
                    // changes and no success alert is shown.
                    if (!CheckResult(res, true))
                    {
                        return;
                    }
                    //上次刪除兌獎的時間
                    DelTime = res.Result;
                    CurrentUser.BackupDeleteTime = DelTime;
                    //刪除成功
                    ShowAlert("刪除成功");
                }
            });
            //備份
            OnBackUp = new DelayCommand(async obj =>
            {

                var res = await ServiceContext.CommonService.Backup(CurrentUser);
                if (!CheckResult(res, true))
                {
                    return;
                }
                //備份時間
                BackUpTime = res.Result;
                CurrentUser.BackupTime = BackUpTime;
                //備份成功
                ShowAlert("備份成功");

            });

            //跳轉店頭
            OnGoUpdate = new DelayCommand(async () =>
            {
                var res = await ServiceContext.CommonService.GetAppVersion();
                if (CheckResult(res, true))
                {
                    // A null result opens nothing. Otherwise the store URL goes through
                    // ConvertToVersionCheckInfo and then the Uri constructor, which throws
                    // UriFormatException if the resulting text is not an absolute URI.
                    if (res.Result != null)
                    {
                        await Microsoft.Maui.ApplicationModel.Launcher.TryOpenAsync(new Uri(ServiceContext.CommonService.ConvertToVersionCheckInfo(res.Result.StoreUrl).StoreUrl));
                    }
                }
            });

            //還原
            OnSave = new DelayCommand(async () =>
            {
                // Restore follows the backup pattern: the returned time updates SaveTime and
                // CurrentUser.BackupRestoreTime, and a failed check leaves both unchanged.
                var res = await ServiceContext.CommonService.RestoreBackup(CurrentUser);
                if (CheckResult(res, true))
                {
                    SaveTime = res.Result;
                    CurrentUser.BackupRestoreTime = SaveTime;
                    ShowAlert("還原成功");
                }
            });
        }
        public override void OnAppearing()
        {
            base.OnAppearing();
        }
        public override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
