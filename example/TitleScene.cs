// Host side: builds the Title scene in code (in place of Unity's scene file).
using UnityEngine;
using UnityEngine.UI;
using Garroren.Utility;
using Ixrera;
using static Scenes;

public static class TitleScene
{
    public static void Build()
    {
        // A half-height of 640 around the origin shows y -640..640, 1280 units tall like the
        // canvas.
        MainCamera(0, 0, 640);
        Add<SoundManager>("SoundManager");  // applies the saved mute at start
        Localization localization = Add<Localization>("Localization");
        // Arial is the default font, and Korean gets its own font.
        localization.defaultFont = new Font("Arial");
        localization.customFonts.Add(new LocalizeFont { language = "Korean", font = new Font("NanumGothic") });
        Transform canvas = Common();
        ScreenScaler scaler = Add<ScreenScaler>("ScreenScaler");
        scaler.aspectRatio = new Vector2Int(9, 16);
        scaler.isDontDestroy = true;

        // These locals are captured by button lambdas made before the popups exist; each is
        // assigned further down, before any click.
        StartUI startUI = null;
        CrossUI crossUI = null;
        CopyrightUI copyrightUI = null;
        SupporterPanel supporters = null;
        TitleManager title = Add<TitleManager>("TitleManager");

        // The logo swaps sprite with the language: LogoKorean for Korean, Logo otherwise.
        LocalizeImage logo = Picture("Logo", canvas, 360, 1060, 500, 200, "Logo").gameObject.AddComponent<LocalizeImage>();
        logo.target = logo.GetComponent<Image>();
        logo.defaultSprite = Art("Logo");
        logo.sprites = new[] { new LocaleImage { language = "English", sprite = Art("Logo") }, new LocaleImage { language = "Korean", sprite = Art("LogoKorean") } };

        title.coinText = Label("Coin", canvas, 620, 1230, "0", 160);
        Localized(Label("BestLabel", canvas, 360, 920, "BEST"), "Best");
        title.scoreText = Label("BestScore", canvas, 360, 870, "0");
        title.medalImage = Picture("Medal", canvas, 180, 880, 80, 80, "Medal0");
        title.medalSprites = new[] { Art("Medal0"), Art("Medal1"), Art("Medal2"), Art("Medal3") };
        title.rankText = Label("Rank", canvas, 360, 810, "Unknown");
        // Empty at first; its LocalizeText with code NextScore supplies the text.
        title.nextScoreText = Localized(Label("NextScore", canvas, 360, 770, ""), "NextScore");
        title.buttonClip = Sfx("Button");
        title.admobBanner = "Default";

        // Play opens the start popup and passes clickSound false, so no SoundButton is added.
        Btn("PlayButton", canvas, 360, 620, 300, 100, "PLAY", () => startUI.Show(), "Play", false);
        title.leaderImage = Btn("LeaderboardButton", canvas, 120, 460, 100, 100, "Rank", title.ShowLeaderboard).GetComponent<Image>();
        title.achieveImage = Btn("AchievementButton", canvas, 240, 460, 100, 100, "Achieve", title.ShowAchievement).GetComponent<Image>();
        // One array instance serves both buttons, so changing an entry changes it for both.
        title.leaderSprites = title.achieveSprites = new[] { Art("GameCenter"), Art("PlayGames") };
        Btn("WebButton", canvas, 360, 460, 100, 100, "Web", () => title.ShowWebView("https://example.com/bricks"));
        Btn("ShareButton", canvas, 480, 460, 100, 100, "Share", title.SharedApp);
        Btn("CrossButton", canvas, 600, 460, 100, 100, "More", () => crossUI.Show(), "MoreGames");
        Btn("CopyrightButton", canvas, 240, 330, 200, 80, "(c)", () => copyrightUI.Show(), null, false);
        Btn("SupportersButton", canvas, 480, 330, 200, 80, "Supporters", () => supporters.Show(), "Supporters");
        string[] languages = { "English", "Korean" };
        for (int i = 0; i < 2; i++)
        {
            // Buttons at x 120 and 250 (120 + 130 × i); no click action is given to Btn, and
            // Change is added only once the language field is set.
            LanguageChange change = Btn(languages[i] + "Button", canvas, 120 + 130 * i, 150, 120, 70, languages[i], null).gameObject.AddComponent<LanguageChange>();
            change.language = languages[i];
            change.GetComponent<Button>().onClick.AddListener(change.Change);
        }
        // The SoundManager made at the start of Build is reached through its Instance.
        Btn("SoundOnButton", canvas, 470, 150, 120, 70, "Sound on", () => SoundManager.Instance.Mute(false));
        Btn("SoundOffButton", canvas, 600, 150, 120, 70, "Sound off", () => SoundManager.Instance.Mute(true));

        // Popups last, so they lie on top of the buttons.
        startUI = Popup<StartUI>("StartUI", canvas);
        startUI.titleManager = title;
        // Keeps the LocalizeText component that Localized added, not the Text.
        startUI.beginInfo = Localized(Label("BeginInfo", startUI.transform, 360, 800, ""), "BeginInfo").GetComponent<LocalizeText>();
        startUI.priceText = Label("StartPrice", startUI.transform, 360, 740, " 0");
        startUI.continueButton = Btn("StartContinue", startUI.transform, 360, 600, 300, 90, "Continue", startUI.ContinueGame, "Continue", false);
        // Starts from stage 1 by passing 0.
        Btn("StartFromOne", startUI.transform, 360, 480, 300, 90, "From stage 1", () => title.PlayGame(0), "NewGame", false);
        Btn("StartClose", startUI.transform, 360, 360, 300, 90, "Close", startUI.Hide, "Close", false);

        crossUI = Popup<CrossUI>("CrossUI", canvas);
        // With a null sprite name, Picture leaves the image empty and loads no art.
        crossUI.platform = Picture("CrossPlatform", crossUI.transform, 360, 780, 200, 80, null);
        crossUI.android = Art("PlayStore");
        crossUI.iOS = Art("AppStore");
        crossUI.androidPackage = "com.example.bricks";
        crossUI.appleID = "1000000000";
        crossUI.oneLink = "";
        crossUI.admobBanner = "Default";
        Btn("CrossOpen", crossUI.transform, 360, 600, 300, 90, "Open store", crossUI.OpenURL);
        Btn("CrossClose", crossUI.transform, 360, 480, 300, 90, "Close", crossUI.Hide, "Close");

        copyrightUI = Popup<CopyrightUI>("CopyrightUI", canvas);
        Label("CopyrightText", copyrightUI.transform, 360, 780, "(c) Example Studio. Placeholder art and sound.", 600);
        Btn("CopyrightWeb", copyrightUI.transform, 360, 600, 300, 90, "Web site", () => copyrightUI.OpenWeb("https://example.com/copyright"));
        Btn("CopyrightClose", copyrightUI.transform, 360, 480, 300, 90, "Close", copyrightUI.Hide, "Close", false);

        supporters = Popup<SupporterPanel>("SupporterPanel", canvas);
        // A 640 × 1000 inner box centred on the screen; the titles, contents and close button hang
        // from it.
        supporters.rtPopup = Rect("SupporterPopup", supporters.transform, 360, 640, 640, 1000);
        Transform popup = supporters.rtPopup;
        supporters.txtTitle1 = Label("Title1", popup, 360, 1100, "");
        supporters.txtTitle2 = Label("Title2", popup, 360, 1050, "");
        supporters.txtTitle3 = Label("Title3", popup, 360, 1000, "");
        supporters.txtTitle4 = Label("Title4", popup, 360, 950, "");
        supporters.contents = Rect("SupporterContents", popup, 360, 650, 600, 540).gameObject;
        // A vertical layout group and a size fitter go on the contents, which holds the supporter
        // entries.
        supporters.contents.AddComponent<VerticalLayoutGroup>();
        supporters.contents.AddComponent<ContentSizeFitter>();
        (string name, string from, bool female)[] people = { ("Mina", "Philippines", true), ("Carlos", "Spain", false), ("Lena", "Germany", true) };
        for (int i = 0; i < people.Length; i++)
        {
            // The three entries start at y 830, 650 and 470; each is 170 tall, leaving a 10-pixel
            // gap.
            float y = 830 - 180 * i;
            Supporter s = Rect("Supporter" + (i + 1), supporters.contents.transform, 360, y, 600, 170).gameObject.AddComponent<Supporter>();
            s.imgPicture = Picture("Picture", s.transform, 120, y, 120, 120, "Supporter");
            s.txtName = Label("Name", s.transform, 420, y + 50, people[i].name, 360);  // filled before its Awake
            s.txtFrom = Label("From", s.transform, 420, y, "", 360);
            s.txtLanguage = Label("Language", s.transform, 420, y - 50, "", 360);
            s.strFrom = people[i].from;
            s.isFemale = people[i].female;
            // Entries 0 and 2 list English; entry 0 adds Filipino, entry 1 Spanish only, and entry
            // 2 German and French.
            s.english = i != 1;
            s.filipino = i == 0;
            s.spanish = i == 1;
            s.german = s.french = i == 2;
        }
        Btn("SupporterClose", popup, 360, 220, 300, 90, "Close", supporters.Close, "Close");

        // Set last, once the cross popup exists.
        title.crossUI = crossUI;
    }
}
