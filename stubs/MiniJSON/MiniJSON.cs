// Stand-in for the MiniJSON class that comes with ShareSDK: jsonEncode, handed on to System.Text.Json.
using System;
using System.Text.Json;

public class MiniJSON
{
    /// <summary>Hashtables and dictionaries become objects, lists arrays; null when it can't be written.</summary>
    public static string jsonEncode(object json)
    {
        try { return JsonSerializer.Serialize(json); }
        catch (NotSupportedException) { return null; }
    }
}
