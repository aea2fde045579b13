using UnityEngine;

namespace Garroren.Utility {

    /// <summary>
    /// 사용자 언어 정보를 담는 클래스
    /// </summary>
    [System.Serializable]
    public class LocaleInfo {
        /// <summary>
        /// 표시 언어
        /// </summary>
        public string DisplayLanguage;
        /// <summary>
        /// 언어 코드 (ko, en ...)
        /// </summary>
        public string LanguageCode;
        /// <summary>
        /// 국가 코드 (KR, US ...)
        /// </summary>
        public string CountryCode;
        /// <summary>
        /// 언어 코드 + 국가 코드 (ko_KR, en_US ...
        /// </summary>
        public string FullCode;

        /// <summary>
        /// Chinese keeps the region, e.g. "zh_CN" vs "zh_TW", so regional variants stay distinct.
        /// Every other language returns only its code, e.g. "en".
        /// </summary>
        public override string ToString() {
            if(LanguageCode.Equals("zh")) {
                return FullCode;
            }
            return LanguageCode;
        }
        /// <summary>
        /// 언어 이름 반환
        /// </summary>
        public string GetLanguageName() {
            // Only Korean and English have names; any other code gives an empty string.
            if (LanguageCode.Equals("ko")) {
                return "Korean";
            } else
            if (LanguageCode.Equals("en")) {
                return "English";
            } else
            return string.Empty;
        }
    }

    /// <summary>
    /// 사용자 Locale 관련 정보
    /// </summary>
    public class Locale
    {
        /// <summary>
        /// 사용중인 모바일 단말기 언어 코드를 반환합니다.
        /// </summary>
        public static LocaleInfo GetCurrentLocale() {
            LocaleInfo localeInfo = new LocaleInfo();
            // The editor and every non-Android platform report a fixed Korean locale instead of
            // the device setting.
            if (Application.isEditor || Application.platform != RuntimePlatform.Android) {
                localeInfo.DisplayLanguage = "PC Language";
                localeInfo.LanguageCode = "ko";
                localeInfo.CountryCode = "KR";
                localeInfo.FullCode = "ko_KR";
            } else {
                AndroidJavaClass localeClass = new AndroidJavaClass("java/util/Locale");

                AndroidJavaObject defaultLocale = localeClass.CallStatic<AndroidJavaObject>("getDefault");

                localeInfo.DisplayLanguage = defaultLocale.Call<string>("getDisplayLanguage");
                localeInfo.LanguageCode = defaultLocale.Call<string>("getLanguage");
                localeInfo.CountryCode = defaultLocale.Call<string>("getCountry");
                // Java Locale.toString gives the underscore form, e.g. "en_US".
                localeInfo.FullCode = defaultLocale.Call<string>("toString");

                // Releases the Java references held through JNI.
                defaultLocale.Dispose();
                localeClass.Dispose();
            }
            return localeInfo;
        }
    }
}
