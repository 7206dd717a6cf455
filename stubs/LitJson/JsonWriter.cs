// Stands in for LitJson (the JSON library the game shipped as source; the first commit keeps only part of it,
// under src/Spell_Master/Spell_Master/Assets/Scripts/Server/LitJson/, whose ExporterFunc takes this writer).
// Writes JSON text through System.Text.Json's Utf8JsonWriter.

using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JsonWriter
{
    private MemoryStream stream;
    private Utf8JsonWriter writer;

    public JsonWriter ()
    {
        stream = new MemoryStream ();
        JsonWriterOptions options = new JsonWriterOptions ();
        options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
        options.SkipValidation = true;
        writer = new Utf8JsonWriter (stream, options);
    }

    public void WriteArrayStart ()
    {
        writer.WriteStartArray ();
    }

    public void WriteArrayEnd ()
    {
        writer.WriteEndArray ();
    }

    public void WriteObjectStart ()
    {
        writer.WriteStartObject ();
    }

    public void WriteObjectEnd ()
    {
        writer.WriteEndObject ();
    }

    public void WritePropertyName (string property_name)
    {
        writer.WritePropertyName (property_name);
    }

    public void Write (bool boolean)
    {
        writer.WriteBooleanValue (boolean);
    }

    public void Write (int number)
    {
        writer.WriteNumberValue (number);
    }

    public void Write (long number)
    {
        writer.WriteNumberValue (number);
    }

    public void Write (double number)
    {
        writer.WriteNumberValue (number);
    }

    public void Write (string str)
    {
        if (str == null)
            writer.WriteNullValue ();
        else
            writer.WriteStringValue (str);
    }

    public override string ToString ()
    {
        writer.Flush ();
        return Encoding.UTF8.GetString (stream.ToArray ());
    }
}
