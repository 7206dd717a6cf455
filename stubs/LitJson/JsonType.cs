// Stands in for LitJson (the JSON library the game shipped as source; the first commit keeps only part of it,
// under src/LitJson/). Global namespace, as those files are.

public enum JsonType
{
    None,

    Object,
    Array,
    String,
    Int,
    Long,
    Double,
    Boolean
}
