namespace CYBERIO.Invoice.App;

/// <summary>DatePicker (Android's renderer sizes its text).</summary>
public class TPDatePicker : DatePicker
{
}
