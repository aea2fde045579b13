using Garroren.Utility;

public static class NumberExtension
{
    /// <summary>
    /// int 객체를 단위 표시(k, m, g ...)하여 문자열 반환
    /// </summary>
    /// <param name="value">변환 대상 객체</param>
    public static string ToMetric(this int value, string format = "")
    {
        // The default format here is "", unlike Number's "#.##", so 1234 gives "1.234K" instead of
        // "1.23K".
        return Number.ToMetric(value, format);
    }
    /// <summary>
    /// float 객체를 단위 표시(k, m, g ...)하여 문자열 반환
    /// </summary>
    /// <param name="value">변환 대상 객체</param>
    public static string ToMetric(this float value, string format = "")
    {
        return Number.ToMetric(value, format);
    }
    /// <summary>
    /// double 객체를 단위 표시(k, m, g ...)하여 문자열 반환
    /// </summary>
    /// <param name="value">변환 대상 객체</param>
    public static string ToMetric(this double value, string format = "")
    {
        return Number.ToMetric(value, format);
    }
}
