/*
 * Reports the platform name and the installed package's version, and downloads and hands over a
 * new APK for installation. RunUpdate fetches the package with a WebClient while a horizontal
 * progress dialog shows the percentage, writes the bytes to the public Downloads folder, and opens
 * the system installer only when IsSignedLikeInstalledApp finds the same package name and signing
 * certificates as the running app. Its task completes with false on a download error, a write
 * failure, a signature mismatch or the dialog's cancel button, and with true once the installer
 * activity has been started.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.ApplicationModel;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Widget;
using CYBERIO.Invoice.App;

namespace CYBERIO.Invoice.App.Droid
{
    public class AppVersionService : IAppVersion, IAppService
    {
        /// <summary>
        /// Delegates to a fresh DeviceService, so both services report the same OS string.
        /// </summary>
        public string GetOS()
        {
            return new DeviceService().GetOS();
        }

        /// <summary>
        /// Reads this app's own package info; VersionName and the numeric VersionCode, turned into
        /// a string, go into VersionInfo.
        /// </summary>
        public VersionInfo GetVersionInfo()
        {
            var context = Android.App.Application.Context;
            var appInfo = context.PackageManager.GetPackageInfo(context.PackageName, 0);
            return new VersionInfo(appInfo.VersionName, appInfo.VersionCode.ToString());
        }
        public string GetVersionNumber()
        {
            return GetVersionInfo().VersionNumber;
        }

        /// <summary>
        /// Handlers are attached before DownloadDataAsync starts, so no progress or completion
        /// event is missed; true only means the installer screen was started, not that installation
        /// finished.
        /// </summary>
        public Task<bool> RunUpdate()
        {
            var task = new TaskCompletionSource<bool>();
            var webClient = new System.Net.WebClient();
            var progressDialog = new ProgressDialog(Platform.CurrentActivity);
            webClient.DownloadProgressChanged += (sender, e) =>
            {
                // ProgressPercentage runs from 0 to 100, matching Max = 100 set below, so it maps
                // straight onto the bar.
                var receive = e.ProgressPercentage;
                progressDialog.Progress = receive;
            };
            webClient.DownloadDataCompleted += (sender, e) =>
            {
                progressDialog.Hide();
                // An error on an uncancelled download yields false. A cancelled download passes
                // both checks and does nothing here, because the cancel button has already
                // completed the task.
                if (!e.Cancelled && e.Error != null)
                {
                    task.TrySetResult(false);
                    return;
                }
                if (!e.Cancelled)
                {
                    // A fixed name, so each update overwrites the previous download in the
                    // Downloads folder.
                    var fileName = "invoice.apk";
                    var path = Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(
                                       Android.OS.Environment.DirectoryDownloads).AbsolutePath, fileName);

                    try
                    {
                        File.WriteAllBytes(path, e.Result);
                    }
                    catch (Exception)
                    {
                        task.TrySetResult(false);
                        return;
                    }

                    // A download that is not the same package signed by the same certificates is
                    // deleted and refused before any installer opens.
                    if (!IsSignedLikeInstalledApp(path))
                    {
                        File.Delete(path);
                        task.TrySetResult(false);
                        return;
                    }

                    // Android 7 and newer refuse a file:// URI; the package is handed on as a content:// URI
                    // of MAUI Essentials' file provider, with read permission granted to the installer.
                    var context = Platform.CurrentActivity;
                    var uri = AndroidX.Core.Content.FileProvider.GetUriForFile(context, context.PackageName + ".fileProvider", new Java.IO.File(path));
                    Intent intent = new Intent(Intent.ActionView);
                    intent.SetDataAndType(uri, "application/vnd.android.package-archive");
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission);

                    Platform.CurrentActivity.StartActivity(intent);
                    task.SetResult(true);
                }
            };
            progressDialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
            progressDialog.SetTitle("檔案更新");
            progressDialog.SetMessage("下載新版本中，請等待...");
            progressDialog.SetCancelable(false);
            progressDialog.SetCanceledOnTouchOutside(false);
            // Cancel stops the download and completes the task with false; WebClient then raises
            // DownloadDataCompleted with Cancelled true, which the handler above leaves alone, so
            // the task is not set twice.
            progressDialog.SetButton("取消", (sender, e) =>
            {
                webClient.CancelAsync();
                progressDialog.Hide();
                task.SetResult(false);
            });
            progressDialog.Max = 100;
            progressDialog.Show();

            var url = "http://downloads.example/home/getapk";

            webClient.DownloadDataAsync(new System.Uri(url));

            return task.Task;
        }

        /// <summary>
        /// Compares signing certificates as sets of Base64 strings, so order and duplicates do not
        /// matter: installed {A, B} and archive {B, A} match, while archive {A} or {A, B, C} does
        /// not. A missing package manager, an unreadable archive, another package name or an empty
        /// signature list returns false.
        /// </summary>
        private static bool IsSignedLikeInstalledApp(string archivePath)
        {
            var context = Android.App.Application.Context;
            var packageManager = context.PackageManager;
            if (packageManager == null) return false;

            var archiveInfo = packageManager.GetPackageArchiveInfo(archivePath, Android.Content.PM.PackageInfoFlags.Signatures);
            if (archiveInfo == null || archiveInfo.PackageName != context.PackageName
                || archiveInfo.Signatures == null || archiveInfo.Signatures.Count == 0)
            {
                return false;
            }

            var installedInfo = packageManager.GetPackageInfo(context.PackageName, Android.Content.PM.PackageInfoFlags.Signatures);
            if (installedInfo?.Signatures == null || installedInfo.Signatures.Count == 0)
            {
                return false;
            }

            var installed = new HashSet<string>(installedInfo.Signatures.Select(s => Convert.ToBase64String(s.ToByteArray())));
            var archive = new HashSet<string>(archiveInfo.Signatures.Select(s => Convert.ToBase64String(s.ToByteArray())));
            return installed.SetEquals(archive);
        }
    }
}
