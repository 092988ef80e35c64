namespace CYBERIO.Invoice;

/// <summary>
/// Maps one CodeId to the text shown for it.
/// </summary>
public class SysCodeText
{
    /// <summary>
    /// 代碼ID
    /// </summary>
    public string CodeId { get; set; }
    /// <summary>
    /// 顯示的文字
    /// </summary>
    public string DbText { get; set; }
}
