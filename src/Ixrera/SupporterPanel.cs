/*
 * A thank-you popup built on PopupBase. Awake sets four title texts once from
 * Application.systemLanguage, and Start resets the popup's position and scale. Update checks each
 * frame which of the screen's width and height is larger. When that flips, it records the new
 * state in lastOrientation and starts a coroutine. The coroutine toggles the VerticalLayoutGroup
 * and then the ContentSizeFitter on contents, one frame apart, so the list is laid out again for
 * the new shape. Close hands off to the base Hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ixrera
{
    public class SupporterPanel : PopupBase
    {
        /// <summary>
        /// Only Update sets this, to LandscapeLeft when width exceeds height and to Portrait
        /// otherwise, so it records the aspect and not the real device rotation. Its starting value
        /// from the inspector decides whether the first Update already triggers a relayout.
        /// </summary>
        public ScreenOrientation lastOrientation;           // 마지막 방향

        public Text txtTitle1;                              // 타이틀
        public Text txtTitle2;                              // 타이틀
        public Text txtTitle3;                              // 감사
        public Text txtTitle4;                              // 소개합니다
        public RectTransform rtPopup;                       // 팝업
        public GameObject contents;                         // 사람들 리스트

        /// <summary>
        /// Handles the same nine system languages as Supporter; any other language gets the English
        /// titles.
        /// </summary>
        private void Awake()
        {
            SystemLanguage language = Application.systemLanguage;
            if (language == SystemLanguage.Korean)
            {
                txtTitle1.text = "도움주신 분들";
                // The heart uses a Unity rich-text color tag, so rich text must stay enabled on
                // this Text.
                txtTitle2.text = "IXRERA <color=RED>♥</color>";
                txtTitle3.text = "감사합니다.";
                txtTitle4.text = "IXRERA의 친구들을 소개합니다.";
            }
            else if (language == SystemLanguage.French)
            {
                txtTitle1.text = "LES EMPLOYES DE IXRERA";
                txtTitle2.text = "IXRERA <color=RED>♥</color> nos supporters";
                txtTitle3.text = "MERCI";
                txtTitle4.text = "Présentez les employés de IXRERA.";
            }
            else if (language == SystemLanguage.German)
            {
                txtTitle1.text = "IXRERA-MENSCHEN";
                txtTitle2.text = "IXRERA <color=RED>♥</color> unsere Unterstützer";
                txtTitle3.text = "DANKE";
                txtTitle4.text = "Vorstellung der Menschen von IXRERA";
            }
            else if (language == SystemLanguage.Japanese)
            {
                txtTitle1.text = "IXRERAの人々";
                txtTitle2.text = "IXRERA <color=RED>♥</color> 当社のサポーターの皆様";
                txtTitle3.text = "ありがとうございます";
                txtTitle4.text = "IXRERAの人々をご紹介します。";
            }
            else if (language == SystemLanguage.Spanish)
            {
                txtTitle1.text = "PERSONAS IXRERA";
                txtTitle2.text = "IXRERA <color=RED>♥</color> nuestros partidarios";
                txtTitle3.text = "GRACIAS";
                txtTitle4.text = "Presenta a las personas de IXRERA";
            }
            else if (language == SystemLanguage.ChineseSimplified)
            {
                txtTitle1.text = "IXRERA 人物";
                txtTitle2.text = "IXRERA <color=RED>♥</color> 我们的支持者";
                txtTitle3.text = "谢谢您";
                txtTitle4.text = "介绍 IXRERA 的人物。";
            }
            else if (language == SystemLanguage.ChineseTraditional)
            {
                txtTitle1.text = "IXRERA 人";
                txtTitle2.text = "IXRERA <color=RED>♥</color> 我們的支持者";
                txtTitle3.text = "多謝";
                txtTitle4.text = "介紹 IXRERA 的人。";
            }
            else if (language == SystemLanguage.Indonesian)
            {
                txtTitle1.text = "KOMUNITAS IXRERA";
                txtTitle2.text = "IXRERA <color=RED>♥</color> pendukung kami";
                txtTitle3.text = "TERIMA KASIH";
                txtTitle4.text = "Perkenalkan komunitas IXRERA.";
            }
            else if (language == SystemLanguage.Thai)
            {
                txtTitle1.text = "IXRERA PEOPLE";
                txtTitle2.text = "IXRERA <color=RED>♥</color> ผู้สนับสนุนเราทุกท่าน";
                txtTitle3.text = "ขอขอบคุณ";
                txtTitle4.text = "เปิดตัวผู้คนของ IXRERA";
            }
            else
            {
                txtTitle1.text = "IXRERA PEOPLE";
                txtTitle2.text = "IXRERA <color=RED>♥</color> our supporters";
                txtTitle3.text = "THANK YOU";
                txtTitle4.text = "Introduce IXRERA’s people.";
            }
        }

        // Use this for initialization
        void Start()
        {
            // Clears any offset the popup carries. anchoredPosition is set after localPosition, so
            // x and y end at the anchor point while z keeps the 0 set first.
            rtPopup.localPosition = Vector3.zero;
            rtPopup.anchoredPosition = Vector2.zero;
            rtPopup.localScale = Vector3.one;
        }

        private void Update()
        {
            // A square screen, where width equals height, counts as portrait.
            if (Screen.width > Screen.height)
            {
                if (lastOrientation != ScreenOrientation.LandscapeLeft)
                {
                    lastOrientation = ScreenOrientation.LandscapeLeft;
                    // lastOrientation is updated before the relayout starts, so later frames with
                    // the same aspect start no further coroutine.
                    OnOrientationChanged();
                }
            }
            else
            {
                if (lastOrientation != ScreenOrientation.Portrait)
                {
                    lastOrientation = ScreenOrientation.Portrait;
                    OnOrientationChanged();
                }
            }
        }

        /// <summary>
        /// Public entry for a close button; PopupBase.Hide does all the hiding.
        /// </summary>
        public void Close()
        {
            Hide();
        }

        void OnOrientationChanged()
        {
            // Earlier relayout coroutines are not stopped, so a quick back-and-forth rotation can
            // run two at once.
            StartCoroutine(_onOrientationChanged());
        }

        IEnumerator _onOrientationChanged()
        {
            // 어쩔수 없이 프레임 동안 대기 한 번 시켜줄 필요가 있다.
            yield return new WaitForEndOfFrame();

            // vertical 끄고 한번 켜주면 게임 오브젝트 위치 재 정리된다(왼쪽위가 0지점이 됨)
            contents.GetComponent<VerticalLayoutGroup>().enabled = false;
            contents.GetComponent<VerticalLayoutGroup>().enabled = true;

            // The second wait lets the layout group place the children before the fitter is
            // toggled, so the new size is measured from the new layout.
            yield return new WaitForEndOfFrame();

            // contentsizefitter 끄고 한번 켜주면 컨텐츠 크기에 맞게 다시 조정된다.
            contents.GetComponent<ContentSizeFitter>().enabled = false;
            contents.GetComponent<ContentSizeFitter>().enabled = true;
        }
    }
}
