// Stands in for LitJson (the JSON library the game shipped as source; the first commit keeps only part of it,
// under src/LitJson/). The parsing is handed to System.Text.Json;
// the values are built through the first commit's WrapperFactory into IJsonWrapper (JsonData).

using System.Text.Json;

/// <summary>
/// Parses the text with System.Text.Json, then turns each element into a wrapper made by the
/// factory.
/// </summary>
public class JsonMapper
{
    public static JsonData ToObject (string json)
    {
        return (JsonData) ToWrapper (delegate { return new JsonData (); }, json);
    }

    public static IJsonWrapper ToWrapper (WrapperFactory factory, string json)
    {
        // System.Text.Json rejects comments and single-quoted strings, which LitJson's reader
        // accepts by default, and throws its own JsonException rather than LitJson's.
        using (JsonDocument document = JsonDocument.Parse (json)) {
            return ReadValue (factory, document.RootElement);
        }
    }

    private static IJsonWrapper ReadValue (WrapperFactory factory, JsonElement element)
    {
        if (element.ValueKind == JsonValueKind.Null || element.ValueKind == JsonValueKind.Undefined)
            return null;

        IJsonWrapper instance = factory ();

        switch (element.ValueKind) {
        case JsonValueKind.String:
            instance.SetString (element.GetString ());
            break;

        case JsonValueKind.Number:
            int n_int;
            long n_long;
            if (element.TryGetInt32 (out n_int))
                instance.SetInt (n_int);
            else if (element.TryGetInt64 (out n_long))
                instance.SetLong (n_long);
            else
                instance.SetDouble (element.GetDouble ());
            break;

        case JsonValueKind.True:
            instance.SetBoolean (true);
            break;

        case JsonValueKind.False:
            instance.SetBoolean (false);
            break;

        case JsonValueKind.Array:
            instance.SetJsonType (JsonType.Array);
            foreach (JsonElement item in element.EnumerateArray ())
                ((System.Collections.IList) instance).Add (ReadValue (factory, item));
            break;

        case JsonValueKind.Object:
            instance.SetJsonType (JsonType.Object);
            foreach (JsonProperty property in element.EnumerateObject ())
                ((System.Collections.IDictionary) instance)[property.Name] = ReadValue (factory, property.Value);
            break;
        }

        return instance;
    }
}
