/*
 * Backs data up to and restores it from Google Drive on Android, and opens Chrome or its store
 * page. Backup and Restore both first run GoogleAuth, which signs in with Google Sign-In and
 * exchanges the returned server auth code for an access token through the user service. That token
 * is passed to BackupToGoogleDrive before its backup or restore method runs. The sign-in result
 * Intent is awaited through MainActivity.OnGoolgeAuth, a TaskCompletionSource that GoogleAuth
 * replaces before waiting on it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.ApplicationModel;
using Android.Content;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common.Apis;
using Android.Gms.Extensions;

namespace CYBERIO.Invoice.App.Droid
{
    public class BackupService : IBackupService
    {
        public static readonly int Google_Dreve_Request = 888;
        Intent intent;

        GoogleApiClient _googleApiClient;

        /// <summary>
        /// Requests the Drive app-data scope and a server auth code for the Android client id, and
        /// signs out first so an earlier sign-in is dropped before the intent starts with request
        /// code 9527. A ReturnCode other than "0000" from the token exchange throws
        /// BusinessException with an empty message.
        /// </summary>
        private async Task<string> GoogleAuth()
        {
            GoogleSignInOptions gso = new GoogleSignInOptions.Builder(GoogleSignInOptions.DefaultSignIn)
            .RequestScopes(new Scope(Google.Apis.Drive.v3.DriveService.Scope.DriveAppdata))
            .RequestServerAuthCode(GoogleDriveSetting.AndroidClientId).Build();

            var googleClient = GoogleSignIn.GetClient(Platform.CurrentActivity, gso);
            await googleClient.SignOutAsync();
            var intent = googleClient.SignInIntent;
            Platform.CurrentActivity.StartActivityForResult(intent, 9527);
            MainActivity.OnGoolgeAuth = new TaskCompletionSource<Intent>();
            // The received Intent is turned into a GoogleSignInAccount, of which only
            // ServerAuthCode is used.
            var homeIdToken = await GoogleSignIn.GetSignedInAccountFromIntent(await MainActivity.OnGoolgeAuth.Task).AsAsync<GoogleSignInAccount>();
            var code = homeIdToken.ServerAuthCode;
            var response = await ServiceContext.UserService.GetAccessToken(code);
            if (response.ReturnCode != "0000")
            {
                throw new BusinessException(string.Empty);
            }

            return response.Result.AccessToken;
        }

        /// <summary>
        /// The token from GoogleAuth goes to RunOauth before DriveBackup runs; a failed sign-in or
        /// token exchange throws before any Drive call.
        /// </summary>
        public async Task Backup(BackupData value, UserInfo user)
        {
            var googleService = new BackupToGoogleDrive();
            var accessToken = await GoogleAuth();
            await googleService.RunOauth(accessToken);
            await googleService.DriveBackup(value);
        }

        public async Task DeleteBackupData(UserInfo user)
        {

        }

        /// <summary>
        /// Same sign-in sequence as Backup, then returns whatever DriveRestore reads.
        /// </summary>
        public async Task<BackupData> Restore(UserInfo user)
        {
            var googleService = new BackupToGoogleDrive();
            var accessToken = await GoogleAuth();
            await googleService.RunOauth(accessToken);

            return await googleService.DriveRestore();
        }

        public void OpenChrome()
        {
            OpenAppOrStore("comgooglechrome://");
        }

        /// <summary>
        /// Maps the key passed to OpenAppOrStore to an Android package id; Chrome's is the only
        /// entry.
        /// </summary>
        private readonly Dictionary<string, string> _storesMapping = new Dictionary<string, string>
        {
            { "comgooglechrome://", "com.android.chrome" }
        };

        private void OpenAppOrStore(string packageName)
        {
            var context = Android.App.Application.Context;

            var packageManager = context.PackageManager;
            if (packageManager == null) return;
            if (!_storesMapping.TryGetValue(packageName, out var id)) return;
            var installed = IsAppInstalled(id);

            try
            {
                if (installed)
                {
                    intent = packageManager.GetLaunchIntentForPackage(id);
                }
                else
                {
                    intent = new Intent(Intent.ActionView);
                    intent.SetData(Android.Net.Uri.Parse("market://details?id=" + id));
                }
                intent.AddFlags(ActivityFlags.NewTask);
                context.StartActivity(intent);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// GetPackageInfo throws NameNotFoundException for a package that is not installed, so
        /// reaching return true means the package exists.
        /// </summary>
        public bool IsAppInstalled(string packageName)
        {
            var context = Android.App.Application.Context;

            var packageManager = context.PackageManager;
            if (packageManager == null) return false;

            try
            {
                packageManager.GetPackageInfo(packageName, Android.Content.PM.PackageInfoFlags.Activities);
                return true;
            }
            catch (Android.Content.PM.PackageManager.NameNotFoundException e)
            {
                return false;
            }
        }
    }
}
