/*
 * Backs up and restores a user's BackupData to the Google Drive app-data folder as one
 * AES256-encrypted JSON file. RunOauth must run first, since it builds the DriveService that both
 * DriveBackup and DriveRestore use. Both operations find the backup by BackupFileName, which the
 * constructor derives from the current user's mobile barcode. Backup deletes earlier copies,
 * uploads the new one and then asks the server to record the backup time; restore downloads,
 * decrypts and deserializes. Outcomes are reported as strings on the GoogleDriveBackup messenger
 * channel, and failures are logged and rethrown as BusinessException.
 */
using CYBERIO.Invoice.Security;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v3;
using Google.Apis.Drive.v3.Data;
using Google.Apis.Http;
using Google.Apis.Services;
using Google.Apis.Upload;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace CYBERIO.Invoice.ViewModel
{
    public class BackupToGoogleDrive : BaseViewModel
    {
        

        public string Scope { get; set; }

        public string Action { get; set; }

        public DriveService DriveService { get; set; }

        public string BackupFileName { get; set; }

        public BackupToGoogleDrive()
        {
            Scope = GoogleDriveSetting.GoogleDriveScope ?? "";
            // Base64 of the UTF-8 barcode gives a distinct file name per barcode; for example,
            // barcode "ab" gives invoice_YWI=.backup.
            var base64String = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(CurrentUser.MobileBarcode));
            BackupFileName = $"invoice_{base64String}.backup";
        }

        public async Task RunOauth(string accessToken)
        {
            // Scoping to DriveAppdata matches the appDataFolder space that both operations list
            // and write to.
            var credential = GoogleCredential.FromAccessToken(accessToken)
                .CreateScoped(new[] { DriveService.Scope.DriveAppdata });

            DriveService = new DriveService(new BaseClientService.Initializer()
            {
                HttpClientInitializer = credential,
                ApplicationName = GoogleDriveSetting.AppName

            });
        }

        public async Task DriveBackup(BackupData backupObject)
        {
            try
            {
                // Every existing file with this name is deleted before uploading, so a later
                // restore finds only the newest backup rather than choosing among copies.
                var listRequest = DriveService.Files.List();
                listRequest.Spaces = "appDataFolder";
                var backupFiles = from f in listRequest.Execute().Files where f.Name == BackupFileName select f;
                if (backupFiles != null)
                {
                    foreach (var file in backupFiles)
                    {
                        DriveService.Files.Delete(file.Id).Execute();
                    }
                }

                var body = new Google.Apis.Drive.v3.Data.File();
                body.Name = BackupFileName;
                body.Description = "For Invoice App Backup File";
                body.MimeType = "text/plain";
                body.Parents = new List<string>() { "appDataFolder" };

                // The serialized JSON is encrypted with the shared key and turned into bytes with
                // Encoding.Default; DriveRestore must use the same key and encoding to read it
                // back.
                var fileText = AES256.EncryptString(JsonConvert.SerializeObject(backupObject), GoogleDriveSetting.CryptoKey);   
                var byteArray = Encoding.Default.GetBytes(fileText);
                using (var stream = new MemoryStream(byteArray))
                {
                    var uploadRequest = DriveService.Files.Create(body, stream, "text/plain");
                    // Upload runs synchronously; any status other than Completed throws the
                    // upload's own exception, or a generic one if it has none.
                    var uploadProgress = uploadRequest.Upload();
                    if (uploadProgress.Status != UploadStatus.Completed)
                    {
                        throw uploadProgress.Exception ?? new Exception("Upload failed");
                    }
                    
                    // The server's backup time is stored on CurrentUser only when CheckResult
                    // accepts the response, and only then is the success message sent.
                    var response = await ServiceContext.CommonService.UpdataBackupTime(CurrentUser);
                    if (CheckResult(response,true))
                    {
                        CurrentUser.BackupTime = response.Result;
                        CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Send("備份成功", "GoogleDriveBackup");
                    }
                }
            }
            catch (Exception e)
            {
                // The exception text goes to the messenger channel and the log; the rethrown
                // BusinessException has an empty message.
                CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Send("備份失敗："+e.Message, "GoogleDriveBackup");
                ServiceContext.UserService.AddLog(ChangeToLog(e));
                throw new BusinessException("");               
            }
        }

        public async Task<BackupData> DriveRestore() { 
            try
            {               
                var listRequest = DriveService.Files.List();
                listRequest.Spaces = "appDataFolder";
                var backupFiles = from f in listRequest.Execute().Files where f.Name == BackupFileName select f;
                // This BusinessException is itself caught by the catch below, so two messages are
                // sent and the caller receives the general restore-failure exception.
                if (backupFiles == null || !backupFiles.Any())
                {
                    CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Send("沒有備份檔案可使用", "GoogleDriveBackup");
                    throw new BusinessException("沒有備份檔案可使用");
                }
                
                // If several files share the name, the first one in the listing is used.
                var backupFile = backupFiles.FirstOrDefault();
                using (var ms = new MemoryStream())
                {
                    DriveService.Files.Get(backupFile.Id).Download(ms);
                    // Download leaves the stream positioned at its end, so it is rewound before
                    // reading.
                    ms.Position = 0;
                     using (var sr = new StreamReader(ms, Encoding.Default))
                        {

                            var contentText = await sr.ReadToEndAsync();
                            // This reverses the backup steps: the text is decrypted with the same
                            // key, then deserialized on a thread-pool task.
                            var json = AES256.DecryptString(contentText, GoogleDriveSetting.CryptoKey);
                            return await Task.Run(() => JsonConvert.DeserializeObject<BackupData>(json));
                        }                    
                }
            }
            catch (Exception e)
            {
                CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Send("還原失敗 ;" + e.Message, "GoogleDriveBackup");
                ServiceContext.UserService.AddLog(ChangeToLog(e));
                throw new BusinessException("還原失敗");

            }
        }
        
        
    }
}
