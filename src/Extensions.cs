/*
 * Extension helpers that parse separator-delimited text into int, float, enum and string-to-int
 * collections, write such a map back to text, test for and extract digit runs, convert strings
 * between GB2312, UTF-8 and Base64, turn a DateTime into Unix seconds and re-order a map by value.
 * ToDictionary reads the "key,value|" layout that ToFormatString writes. IAPInterface uses
 * GetNumeric to read coin counts out of product IDs. All members are static and share only the
 * epoch constant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Text.RegularExpressions;

public static class Extensions
{
    /// <summary>
    /// Unix epoch with Unspecified kind; ToUnixTimestamp subtracts it without any time-zone
    /// conversion.
    /// </summary>
    static readonly DateTime BaseTime = new DateTime(1970, 1, 1);

    public static int[] GetIntArray(this string str, char c=',')
    {
        // Spaces are removed from each segment, which is then parsed with the invariant culture,
        // so " 1, 2,3" gives [1, 2, 3]. An empty segment, such as the one after the trailing
        // separator in "1,2,", makes int.Parse throw FormatException.
        string[] ss = str.Split(c);
        int[] t = new int[ss.Length];
        int item = 0;
        for (int i = 0; i < ss.Length; i++)
        {
            item = int.Parse(ss[i].Replace(" ", string.Empty),CultureInfo.InvariantCulture);
            t[i] = item;
        }

        return t;
    }

    public static float[] GetFloatArray(this string str, char c = ',')
    {
        // Invariant parsing always reads '.' as the decimal point, whatever the device locale, so
        // "1.5, 2" gives [1.5, 2].
        string[] ss = str.Split(c);
        float[] t = new float[ss.Length];
        float item = 0;
        for (int i = 0; i < ss.Length; i++)
        {
            item = float.Parse(ss[i].Replace(" ", string.Empty), CultureInfo.InvariantCulture);
            t[i] = item;
        }

        return t;
    }

    /// <summary>
    /// 获取数组，传入枚举类型的类型参数
    /// </summary>
    public static T[] GetEnumArray<T>(this string str, char c=',') where T : struct
    {
        // Enum.Parse is case-sensitive here and accepts member names or numeric strings; an
        // unknown name throws ArgumentException.
        if (!typeof(T).IsEnum)
        {
            throw new Exception("类型参数不合法，当前泛型类的类型参数必须为枚举类型");
        }
        string[] array = str.Split(c);
        T[] t = new T[array.Length];
        string item = string.Empty;
        for (int i = 0; i < array.Length; i++)
        {
            item = array[i].Replace(" ", string.Empty);
            t[i] = (T)Enum.Parse(typeof(T), item);
        }

        return t;
    }

    public static Dictionary<string, int> ToDictionary(this string str)
    {
        Dictionary<string, int> map = new Dictionary<string, int>();
        // Reads the layout ToFormatString produces, so "a,1|b,2|" gives {a:1, b:2} and the empty
        // segment after the last '|' is skipped. A repeated key makes Add throw, and a segment
        // without a comma throws IndexOutOfRangeException.
        string[] array = str.Split('|');
        for (int i = 0; i < array.Length;i++ )
        {
            if (array[i] == string.Empty) continue;
            map.Add(array[i].Split(',')[0],int.Parse(array[i].Split(',')[1]));
        }
        return map;
    }

    public static string ToFormatString(this Dictionary<string, int> dic)
    {
        // Every pair is followed by '|', so a non-empty result always ends with it and an empty
        // dictionary yields an empty string.
        string str = string.Empty;
        foreach (var item in dic)
        {
            str += item.Key;
            str += ",";
            str += item.Value;
            str += "|";
        }
        return str;
    }

    /// <summary>  
    /// 判断字符串str是否是数字  
    /// </summary>  
    /// <param name="str">字符串</param>  
    /// <returns>true数字 false不是数字</returns>  
    public static bool IsNumeric(this string str)
    {
        if (str == null || str.Length == 0)    //验证这个参数是否为空  
            return false;                           //是，就返回False  
        // Non-ASCII characters encode as '?', so only the ASCII digits 48..57 pass: "123" is true,
        // while "-1", "1.5" and full-width digits are false.
        ASCIIEncoding ascii = new ASCIIEncoding();//new ASCIIEncoding 的实例  
        byte[] bytestr = ascii.GetBytes(str);         //把string类型的参数保存到数组里  

        foreach (byte c in bytestr)                   //遍历这个数组里的内容  
        {
            if (c < 48 || c > 57)                          //判断是否为数字  
            {
                return false;                              //不是，就返回False  
            }
        }
        return true;                                        //是，就返回True  
    }

    public static string GetNumeric(this string str, bool isbreak)
    {
        // With isbreak set, the first digit run is returned; otherwise all runs are joined, so
        // "a12b34" gives "12" or "1234". Input with no digits comes back unchanged rather than
        // empty.
        Regex r = new Regex(@"\d+");
        MatchCollection mc = r.Matches(str);
        if (mc.Count > 0)
        {
            Match[] mArr = mc.OfType<Match>().ToArray();
            StringBuilder s = new StringBuilder();
            foreach (Match item in mArr)
            {
                s.Append(item.Value);
                if (isbreak)
                {
                    return s.ToString();
                }
            }
            return s.ToString();
        }
        return str;
    }

    public static string GB2312ToUTF8(this string text)
    {
        System.Text.Encoding utf8, gb2312;
        // Characters that GB2312 cannot represent are replaced during GetBytes, and GetEncoding
        // throws if the runtime has no gb2312 code page.
        gb2312 = Encoding.GetEncoding("gb2312");
        utf8 = Encoding.GetEncoding("utf-8");
        byte[] gb = gb2312.GetBytes(text);
        gb = Encoding.Convert(gb2312, utf8, gb);
        return utf8.GetString(gb, 0, gb.Length);
    }

    public static string UTF8ToGB2312(this string text)
    {
        System.Text.Encoding utf8, gb2312;
        // This mirrors GB2312ToUTF8. The text is encoded as UTF-8, converted to GB2312 bytes and
        // decoded with GB2312, so characters outside GB2312 come back replaced.
        utf8 = Encoding.GetEncoding("utf-8");
        gb2312 = Encoding.GetEncoding("gb2312");
        byte[] utf = utf8.GetBytes(text);

        utf = Encoding.Convert(utf8, gb2312, utf);
        return gb2312.GetString(utf, 0, utf.Length);
    }

    public static string Base64Encode(this string plainText)
    {
        // The UTF-8 bytes are Base64-encoded, so "hi" becomes "aGk=". Base64Decode reverses this
        // and throws FormatException on malformed input.
        byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
        return System.Convert.ToBase64String(plainTextBytes);
    }

    public static string Base64Decode(this string base64EncodedData)
    {
        byte[] base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
        return System.Text.Encoding.UTF8.GetString(base64EncodedBytes,0, base64EncodedBytes.Length);
    }

    public static string UTF8ByteArrayToString(this byte[] characters)
    {
        // This UTF8Encoding does not throw on invalid bytes; they decode to replacement
        // characters.
        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
        return encoding.GetString(characters, 0, characters.Length);
    }

    public static byte[] StringToUTF8ByteArray(this string pXmlString)
    {
        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
        return encoding.GetBytes(pXmlString);
    }

    public static double ToUnixTimestamp(this DateTime d)
    {
        // Local times are converted to UTC first, and Utc or Unspecified values are taken as UTC.
        // A value 90 seconds past the epoch returns 90.0, and any fractional seconds are kept.
        return (d.Kind == DateTimeKind.Local ? d.ToUniversalTime() : d).Subtract(BaseTime).TotalSeconds;
    }

    public static Dictionary<string, int> OrderByDescending(this Dictionary<string, int> dic)
    {
        if (dic.Count > 0)
        {
            // List.Sort orders the pairs by value, largest first, and does not keep the order of
            // equal values; {a:1, b:5} is rebuilt with b inserted before a. An empty input is
            // returned as the same instance rather than a copy.
            List<KeyValuePair<string, int>> tempList = new List<KeyValuePair<string, int>>(dic);
            tempList.Sort(delegate(KeyValuePair<string, int> s1, KeyValuePair<string, int> s2)
            {
                return s2.Value.CompareTo(s1.Value);
            });

            return tempList.ToDictionary(item => item.Key, item => item.Value);
        }
        else
        {
            return dic;
        }
    }
}
