// Stands in for LitJson (the JSON library the game shipped as source; the first commit keeps only part of it,
// under src/LitJson/, which names this interface in WrapperFactory).
// A JSON value that JsonMapper fills while it reads a text: a list when an array, a dictionary when an object.

using System.Collections;

public interface IJsonWrapper : IList, IDictionary
{
    void SetJsonType (JsonType type);

    void SetBoolean (bool val);
    void SetDouble (double val);
    void SetInt (int val);
    void SetLong (long val);
    void SetString (string val);
}
