// Stand-in for the UniClipboard plugin (global namespace), the device clipboard: kept in memory.
public static class UniClipboard
{
    static string text = "";

    public static void SetText(string value) { text = value ?? ""; }
    public static string GetText() { return text; }
}
