namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// Keys for values kept in system storage and for messages and push topics.
    /// </summary>
    public static class SystemKey
    {
        /// <summary>
        /// 有無最新通知Key
        /// </summary>
        public static readonly string NotifyNew = "NotifyNew";

        /// <summary>
        /// TOPIC ALL
        /// </summary>
        public static readonly string PushTopicAll = "all";

        /// <summary>
        /// TOPIC Award
        /// </summary>
        public static readonly string PushTopicAward = "award";

        /// <summary>
        /// 重刷功能畫面
        /// </summary>
        public static readonly string ReloadMenu = "ReloadMenu";

        /// <summary>
        /// 客服中心
        /// </summary>
        public static readonly string CustomerService = "CustomerService";
    }
}
