namespace CYBERIO.Invoice.App;

/// <summary>
/// 應用程式設定: the server's base URL, the request timeout (ms), the local database file and its key.
/// Each can be set by an environment variable (CYBERIO_API_URL, CYBERIO_API_TIMEOUT, CYBERIO_DB_PATH, CYBERIO_DB_KEY),
/// so a start or a test points the app at the server stand-in and a file of its own.
/// </summary>
public static class ConstantParameter
{
    public static string ApiUrl => Setting("CYBERIO_API_URL") ?? "http://127.0.0.1:5080/";

    public static int ApiTimeout => int.TryParse(Setting("CYBERIO_API_TIMEOUT"), out var timeout) ? timeout : 30000;

    public static string DbPath => Setting("CYBERIO_DB_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "invoice.db3");

    public static string DbKey => Setting("CYBERIO_DB_KEY") ?? "CYBERIOInvoice";

    static string Setting(string name)
    {
        var value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? null : value;
    }
}
