namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// Sucess is spelled as it stands; other code matches on this name.
    /// </summary>
    public enum NFCStatus
    {
        /// <summary>
        /// NFC模組可正常使用
        /// </summary>
        Sucess,
        /// <summary>
        /// NFC模組被關閉
        /// </summary>
        Disabled,
        /// <summary>
        /// 裝置不支援NFC功能
        /// </summary>
        UnSupport,
    }
}
