using System;

public static class StringExtension
{
    /// <summary>
    /// 첫글자를 대문자로 변환하여 반환
    /// </summary>
    public static string ToFirstUpper(this string value)
    {
        // Empty strings return unchanged; the uppercase follows the current culture.
        return value.Length > 0 ? char.ToUpper(value[0]) + value.Substring(1) : value;
    }
}
