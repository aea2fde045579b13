// Stand-in for Unity's engine: Analytics, SystemInfo and the Java bridge (answers java/util/Locale from the machine's culture).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        // Logs "Analytics <event> {key: value, ...}".
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string values = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + ": " + p.Value));
            Debug.Log("Analytics " + customEventName + " {" + values + "}");
            // Always Ok, as nothing is sent; Unity's result can report failures such as disabled
            // analytics or exceeded limits.
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine
{
    public static class SystemInfo
    {
        /// <summary>
        /// A fixed text; Unity reports the system the player actually runs on.
        /// </summary>
        public static string operatingSystem => "Android OS 14 / API-34";
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        readonly CultureInfo culture; // set on a java/util/Locale object

        public AndroidJavaObject(string className, params object[] args) { this.className = className.Replace('.', '/'); }
        AndroidJavaObject(CultureInfo culture) : this("java/util/Locale") { this.culture = culture; }

        public T Call<T>(string methodName, params object[] args)
        {
            // Only a Locale made by CallStatic getDefault answers calls; any other object gives
            // default, where Unity calls into Java.
            if (culture == null) return default(T);
            string language = culture.TwoLetterISOLanguageName;
            string country = culture.IsNeutralCulture || culture.Name.Length == 0 ? "" : new RegionInfo(culture.Name).TwoLetterISORegionName;
            object result = methodName switch
            {
                "getLanguage" => language,
                "getCountry" => country,
                "getDisplayLanguage" => CultureInfo.GetCultureInfo(language).NativeName,
                "toString" => country.Length > 0 ? language + "_" + country : language,
                _ => null
            };
            return result is T t ? t : default(T);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == "java/util/Locale" && methodName == "getDefault" && typeof(T) == typeof(AndroidJavaObject))
            {
                // A machine without a culture reports en_US, as Java does.
                CultureInfo c = CultureInfo.CurrentCulture;
                if (c.Name.Length == 0) c = CultureInfo.GetCultureInfo("en-US");
                return (T)(object)new AndroidJavaObject(c);
            }
            return default(T);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
