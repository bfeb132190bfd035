/*
 * Formats seconds as minutes:seconds with two decimals; for example, 125.456 rounds to 125.46 and
 * becomes "2:05.46".
 */
using UnityEngine;

public class FloatToTimeString {
    public static string Convert(float num)
    {
        string returnable;
        num = Mathf.Round(num * 100) / 100;
        float seconds = num % 60;
        returnable = (int)num / 60 + ":";

        if(seconds < 10)
        {
            returnable += "0";
        }

        returnable += seconds.ToString("0.00");

        return returnable;
    }
}
