// Stand-in for Unity's engine: RuntimePlatform, SystemLanguage, ScreenOrientation and KeyCode, with Unity's values.
namespace UnityEngine
{
    /// <summary>
    /// Only two members, at Unity's values; Unity's enum defines many more platforms.
    /// </summary>
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
        Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
        Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum ScreenOrientation
    {
        Portrait = 1, LandscapeLeft = 3
    }

    public enum KeyCode
    {
        Escape = 27,
        Z = 122
    }
}
