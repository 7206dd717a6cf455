/*
 * Static helpers for checking player-entered text. LoadNmaeText fills the shared FilterString list
 * from a text file in the data path's UI folder, one word per line, and HaveFilterWord searches a
 * name for any loaded word. The other two methods check allowed characters and UTF-8 byte length.
 * HaveFilterWord finds nothing until LoadNmaeText has run.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using System.IO;

public class CheckString
{


    public static List<string> FilterString = new List<string>();

    // Get the Real Word From the File
    public static void LoadNmaeText(string FileName)
    {
        //FileName is FilterWord
        string LoadPath = Application.dataPath + "/UI/";
        // Reads the whole file into one string; a missing file throws here.
        TextReader tr = new StreamReader(LoadPath + FileName + ".txt");
        string str = tr.ReadToEnd();
        string SaveUp = string.Empty;
        for (int i = 0; i < str.Length; i++)
        {
            char ch = (char)str[i];
            //如果是结束符,回到左边界,继续下一行
            if (ch == '\r' || ch == '\n')
            {
                // Both '\r' and '\n' end a word, so Windows line endings produce an extra empty
                // entry that the RemoveAll below discards.
                FilterString.Add(SaveUp);
                SaveUp = string.Empty;
            }
            else if (ch == '\n')
            {
                continue;
            }
            else
            {
                SaveUp += ch;
            }

        }
        // Keeps a final word that has no trailing newline.
        if (SaveUp != string.Empty)
        {
            FilterString.Add(SaveUp);
        }
        //去掉处于空位的下标
        FilterString.RemoveAll(s => s == string.Empty);

    }

    /// <summary>
    /// verify the string type (0-9 && a-z && A-Z)
    /// </summary>
    /// <param name="str"></param>
    public static bool CheckInputStringType(string str)
    {
        //Check The Input String (0-9  A-Z  a-z)
        int ASCIIResult;

        foreach (char charStr in str)
        {
            ASCIIResult = charStr;
            // Accepts only ASCII digits (48-57), upper case (65-90) and lower case (97-122). For
            // example, "ab_1" fails at '_' (95). An empty string passes.
            if (ASCIIResult < 48
                ||
                (ASCIIResult > 57 && ASCIIResult < 65)
                ||
                (ASCIIResult > 90 && ASCIIResult < 97)
                ||
                ASCIIResult > 122)
            {
                Debug.Log("Type Wrong");
                return false;
            }
        }
        return true;

    }
    /// <summary>
    /// Check the FilterWord
    /// </summary>
    public static bool HaveFilterWord(string name)
    {
        bool ret = false;
        foreach (string FilterName in FilterString)
        {
            // This is a substring match: with "bad" loaded, "notbad123" is rejected. Empty words
            // must not reach the list, because Contains("") is always true.
            if (name.Contains(FilterName))
            {
                ret = true;
                break;
            }
        }
        return ret;
    }
    /// <summary>
    /// Check String's Length
    /// </summary>
    /// <param name="MinLength"></param>
    /// <param name="Maxlength"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool CheckStringLength(int MinLength, int Maxlength, string value)
    {
        //Get value's Length
        byte[] encodedStringLength;
        // Length is measured in UTF-8 bytes, so "ab" counts 2 and one CJK character counts 3.
        if (Encoding.Default == Encoding.UTF8)
        {
            encodedStringLength = Encoding.Default.GetBytes(value);
        }
        else
        {
            byte[] encodedString = Encoding.Default.GetBytes(value);
            encodedStringLength = Encoding.Convert(Encoding.Default, Encoding.UTF8, encodedString);
        }
        // Both bounds are inclusive: with 4 and 12, five bytes pass and 13 fail.
        if (encodedStringLength.Length >= MinLength && encodedStringLength.Length <= Maxlength)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
