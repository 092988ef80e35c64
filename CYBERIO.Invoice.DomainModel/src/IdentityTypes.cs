namespace CYBERIO.Invoice;

/// <summary>
/// 身分類別
/// </summary>
public enum IdentityTypes
{
    /// <summary>
    /// 本國人
    /// </summary>
    Local = 1,
    /// <summary>
    /// 外國人
    /// </summary>
    Foreign = 2,
}
