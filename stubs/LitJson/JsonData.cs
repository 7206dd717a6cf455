// Stands in for LitJson (the JSON library the game shipped as source; the first commit keeps only part of it,
// under src/LitJson/).
// A JSON value: an object (by property name), an array (by index), a string, a number or a boolean.

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds one JSON value in the field its type names; an untyped instance becomes an object or an
/// array the first time it is used as one, and throws if it is then used as the other kind.
/// </summary>
public class JsonData : IJsonWrapper
{
    private IList<JsonData>               inst_array;
    private bool                          inst_boolean;
    private double                        inst_double;
    private int                           inst_int;
    private long                          inst_long;
    private IDictionary<string, JsonData> inst_object;
    private string                        inst_string;
    private JsonType                      type;

    #region Properties
    public bool IsInt     { get { return type == JsonType.Int; } }

    public int Count {
        get { return EnsureCollection ().Count; }
    }

    public ICollection<string> Keys {
        get { EnsureDictionary (); return inst_object.Keys; }
    }

    public JsonData this[string prop_name] {
        get {
            EnsureDictionary ();
            return inst_object[prop_name];
        }
        set {
            EnsureDictionary ();
            inst_object[prop_name] = value;
        }
    }

    public JsonData this[int index] {
        get {
            EnsureCollection ();
            if (type == JsonType.Array)
                return inst_array[index];
            int i = 0;
            // LitJson finds an object's Nth entry in a separate list kept in insertion order; this
            // stub counts through the Dictionary's enumeration instead.
            foreach (KeyValuePair<string, JsonData> entry in inst_object) {
                if (i == index)
                    return entry.Value;
                i++;
            }
            throw new ArgumentOutOfRangeException ("index");
        }
        set {
            // For an object this throws, where LitJson replaces the entry at that position.
            EnsureList ();
            inst_array[index] = value;
        }
    }
    #endregion

    #region Constructors
    public JsonData ()
    {
    }

    public JsonData (bool boolean)
    {
        type = JsonType.Boolean;
        inst_boolean = boolean;
    }

    public JsonData (double number)
    {
        type = JsonType.Double;
        inst_double = number;
    }

    public JsonData (int number)
    {
        type = JsonType.Int;
        inst_int = number;
    }

    public JsonData (long number)
    {
        type = JsonType.Long;
        inst_long = number;
    }

    public JsonData (string str)
    {
        type = JsonType.String;
        inst_string = str;
    }
    #endregion

    public static explicit operator string (JsonData data)
    {
        if (data.type != JsonType.String)
            throw new InvalidCastException ("Instance of JsonData doesn't hold a string");
        return data.inst_string;
    }

    #region IJsonWrapper
    public void SetJsonType (JsonType type)
    {
        if (this.type == type)
            return;

        switch (type) {
        case JsonType.Object:
            inst_object = new Dictionary<string, JsonData> ();
            break;
        case JsonType.Array:
            inst_array = new List<JsonData> ();
            break;
        case JsonType.String:
            inst_string = default (string);
            break;
        case JsonType.Int:
            inst_int = default (int);
            break;
        case JsonType.Long:
            inst_long = default (long);
            break;
        case JsonType.Double:
            inst_double = default (double);
            break;
        case JsonType.Boolean:
            inst_boolean = default (bool);
            break;
        }

        this.type = type;
    }

    public void SetBoolean (bool val) { type = JsonType.Boolean; inst_boolean = val; }
    public void SetDouble (double val) { type = JsonType.Double; inst_double = val; }
    public void SetInt (int val)       { type = JsonType.Int; inst_int = val; }
    public void SetLong (long val)     { type = JsonType.Long; inst_long = val; }
    public void SetString (string val) { type = JsonType.String; inst_string = val; }
    #endregion

    public int Add (object value)
    {
        EnsureList ();
        inst_array.Add (ToJsonData (value));
        return inst_array.Count - 1;
    }

    public override string ToString ()
    {
        switch (type) {
        case JsonType.Array:   return "JsonData array";
        case JsonType.Boolean: return inst_boolean.ToString ();
        case JsonType.Double:  return inst_double.ToString ();
        case JsonType.Int:     return inst_int.ToString ();
        case JsonType.Long:    return inst_long.ToString ();
        case JsonType.Object:  return "JsonData object";
        case JsonType.String:  return inst_string;
        }
        return "Uninitialized JsonData";
    }

    #region Private Methods
    private ICollection EnsureCollection ()
    {
        if (type == JsonType.Array)
            return (ICollection) inst_array;
        if (type == JsonType.Object)
            return (ICollection) inst_object;
        throw new InvalidOperationException ("The JsonData instance has to be initialized first");
    }

    private void EnsureDictionary ()
    {
        if (type == JsonType.Object)
            return;
        if (type != JsonType.None)
            throw new InvalidOperationException ("Instance of JsonData is not a dictionary");
        type = JsonType.Object;
        inst_object = new Dictionary<string, JsonData> ();
    }

    private void EnsureList ()
    {
        if (type == JsonType.Array)
            return;
        if (type != JsonType.None)
            throw new InvalidOperationException ("Instance of JsonData is not a list");
        type = JsonType.Array;
        inst_array = new List<JsonData> ();
    }

    private static JsonData ToJsonData (object obj)
    {
        if (obj == null)
            return null;
        if (obj is JsonData)
            return (JsonData) obj;
        if (obj is bool)
            return new JsonData ((bool) obj);
        if (obj is int)
            return new JsonData ((int) obj);
        if (obj is long)
            return new JsonData ((long) obj);
        if (obj is double)
            return new JsonData ((double) obj);
        if (obj is string)
            return new JsonData ((string) obj);
        throw new ArgumentException ("Unable to wrap the given object with JsonData");
    }

    #endregion

    #region ICollection, IList and IDictionary (the views that a cast to these interfaces sees)
    int ICollection.Count {
        get { return Count; }
    }

    bool ICollection.IsSynchronized {
        get { return EnsureCollection ().IsSynchronized; }
    }

    object ICollection.SyncRoot {
        get { return EnsureCollection ().SyncRoot; }
    }

    void ICollection.CopyTo (Array array, int index)
    {
        EnsureCollection ().CopyTo (array, index);
    }

    IEnumerator IEnumerable.GetEnumerator ()
    {
        return EnsureCollection ().GetEnumerator ();
    }

    bool IList.IsFixedSize { get { return false; } }
    bool IList.IsReadOnly  { get { return false; } }

    object IList.this[int index] {
        get { return this[index]; }
        set { this[index] = ToJsonData (value); }
    }

    int IList.Add (object value)
    {
        return Add (value);
    }

    void IList.Clear ()
    {
        EnsureList ();
        inst_array.Clear ();
    }

    /// <summary>
    /// This JsonData does not override Equals, so a wrapper that ToJsonData makes for a bool,
    /// number or string is compared by reference and never matches a stored item, where LitJson's
    /// JsonData compares type and value; IndexOf and Remove behave the same way.
    /// </summary>
    bool IList.Contains (object value)
    {
        EnsureList ();
        return inst_array.Contains (ToJsonData (value));
    }

    int IList.IndexOf (object value)
    {
        EnsureList ();
        return inst_array.IndexOf (ToJsonData (value));
    }

    void IList.Insert (int index, object value)
    {
        EnsureList ();
        inst_array.Insert (index, ToJsonData (value));
    }

    void IList.Remove (object value)
    {
        EnsureList ();
        inst_array.Remove (ToJsonData (value));
    }

    void IList.RemoveAt (int index)
    {
        EnsureList ();
        inst_array.RemoveAt (index);
    }

    bool IDictionary.IsFixedSize { get { return false; } }
    bool IDictionary.IsReadOnly  { get { return false; } }

    ICollection IDictionary.Keys {
        get { EnsureDictionary (); return (ICollection) inst_object.Keys; }
    }

    ICollection IDictionary.Values {
        get { EnsureDictionary (); return (ICollection) inst_object.Values; }
    }

    object IDictionary.this[object key] {
        get { return this[(string) key]; }
        set { this[(string) key] = ToJsonData (value); }
    }

    void IDictionary.Add (object key, object value)
    {
        EnsureDictionary ();
        inst_object.Add ((string) key, ToJsonData (value));
    }

    void IDictionary.Clear ()
    {
        EnsureDictionary ();
        inst_object.Clear ();
    }

    bool IDictionary.Contains (object key)
    {
        EnsureDictionary ();
        return inst_object.ContainsKey ((string) key);
    }

    IDictionaryEnumerator IDictionary.GetEnumerator ()
    {
        EnsureDictionary ();
        // Enumerates in Dictionary order rather than through LitJson's ordered enumerator.
        return ((IDictionary) inst_object).GetEnumerator ();
    }

    void IDictionary.Remove (object key)
    {
        EnsureDictionary ();
        inst_object.Remove ((string) key);
    }
    #endregion
}
