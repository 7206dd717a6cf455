// Stands in for LitJson (the JSON library the game shipped as source; the first commit keeps only part of it,
// under src/Spell_Master/Spell_Master/Assets/Scripts/Server/LitJson/, which names this interface in WrapperFactory).
// A JSON value that JsonMapper fills while it reads a text: a list when an array, a dictionary when an object.

using System.Collections;

public interface IJsonWrapper : IList, IDictionary
{
    bool IsArray   { get; }
    bool IsBoolean { get; }
    bool IsDouble  { get; }
    bool IsInt     { get; }
    bool IsLong    { get; }
    bool IsObject  { get; }
    bool IsString  { get; }

    JsonType GetJsonType ();
    void SetJsonType (JsonType type);

    void SetBoolean (bool val);
    void SetDouble (double val);
    void SetInt (int val);
    void SetLong (long val);
    void SetString (string val);

    string ToJson ();
    void ToJson (JsonWriter writer);
}
