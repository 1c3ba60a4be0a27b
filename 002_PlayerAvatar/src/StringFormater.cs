/*
 * Static text helpers that pull a numeric id out of arbitrary text, group thousands with spaces,
 * and turn second counts into short labels or clock-style strings.
 */
using System.Linq;
using System.Globalization;

public class StringFormater
{
    /// <summary>
    /// Digits are kept before zeros are trimmed, so "a007b" gives "7"; input with no digits, or
    /// only zeros, gives an empty string.
    /// </summary>
    public static string FormatStringToId(string input)
    {
        return RemoveZerosFromBegining(RemoveNonDigitCharacters(input));
    }

    public static string RemoveNonDigitCharacters(string stringToConvert)
    {
        return new string(stringToConvert.Where(c => char.IsDigit(c)).ToArray());
    }

    public static string RemoveZerosFromBegining(string stringToConvert)
    {
        return stringToConvert.TrimStart('0');
    }

    public static string NumberTousandSpaces(int number)
    {
        // Format "n" with no decimals and a space separator, so 1234567 becomes "1 234 567".
        return number.ToString("n", new NumberFormatInfo { NumberGroupSeparator = " ", NumberDecimalDigits = 0 });
    }

    /// <summary>
    /// Same grouping for floats, rounded to a whole number, so 1234.6 gives "1 235".
    /// </summary>
    public static string NumberTousandSpaces(float number)
    {
        return number.ToString("n", new NumberFormatInfo { NumberGroupSeparator = " ", NumberDecimalDigits = 0 });
    }

    /// <summary>
    /// Keeps only the two largest units: 3725 gives "1h 2min" with seconds dropped, 725 gives
    /// "12min", 125 gives "2min 5s" and 45 gives "45s".
    /// </summary>
    public static string FormatSeconds(int timeInSeconds)
    {
        string response = "";

        int hours = timeInSeconds / 3600;
        timeInSeconds -= (hours * 3600);

        int minutes = timeInSeconds / 60;
        timeInSeconds -= (minutes * 60);

        int seconds = timeInSeconds;

        if (hours > 0)
        {
            response = hours + "h " + minutes + "min";
        }
        else if (minutes >= 10)
        {
            response = minutes + "min";
        }
        else if (minutes < 10 && minutes > 0)
        {
            response = minutes + "min " + seconds + "s";
        }
        else if (minutes == 0)
        {
            response = seconds + "s";
        }

        return response;
    }

    /// <summary>
    /// Clock style m:ss, or h:mm:ss when hours are present, so 3725 gives "1:02:05" and 65 gives
    /// "1:05"; minutes are zero-padded only after an hour field.
    /// </summary>
    public static string FormatSecondsToCompleteTime(int timeInSeconds)
    {
        string response = "";

        int hours = timeInSeconds / 3600;
        timeInSeconds -= (hours * 3600);

        int minutes = timeInSeconds / 60;
        timeInSeconds -= (minutes * 60);

        // A negative remainder is clamped so the seconds field never goes below zero.
        int seconds = UnityEngine.Mathf.Max(0,timeInSeconds);

        string hoursString = hours.ToString();
        string minutesString = minutes.ToString();

        if(hours > 0 && minutes < 10)
        {
            minutesString = "0" + minutes.ToString();
        }

        string secondsString = seconds.ToString();

        if (seconds< 10)
        {
            secondsString = "0" + seconds.ToString();
        }

        if (hours > 0)
        {
            response = response + hoursString + ":";
        }

        response = response + minutesString + ":" + secondsString;

        return response;
    }
}
