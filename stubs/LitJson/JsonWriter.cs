// Stands in for LitJson (the JSON library the game shipped as source; the first commit keeps only part of it,
// under src/LitJson/, whose ExporterFunc names this writer).
// The game writes no JSON: the type only.

public class JsonWriter
{
}
