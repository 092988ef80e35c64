namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// Settings for Google sign-in and app-data storage on Google Drive, used by Android OAuth.
    /// </summary>
    public static class GoogleDriveSetting
    {
        #region const string
        /// <summary>
        /// App名稱
        /// </summary>
        public static string AppName = "CYBERIOInvoiceApp";

        /// <summary>
        /// App User
        /// </summary>
        public static string AppUser = "InvoiceAppUser";

        /// <summary>
        /// 加解密的Key
        /// </summary>
        public static string CryptoKey = "<CRYPTO_KEY>";

        /// <summary>
        /// GCP Android OAuth 用戶端ID
        /// </summary>
        public static string AndroidClientId = "<ANDROID_CLIENT_ID>";

        /// <summary>
        /// 取得授權範圍
        /// </summary>
        public static string UserInfoScope = "https://www.googleapis.com/auth/userinfo.email";
        /// <summary>
        /// 授權URL
        /// </summary>
        public static string AuthorizeUrl = "https://accounts.google.com/o/oauth2/auth";
        /// <summary>
        /// 取得權杖
        /// </summary>
        public static string AccessTokenUrl = "https://www.googleapis.com/oauth2/v4/token";
        /// <summary>
        /// GOOGLE USERINFO URL
        /// </summary>
        public static string UserInfoUrl = "https://www.googleapis.com/oauth2/v2/userinfo";

        /// <summary>
        /// Google Drive存取範圍
        /// </summary>
        public static string GoogleDriveScope = "https://www.googleapis.com/auth/drive.appdata";

        /// <summary>
        /// Android重新導向URL
        /// </summary>
        public static string AndroidRedirectUrl = "app.example:/oauth2redirect";
        #endregion
    }
}
