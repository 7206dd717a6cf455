using System;
using System.Globalization;

/// <summary>
/// Checks a Chinese resident identity card number (GB 11643-1999): 18 characters, the first 17 digits,
/// a real birth date (yyyyMMdd) at characters 7-14, and the last character the ISO 7064 MOD 11-2 check
/// digit of the first 17 (0-9 or X).
/// </summary>
public static class IDCardNumberVerifier
{
    private static readonly int[] Weights = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
    private const string CheckCodes = "10X98765432";

    public static bool isIDCardNumValid(string IDCardNum)
    {
        if (string.IsNullOrEmpty(IDCardNum))
            return false;
        string Num = IDCardNum.Trim().ToUpper();
        if (Num.Length != 18)
            return false;

        int Sum = 0;
        for (int i = 0; i < 17; i++)
        {
            if (Num[i] < '0' || Num[i] > '9')
                return false;
            Sum += (Num[i] - '0') * Weights[i];
        }

        DateTime Birthday;
        if (!DateTime.TryParseExact(Num.Substring(6, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out Birthday))
            return false;
        if (Birthday.Year < 1900 || Birthday > DateTime.Today)
            return false;

        return Num[17] == CheckCodes[Sum % 11];
    }
}
