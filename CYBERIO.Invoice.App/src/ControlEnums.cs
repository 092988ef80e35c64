namespace CYBERIO.Invoice.App;

/// <summary>輸入框動作類型 (ActionEntry's keyboard action).</summary>
public enum EntryActionType
{
    Default,
    Search
}

/// <summary>可取消輸入框外觀.</summary>
public enum ShowType
{
    None,
    UnderLine
}

/// <summary>TPStackLayout 外框類型.</summary>
public enum TPStackLayoutType
{
    Default,
    Rectangle,
    RoundedRect,
    Circle
}

/// <summary>日期顯示: None as Format, TW as the Minguo year (year - 1911).</summary>
public enum TWEntryDatePickerShowType
{
    None,
    TW
}
