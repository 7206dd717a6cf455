/*
 * SplitCSV reads the text once, tracking two flags: InQuotes, which makes every character literal,
 * and RowHasText, which decides whether a line becomes a row. Field and Fields are reused for
 * every row, and EndRow flushes them and resets both.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// CSV text splitter used by every table loader: one row per non-empty line, fields split on commas,
/// a field in double quotes may hold commas, line breaks and doubled quotes ("").
/// </summary>
public static class CSVUtil
{
    public static string[][] SplitCSV(string Src)
    {
        List<string[]> Rows = new List<string[]>();
        if (string.IsNullOrEmpty(Src))
            return Rows.ToArray();

        List<string> Fields = new List<string>();
        StringBuilder Field = new StringBuilder();
        bool InQuotes = false;
        bool RowHasText = false;
        int i = 0;
        // A leading U+FEFF byte order mark is skipped so it does not end up inside the first
        // field.
        if (Src[0] == '\uFEFF')
            i = 1;

        for (; i < Src.Length; i++)
        {
            char c = Src[i];
            if (InQuotes)
            {
                if (c == '"')
                {
                    // A doubled quote inside quotes adds one quote and skips the second, so "a""b"
                    // yields a"b.
                    if (i + 1 < Src.Length && Src[i + 1] == '"')
                    {
                        Field.Append('"');
                        i++;
                    }
                    else
                    {
                        InQuotes = false;
                    }
                }
                else
                {
                    Field.Append(c);
                }
                continue;
            }

            if (c == '"')
            {
                // A quote can open quoted mode in the middle of a field and the earlier text is
                // kept, so ab"c,d" reads as the single field abc,d.
                InQuotes = true;
                RowHasText = true;
            }
            else if (c == ',')
            {
                Fields.Add(Field.ToString());
                Field.Length = 0;
                RowHasText = true;
            }
            else if (c == '\r' || c == '\n')
            {
                // \r\n ends a single row rather than two, and a lone \r or \n also ends a row.
                if (c == '\r' && i + 1 < Src.Length && Src[i + 1] == '\n')
                    i++;
                EndRow(Rows, Fields, Field, RowHasText);
                RowHasText = false;
            }
            else
            {
                Field.Append(c);
                RowHasText = true;
            }
        }
        // This flushes the last row when the text has no trailing line break.
        EndRow(Rows, Fields, Field, RowHasText);

        return Rows.ToArray();
    }

    // a line with no text at all is not a row
    private static void EndRow(List<string[]> Rows, List<string> Fields, StringBuilder Field, bool RowHasText)
    {
        // A line holding only "," becomes a row of two empty fields, while a blank line adds
        // nothing.
        if (RowHasText)
        {
            Fields.Add(Field.ToString());
            Rows.Add(Fields.ToArray());
        }
        Fields.Clear();
        Field.Length = 0;
    }
}
