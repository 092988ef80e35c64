namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// Marks whether a record is being created or an existing one changed.
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// 新增
        /// </summary>
        Add,
        /// <summary>
        /// 更新
        /// </summary>
        Update,
    }
}
