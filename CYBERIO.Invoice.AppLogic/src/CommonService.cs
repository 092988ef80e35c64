/*
 * Exposes app-level operations as awaitable calls that return Response wrappers. Server lookups go
 * through commonRepository; device-local settings, backup timestamps and the cached version go
 * through localCommonRepository; remote backup upload, download and deletion go through
 * backupService. Most methods run a synchronous repository call inside Task.Run and turn any
 * exception into an error response, so callers inspect the Response instead of catching. Backup,
 * DeleteBackup and RestoreBackup take a timestamp first, do the remote step, and write the local
 * timestamp only after it completes, so a failed remote step leaves the recorded time unchanged.
 * CheckAppVersion combines both repositories, using the cached version within ten minutes of the
 * last check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CYBERIO.Invoice
{
    public class CommonService : BaseService
    {
        /// <summary>
        /// Server-side source for terms, bank list, about page, navigation, parameters, code texts
        /// and the latest app version.
        /// </summary>
        private ICommonRepository commonRepository;
        /// <summary>
        /// Device-local key/value store, which also holds backup data, backup, restore and delete
        /// timestamps, and the cached app version with its last check time.
        /// </summary>
        ILocalCommonRepository localCommonRepository;
        /// <summary>
        /// Uploads, downloads and deletes the remote backup copy for a user.
        /// </summary>
        IBackupService backupService;

        public CommonService(ICommonRepository commonRepository, ILocalCommonRepository localCommonRepository, IBackupService backupService)
        {
            this.commonRepository = commonRepository;
            this.localCommonRepository = localCommonRepository;
            this.backupService = backupService;
        }

        /// <summary>
        /// The repository already returns a Response, so it is passed through unchanged and only
        /// thrown exceptions are converted; the other pass-through lookups follow the same pattern.
        /// </summary>
        public async Task<Response<TermsItem>> GetServiceTerm()
        {
            try
            {
                return await Task.Run(() => commonRepository.GetServiceTerm());
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<TermsItem>(ex);
            }
        }

        public async Task<Response<List<AwardBankItem>>> GetBankID()
        {
            try
            {
                return await Task.Run(() => commonRepository.GetBankID());
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<List<AwardBankItem>>(ex);
            }
        }

        /// <summary>
        /// Converts the stored string to T with Convert.ChangeType; for example, a stored "5" with
        /// T as int yields 5. A missing key returns defaultValue. A value that cannot be converted
        /// (such as "abc" as int) throws inside the task and comes back as an error response, not
        /// the default.
        /// </summary>
        public async Task<Response<T>> GetSystemValue<T>(string key, T defaultValue)
        {
            try
            {
                return await Task.Run(() =>
                 {
                     var result = localCommonRepository.GetSystem(key);
                     if (result != null)
                     {
                         T resultValue = (T)Convert.ChangeType(result, typeof(T));
                         return CreateSucessResponse(resultValue);
                     }
                     else
                     {
                         return CreateSucessResponse(defaultValue);
                     }
                 });
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<T>(ex);
            }

        }

        /// <summary>
        /// Stores the ToString() text of value, which GetSystemValue later converts back; a null
        /// value throws here and is returned as an error response.
        /// </summary>
        public async Task<Response> SetSystemValue(string key, object value)
        {
            try
            {
                return await Task.Run(() =>
                {
                    localCommonRepository.SetValue(key, value.ToString());
                    return CreateSucessResponse();
                });
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }

        }

        public async Task<Response<AboutAPPItem>> GetAboutApp(AboutAPPReq req)
        {
            try
            {
                return await Task.Run(() => commonRepository.GetAboutApp(req));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<AboutAPPItem>(ex);
            }
        }

        public async Task<Response<List<IntroduceItem>>> GetAppNavigation()
        {
            try
            {
                return await Task.Run(() => commonRepository.GetAppNavigation());
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<List<IntroduceItem>>(ex);
            }
        }

        /// <summary>
        /// Uploads the local backup snapshot for user and records when it happened, using one
        /// timestamp for both the uploaded data and the local record.
        /// </summary>
        public async Task<Response<DateTime>> Backup(UserInfo user)
        {
            try
            {
                DateTime bkTime = DateTime.Now;
                BackupData data = await Task.Run(() => localCommonRepository.GetBackupData());
                // Stamped before the upload so the remote copy already carries the backup time.
                data.User.BackupTime = bkTime;
                await backupService.Backup(data, user);


                // Reached only if the upload finished without throwing; a failed or cancelled
                // upload leaves the local backup time as it was.
                await Task.Run(() => localCommonRepository.UpdateBackupTime(data.User, bkTime));
                return CreateSucessResponse(bkTime);
            }
            catch (TaskCanceledException)
            {
                return CreateCancelResponse<DateTime>();
            }
            catch (BusinessException)
            {
                // Business failures get a fixed user-facing message instead of the exception text.
                return CreateFailResponse<DateTime>("備份失敗");
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<DateTime>(ex);
            }
        }

        /// <summary>
        /// Delegates to backupService without a try/catch, so unlike the other members, exceptions
        /// are not turned into a Response.
        /// </summary>
        public async void OpenChrome()
        {
            backupService.OpenChrome();
        }

        /// <summary>
        /// Returns the same snapshot that Backup uploads, without sending it anywhere.
        /// </summary>
        public async Task<Response<BackupData>> GetLocalBackupData(UserInfo user)
        {
            try
            {
                BackupData backupData = await Task.Run(() => localCommonRepository.GetBackupData());
                return CreateSucessResponse(backupData);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<BackupData>(ex);
            }
        }

        /// <summary>
        /// Marks user as backed up now without uploading anything, and returns that time.
        /// </summary>
        public async Task<Response<DateTime>> UpdataBackupTime(UserInfo user)
        {
            try
            {
                DateTime bkTime = DateTime.Now;
                await Task.Run(() => localCommonRepository.UpdateBackupTime(user, bkTime));
                return CreateSucessResponse(bkTime);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<DateTime>(ex);
            }
        }

        /// <summary>
        /// The delete and the time record share one task, so if the delete throws, no deletion time
        /// is recorded.
        /// </summary>
        public async Task<Response<DateTime>> DeleteUserInvoiceData(UserInfo user)
        {
            try
            {
                DateTime deleteTime = DateTime.Now;
                await Task.Run(() =>
                {
                    localCommonRepository.DeleteUserInvoiceData();
                    localCommonRepository.UpdateBackupDeleteTime(user, deleteTime);
                });

                return CreateSucessResponse(deleteTime);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<DateTime>(ex);
            }
        }

        /// <summary>
        /// The remote backup is deleted first; the local delete time is written only if that
        /// succeeds.
        /// </summary>
        public async Task<Response<DateTime>> DeleteBackup(UserInfo user)
        {
            try
            {
                DateTime deleteTime = DateTime.Now;
                await backupService.DeleteBackupData(user);
                await Task.Run(() => localCommonRepository.UpdateBackupDeleteTime(user, deleteTime));
                return CreateSucessResponse(deleteTime);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<DateTime>(ex);
            }
        }

        /// <summary>
        /// Downloads the backup for user and replaces local data with it. The restore is keyed by
        /// the user stored inside the backup, while the restore time is recorded against the user
        /// passed in. Unlike Backup, a BusinessException's own message is passed back.
        /// </summary>
        public async Task<Response<DateTime>> RestoreBackup(UserInfo user)
        {
            try
            {
                DateTime restoreTime = DateTime.Now;
                BackupData data = await backupService.Restore(user);
                await Task.Run(() =>
                {
                    localCommonRepository.RestoreBackup(data.User, data);
                    localCommonRepository.UpdateBackupRestoreTime(user, restoreTime);
                });
                return CreateSucessResponse(restoreTime);
            }
            catch (TaskCanceledException)
            {
                return CreateCancelResponse<DateTime>();
            }
            catch (BusinessException ex)
            {
                return CreateFailResponse<DateTime>(ex.Message);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<DateTime>(ex);
            }
        }

        /// <summary>
        /// Restores from data the caller already holds, so no download happens, and user is used
        /// for both the restore and the timestamp. Any exception is returned as a cancel response.
        /// </summary>
        public async Task<Response<DateTime>> RestoreGoogleDriveFile(BackupData backupData, UserInfo user)
        {
            try
            {
                DateTime restoreTime = DateTime.Now;

                await Task.Run(() =>
                {
                    localCommonRepository.RestoreBackup(user, backupData);
                    localCommonRepository.UpdateBackupRestoreTime(user, restoreTime);
                });

                return CreateSucessResponse(restoreTime);
            }
            catch (Exception ex)
            {
                return CreateCancelResponse<DateTime>();
            }
        }

        /// <summary>
        /// Parses a JSON version payload; CheckAppVersion uses it when the server sends the version
        /// in Info instead of Result.
        /// </summary>
        public VersionCheckInfo ConvertToVersionCheckInfo(string json)
        {
            return JsonConvert.DeserializeObject<VersionCheckInfo>(json);
        }

        /// <summary>
        /// Reads the cached version record without contacting the server.
        /// </summary>
        public async Task<Response<VersionCheckInfo>> GetAppVersion()
        {
            try
            {
                return await Task.Run(() =>
                {
                    VersionCheckInfo versionCheckInfo = localCommonRepository.GetAppVersion();
                    return CreateSucessResponse(versionCheckInfo);
                });
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<VersionCheckInfo>(ex);
            }
        }

        /// <summary>
        /// Decides whether the app must update. Outside startup, a last check at most 10 minutes
        /// old means the cached record is compared locally; otherwise the server is asked and its
        /// answer is cached.
        /// </summary>
        public async Task<Response<VersionCheckInfo>> CheckAppVersion(bool isStart, string currentVer)
        {
            try
            {
                return await Task.Run(() =>
                {
                    DateTime? lastCheckTime = localCommonRepository.GetLastCheckTime();
                    // Setting isStart forces a server check, and so does a missing last check
                    // time.
                    if (!isStart && lastCheckTime != null && (DateTime.Now - lastCheckTime.Value).TotalMinutes <= 10)
                    {
                        VersionCheckInfo data = localCommonRepository.GetAppVersion();

                        // Only the part after the last dot is compared. For current "1.2.15"
                        // against cached "1.3.17", 15 is compared with 17, giving a fail with
                        // CODE_APPVERMISS that carries the message and store URL. Equal parts give
                        // success. A lower cached part, a null version or a non-numeric part
                        // (Int32.Parse throws and the outer catch handles it) ends as an error
                        // response.
                        string appCurrentVer = currentVer?.Split('.').LastOrDefault();
                        string versionNum = data.VersionNumber?.Split('.').LastOrDefault();

                        if (appCurrentVer != null && versionNum != null)
                        {
                            if (Int32.Parse(versionNum) > Int32.Parse(appCurrentVer))
                            {
                                return CreateFailResponse<VersionCheckInfo>(new Response()
                                {
                                    Message = data.Message,
                                    Info = data.StoreUrl,
                                    ReturnCode = ReturnCodes.CODE_APPVERMISS
                                });
                            }
                            else if (Int32.Parse(versionNum) == Int32.Parse(appCurrentVer))
                                return CreateSucessResponse(data);
                        }

                        return CreateErrorResponse<VersionCheckInfo>(new Exception("Version Check Error"));
                    }

                    // Server path, taken at startup, with no stored check time, or once more than
                    // 10 minutes have passed.
                    Response<VersionCheckInfo> resp = commonRepository.GetAppVersion();

                    // The server may put the version in Result, or as JSON in Info. In the second
                    // case, Info is parsed for VersionNumber and also kept as StoreUrl. Either
                    // form is cached for the local path above to read through GetAppVersion.
                    if (resp.Result != null || resp.Info != null)
                    {
                        VersionCheckInfo data = resp.Result != null
                            ? resp.Result
                            : new VersionCheckInfo()
                            {
                                Message = resp.Message,
                                StoreUrl = resp.Info,
                                VersionNumber = ConvertToVersionCheckInfo(resp.Info).VersionNumber
                            };

                        localCommonRepository.UpdateAppVersion(data);
                    }

                    // A non-null CheckResult replaces the server response; otherwise the response
                    // is returned as received, after caching.
                    var checkResult = CheckResult<VersionCheckInfo>(resp);

                    if (checkResult != null)
                        return checkResult;

                    return resp;
                });
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<VersionCheckInfo>(ex);
            }
        }

        public async Task<Response<GetParameterResp>> GetParameter(GetParameterReq req)
        {
            try
            {
                return await Task.Run(() => commonRepository.GetParameter(req));
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<GetParameterResp>(ex);
            }
        }

        /// <summary>
        /// The repository call is not wrapped in Task.Run, so it runs on the caller's thread;
        /// exceptions still become an error response.
        /// </summary>
        public async Task<Response> ResetAppVerUpdateTime()
        {
            try
            {
                localCommonRepository.ResetAppVersionUpdateTime();
                return CreateSucessResponse();
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }

        public async Task<Response<List<SysCodeText>>> GetSysCodeText()
        {
            try
            {
                return await Task.Run(() => commonRepository.GetSysCodeText());
            }
            catch (Exception ex)
            {
                return CreateErrorResponse<List<SysCodeText>>(ex);
            }
        }

        /// <summary>
        /// Shares the key/value store with SetSystemValue, but runs synchronously with no exception
        /// handling, and echoes the stored value back.
        /// </summary>
        public string SetCustomerService(string key, string value)
        {
            localCommonRepository.SetValue(key, value);
            return value;
        }

        /// <summary>
        /// Returns the raw stored string with no default substitution; GetSystemValue is the
        /// variant that supplies a default.
        /// </summary>
        public string GetCustomerService(string key)
        {
            return localCommonRepository.GetSystem(key);
        }
    }
}
