/*
 * Fills one person's card with localized text once, in Awake. Each language flag that is true adds
 * that language's name to a list, in the fixed order English, Filipino, Spanish, Chinese, Malay,
 * Thai, French, Japanese, German. GetLanguageName writes each name in the device's system
 * language. The names are comma-joined and placed inside an orange rich-text color tag.
 * Application.systemLanguage picks the surrounding sentence and the origin label, and outside
 * Korean isFemale picks the pronoun. Both methods read the same system language, so the labels and
 * the language names always match.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ixrera
{
    // 인물별 설정
    public class Supporter : MonoBehaviour
    {
        public Image imgPicture;            // 인물 사진
        public Text txtName;                // 이름
        public Text txtFrom;                // 출신
        public Text txtLanguage;            // 지원언어

        /// <summary>
        /// Shown as it stands after the localized origin label; it is never translated, so it reads
        /// the same on every device.
        /// </summary>
        public string strFrom;              // 출신

        /// <summary>
        /// Chooses the pronoun in every non-Korean sentence; the Korean sentence has no pronoun, so
        /// there this flag has no effect.
        /// </summary>
        public bool isFemale;               // 성별 여부
        /// <summary>
        /// Each flag is tied in Awake to a fixed code from 0 to 8 for GetLanguageName. The order of
        /// the if-chain there sets the order of the joined list.
        /// </summary>
        public bool english;                // 영어
        public bool filipino;               // 필리핀어
        public bool spanish;                // 스페인어
        public bool chinese;                // 중국어
        public bool malay;                  // 말레이시아어
        public bool thai;                   // 태국어
        public bool french;                 // 프랑스어
        public bool japanese;               // 일본어
        public bool german;                 // 독일어

        /// <summary>
        /// Runs once, when the object is loaded, so later changes to the flags, txtName or the
        /// system language do not refresh the text. txtFrom and txtLanguage must be assigned in the
        /// inspector.
        /// </summary>
        private void Awake()
        {
            List<string> supportLanguages = new List<string>();

            // The code passed here must match the branch for the same language in GetLanguageName.
            // A code outside 0 to 8 returns an empty string that is still added, which leaves an
            // empty item between commas.
            if (english) supportLanguages.Add(GetLanguageName(0));
            if (filipino) supportLanguages.Add(GetLanguageName(1));
            if (spanish) supportLanguages.Add(GetLanguageName(2));
            if (chinese) supportLanguages.Add(GetLanguageName(3));
            if (malay) supportLanguages.Add(GetLanguageName(4));
            if (thai) supportLanguages.Add(GetLanguageName(5));
            if (french) supportLanguages.Add(GetLanguageName(6));
            if (japanese) supportLanguages.Add(GetLanguageName(7));
            if (german) supportLanguages.Add(GetLanguageName(8));

            // Join uses a bare comma with no space, so english and thai on an English device give
            // "English,Thai". With no flag set, supportText is empty and the sentence ends with an
            // empty orange tag.
            string supportText = string.Join(",", supportLanguages.ToArray());

            // Only Korean, French, German, Japanese, Spanish, Simplified and Traditional Chinese,
            // Indonesian and Thai have their own text. Every other system language, for example
            // Portuguese, plain SystemLanguage.Chinese or Unknown, falls through to the English
            // branch.
            SystemLanguage language = Application.systemLanguage;
            if (language == SystemLanguage.Korean)
            {
                txtFrom.text = string.Format("출신 : {0}", strFrom);
                // The Korean form takes its subject from txtName.text as it stands when Awake
                // runs, so the name must already be set in the scene.
                txtLanguage.text = string.Format("{0}는\n<color='ORANGE'>{1}</color>를 지원합니다.", txtName.text, supportText);
            }
            else if (language == SystemLanguage.French)
            {
                txtFrom.text = string.Format("De : {0}", strFrom);
                // The French, German, Japanese, Spanish, Chinese, Indonesian and Thai branches
                // share this shape: a localized origin label, then a gendered sentence, a line
                // break and the orange list.
                if(isFemale) txtLanguage.text = string.Format("Elle nous soutient \n<color='ORANGE'>{0}</color>", supportText);
                else txtLanguage.text = string.Format("Il nous soutient \n<color='ORANGE'>{0}</color>", supportText);
            }
            else if (language == SystemLanguage.German)
            {
                txtFrom.text = string.Format("Von : {0}", strFrom);
                if (isFemale) txtLanguage.text = string.Format("Sie unterstützt uns \n<color='ORANGE'>{0}</color>", supportText);
                else txtLanguage.text = string.Format("Er unterstützt uns \n<color='ORANGE'>{0}</color>", supportText);
            }
            else if (language == SystemLanguage.Japanese)
            {
                txtFrom.text = string.Format("送信者 : {0}", strFrom);
                if (isFemale) txtLanguage.text = string.Format("彼女は私たちをサポートしています \n<color='ORANGE'>{0}</color>", supportText);
                else txtLanguage.text = string.Format("彼は私たちを支援してくれる \n<color='ORANGE'>{0}</color>", supportText);
            }
            else if (language == SystemLanguage.Spanish)
            {
                txtFrom.text = string.Format("De : {0}", strFrom);
                if (isFemale) txtLanguage.text = string.Format("Ella nos apoya \n<color='ORANGE'>{0}</color>", supportText);
                else txtLanguage.text = string.Format("Él nos apoya \n<color='ORANGE'>{0}</color>", supportText);
            }
            else if (language == SystemLanguage.ChineseSimplified)
            {
                txtFrom.text = string.Format("来自 : {0}", strFrom);
                if (isFemale) txtLanguage.text = string.Format("她支持我们 \n<color='ORANGE'>{0}</color>", supportText);
                else txtLanguage.text = string.Format("他支持我们 \n<color='ORANGE'>{0}</color>", supportText);
            }
            else if (language == SystemLanguage.ChineseTraditional)
            {
                txtFrom.text = string.Format("從 : {0}", strFrom);
                if (isFemale) txtLanguage.text = string.Format("她支持我們 \n<color='ORANGE'>{0}</color>", supportText);
                else txtLanguage.text = string.Format("他支持我們 \n<color='ORANGE'>{0}</color>", supportText);
            }
            else if (language == SystemLanguage.Indonesian)
            {
                txtFrom.text = string.Format("Dari : {0}", strFrom);
                if (isFemale) txtLanguage.text = string.Format("Ia mendukung kami \n<color='ORANGE'>{0}</color>", supportText);
                else txtLanguage.text = string.Format("Dia mendukung kami \n<color='ORANGE'>{0}</color>", supportText);
            }
            else if (language == SystemLanguage.Thai)
            {
                txtFrom.text = string.Format("จาก : {0}", strFrom);
                if (isFemale) txtLanguage.text = string.Format("เธอสนับสนุนเรา \n<color='ORANGE'>{0}</color>", supportText);
                else txtLanguage.text = string.Format("เขาสนับสนุนเรา \n<color='ORANGE'>{0}</color>", supportText);
            }
            else
            {
                // Fallback for every system language without a branch above; it is the only branch
                // that writes an English sentence.
                txtFrom.text = string.Format("From : {0}", strFrom);
                if (isFemale) txtLanguage.text = string.Format("She supports us \n<color='ORANGE'>{0}</color>", supportText);
                else txtLanguage.text = string.Format("He supports us \n<color='ORANGE'>{0}</color>", supportText);
            }
        }

        /// <summary>
        /// Maps a code to the name of one language, written in the device's system language. The
        /// outer branch picks the language by code (0 English, 1 Filipino, 2 Spanish, 3 Chinese, 4
        /// Malay, 5 Thai, 6 French, 7 Japanese, 8 German). The inner chain picks the spelling by
        /// Application.systemLanguage and ends with the English name. For example, code 6 gives
        /// "Französisch" on a German device and "French" on a Portuguese one.
        /// </summary>
        string GetLanguageName(int code)
        {
            // Read again on every call instead of being passed in from Awake. It gives the same
            // value, so the names always match the sentence language chosen there.
            SystemLanguage language = Application.systemLanguage;
            if (code == 0)
            {
                // Each inner chain covers the same nine system languages as Awake, so a device in
                // any other language gets English names inside an English sentence.
                if (language == SystemLanguage.Korean) return "영어";
                else if (language == SystemLanguage.French) return "anglais";
                else if (language == SystemLanguage.German) return "Englisch";
                else if (language == SystemLanguage.Japanese) return "英語";
                else if (language == SystemLanguage.Spanish) return "Inglés";
                else if (language == SystemLanguage.ChineseSimplified) return "英语";
                else if (language == SystemLanguage.ChineseTraditional) return "英文";
                else if (language == SystemLanguage.Indonesian) return "Inggris";
                else if (language == SystemLanguage.Thai) return "อังกฤษ";
                // Reached for every system language not listed above.
                return "English";
            }
            else if (code == 1)
            {
                // Code 1 is requested when filipino is true.
                if (language == SystemLanguage.Korean) return "따갈로그어";
                else if (language == SystemLanguage.French) return "filipino";
                else if (language == SystemLanguage.German) return "Filipino";
                else if (language == SystemLanguage.Japanese) return "フィリピン語";
                else if (language == SystemLanguage.Spanish) return "Filipino";
                else if (language == SystemLanguage.ChineseSimplified) return "菲律宾语";
                else if (language == SystemLanguage.ChineseTraditional) return "菲律賓文";
                else if (language == SystemLanguage.Indonesian) return "Filipina";
                else if (language == SystemLanguage.Thai) return "ฟิลิปปินส์";
                return "Filipino";
            }
            else if (code == 2)
            {
                if (language == SystemLanguage.Korean) return "스페인어";
                else if (language == SystemLanguage.French) return "espagnol";
                else if (language == SystemLanguage.German) return "Spanisch";
                else if (language == SystemLanguage.Japanese) return "スペイン語";
                else if (language == SystemLanguage.Spanish) return "Español";
                else if (language == SystemLanguage.ChineseSimplified) return "西班牙语";
                else if (language == SystemLanguage.ChineseTraditional) return "西班牙文";
                else if (language == SystemLanguage.Indonesian) return "Spanyol";
                else if (language == SystemLanguage.Thai) return "สเปน";
                return "Spanish";
            }
            else if (code == 3)
            {
                // Code 3 gives the same name for Simplified and Traditional Chinese, while every
                // other code has a separate spelling for each script.
                if (language == SystemLanguage.Korean) return "중국어";
                else if (language == SystemLanguage.French) return "chinois";
                else if (language == SystemLanguage.German) return "Chinesisch";
                else if (language == SystemLanguage.Japanese) return "中国語";
                else if (language == SystemLanguage.Spanish) return "Chino";
                else if (language == SystemLanguage.ChineseSimplified) return "中文";
                else if (language == SystemLanguage.ChineseTraditional) return "中文";
                else if (language == SystemLanguage.Indonesian) return "Tiongkok";
                else if (language == SystemLanguage.Thai) return "จีน";
                return "Chinese";
            }
            else if (code == 4)
            {
                // Code 4 is requested when malay is true.
                if (language == SystemLanguage.Korean) return "말레어";
                else if (language == SystemLanguage.French) return "malais";
                else if (language == SystemLanguage.German) return "Malaiisch";
                else if (language == SystemLanguage.Japanese) return "マレー語";
                else if (language == SystemLanguage.Spanish) return "Malayo";
                else if (language == SystemLanguage.ChineseSimplified) return "马来语";
                else if (language == SystemLanguage.ChineseTraditional) return "馬來西亞文";
                else if (language == SystemLanguage.Indonesian) return "Malaysia";
                else if (language == SystemLanguage.Thai) return "มาเลเซีย";
                return "Malay";
            }
            else if (code == 5)
            {
                if (language == SystemLanguage.Korean) return "태국어";
                else if (language == SystemLanguage.French) return "thaï";
                else if (language == SystemLanguage.German) return "Thai";
                else if (language == SystemLanguage.Japanese) return "タイ語";
                else if (language == SystemLanguage.Spanish) return "Tailandés";
                else if (language == SystemLanguage.ChineseSimplified) return "泰语";
                else if (language == SystemLanguage.ChineseTraditional) return "泰文";
                else if (language == SystemLanguage.Indonesian) return "Thailand";
                else if (language == SystemLanguage.Thai) return "ไทย";
                return "Thai";
            }
            else if (code == 6)
            {
                if (language == SystemLanguage.Korean) return "불어";
                else if (language == SystemLanguage.French) return "français";
                else if (language == SystemLanguage.German) return "Französisch";
                else if (language == SystemLanguage.Japanese) return "フランス語";
                else if (language == SystemLanguage.Spanish) return "Francés";
                else if (language == SystemLanguage.ChineseSimplified) return "法语";
                else if (language == SystemLanguage.ChineseTraditional) return "法文";
                else if (language == SystemLanguage.Indonesian) return "Prancis";
                else if (language == SystemLanguage.Thai) return "ฝรั่งเศส";
                return "French";
            }
            else if (code == 7)
            {
                if (language == SystemLanguage.Korean) return "일어";
                else if (language == SystemLanguage.French) return "japonais";
                else if (language == SystemLanguage.German) return "Japanisch";
                else if (language == SystemLanguage.Japanese) return "日本語";
                else if (language == SystemLanguage.Spanish) return "Japonés";
                else if (language == SystemLanguage.ChineseSimplified) return "日语";
                else if (language == SystemLanguage.ChineseTraditional) return "日文";
                else if (language == SystemLanguage.Indonesian) return "Jepang";
                else if (language == SystemLanguage.Thai) return "ญี่ปุ่น";
                return "Japanese";
            }
            else if (code == 8)
            {
                if (language == SystemLanguage.Korean) return "독어";
                else if (language == SystemLanguage.French) return "allemand";
                else if (language == SystemLanguage.German) return "Deutsch";
                else if (language == SystemLanguage.Japanese) return "ドイツ語";
                else if (language == SystemLanguage.Spanish) return "Alemán";
                else if (language == SystemLanguage.ChineseSimplified) return "德语";
                else if (language == SystemLanguage.ChineseTraditional) return "德文";
                else if (language == SystemLanguage.Indonesian) return "Jerman";
                else if (language == SystemLanguage.Thai) return "เยอรมัน";
                return "German";
            }

            // Returned for any code other than 0 to 8. Awake passes only 0 to 8, so it is never
            // reached from there, but a new flag needs its own branch above or its name comes out
            // empty.
            return string.Empty;
        }
    }
}
