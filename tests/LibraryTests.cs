/*
 * Tests the utility library with GameObjects built in code. It covers the tween components of each
 * kind (their completion, reverse, reset, loops, real time and collider start), canvas and camera
 * scaling on tall screens, reuse of particle effects, and Pool, Random, number formatting, SoundDB
 * and Locale. Time moves only when a test calls Host.Run or RunUntil, so each expected position
 * follows from the seconds run against a tween's time. GameTest's constructor resets the engine
 * before each test, so objects made in one test do not reach the next.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Garroren.Controllers;
using Garroren.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Random = Garroren.Utility.Random;

public class LibraryTweenTests : GameTest
{
    /// <summary>
    /// Makes a new GameObject named after the component type and adds that component to it.
    /// </summary>
    static T Make<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

    /// <summary>
    /// Compares vectors within 0.01 in length, since a tween's position after whole frames need not
    /// be exact.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 0.01f, $"expected {expected}, got {actual}");

    /// <summary>
    /// A TweenMoveTo lasting the given seconds with its target at (10, 0, 0); the tests that use it
    /// without a start expect it to begin at x 0.
    /// </summary>
    static TweenMoveTo Probe(float time)
    {
        TweenMoveTo t = Make<TweenMoveTo>();
        t.time = time;
        t.endPosition = new Vector3(10, 0, 0);
        return t;
    }

    [Fact]
    public void MoveKindsEndAtTheirTargets()
    {
        TweenMove move = Make<TweenMove>();
        move.transform.position = new Vector3(1, 2, 0);
        move.moveValue = new Vector3(3, 0, 0);
        TweenMoveTo moveTo = Probe(1);
        moveTo.startPosition = new Vector3(0, 5, 0);
        TweenMovePath path = Make<TweenMovePath>();
        path.nodes = new[] { Vector3.zero, new Vector3(2, 0, 0), new Vector3(2, 2, 0) };
        TweenMovePath idle = Make<TweenMovePath>();
        idle.nodes = path.nodes;
        // With auto start off, this path never runs.
        idle.isAutoStart = false;
        Host.Run(1.2f);
        Near(Vector3.zero, idle.transform.position);  // waits on the first node
        // TweenMove adds moveValue to where the object was: (1, 2, 0) + (3, 0, 0) = (4, 2, 0).
        Near(new Vector3(4, 2, 0), move.transform.position);
        // The set start of (0, 5, 0) doesn't change where TweenMoveTo ends: at endPosition.
        Near(new Vector3(10, 0, 0), moveTo.transform.position);
        // The path ends on its last node.
        Near(new Vector3(2, 2, 0), path.transform.position);
    }

    [Fact]
    public void RotateAndScaleKindsEndAtTheirTargets()
    {
        TweenRotate rotate = Make<TweenRotate>();
        rotate.transform.rotation = Quaternion.Euler(0, 0, 10);
        rotate.rotationValue = new Vector3(0, 0, 80);
        TweenRotateTo rotateTo = Make<TweenRotateTo>();
        rotateTo.startRotate = new Vector3(0, 0, 20);
        rotateTo.endRotate = new Vector3(0, 0, 60);
        TweenScale scale = Make<TweenScale>();
        scale.scaleValue = new Vector3(1, 1, 0);
        TweenScaleTo scaleTo = Make<TweenScaleTo>();
        scaleTo.startScale = Vector3.one;
        scaleTo.endScale = new Vector3(3, 3, 3);
        // A curve that stops halfway: the curve branch scales the difference.
        scaleTo.scaleCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0.5f));
        Host.Run(1.2f);
        // TweenRotate adds 80 degrees to the 10 already set, giving 90.
        Assert.Equal(90, rotate.transform.eulerAngles.z, 1);
        // TweenRotateTo ends at endRotate, 60.
        Assert.Equal(60, rotateTo.transform.eulerAngles.z, 1);
        // TweenScale adds (1, 1, 0) to the starting scale of 1, giving (2, 2, 1).
        Near(new Vector3(2, 2, 1), scale.transform.localScale);
        // The curve ends at 0.5, so it scales the 3 - 1 = 2 difference by half: 1 + 1 = 2 on each
        // axis.
        Near(new Vector3(2, 2, 2), scaleTo.transform.localScale);
    }

    [Fact]
    public void SpriteAndColourKindsShowTheirLastFrame()
    {
        TweenSprite sprite = Make<TweenSprite>();
        sprite.spriteRenderer = sprite.gameObject.AddComponent<SpriteRenderer>();
        // Three frames: after 0.6 s the second is shown, after 1.2 s the third.
        sprite.sprites = new[] { "Ball1", "Ball2", "Ball3" }.Select(n => Resources.Load<Sprite>("Sprites/" + n)).ToArray();
        ColorChanger image = Make<Image>().gameObject.AddComponent<ColorChanger>();
        ColorChanger renderer = Make<SpriteRenderer>().gameObject.AddComponent<ColorChanger>();
        // One ColorChanger drives a UI Image and the other a SpriteRenderer; the checks read
        // Image.color and the renderer's material colour.
        image.endColor = renderer.endColor = Color.red;
        Host.Run(0.6f);
        Assert.Equal("Ball2", sprite.spriteRenderer.sprite.name);
        Host.Run(0.6f);
        Assert.Equal("Ball3", sprite.spriteRenderer.sprite.name);
        Assert.Equal(Color.red, image.GetComponent<Image>().color);
        Assert.Equal(Color.red, renderer.GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void TweenCompletesOnceThenReverseAndResetRunItAgain()
    {
        TweenMoveTo tween = Probe(0.5f);
        int completed = 0;
        tween.CompleteAction.AddListener(() => completed++);
        Host.Run(1);
        Assert.Equal(10, tween.transform.position.x, 2);
        Assert.True(tween.IsComplete());
        Assert.Equal(1, completed);
        // From the end, Reverse plays back to the start over the same 0.5 s, so a quarter second
        // leaves it in the middle.
        tween.Reverse();
        Host.Run(0.25f);
        Assert.InRange(tween.transform.position.x, 2, 8);
        Assert.False(tween.IsComplete());
        Host.Run(0.5f);
        Assert.Equal(0, tween.transform.position.x, 2);
        // Reaching the start counts as a second completion.
        Assert.Equal(2, completed);
        // TweenReset plays it again from the start, making a third completion.
        tween.TweenReset();
        Host.Run(1);
        Assert.Equal(10, tween.transform.position.x, 2);
        Assert.Equal(3, completed);
        tween.TweenReset();
        Host.Run(0.15f);
        float midway = tween.transform.position.x;
        tween.Reverse();  // part-way: goes back from there
        Host.Run(0.05f);
        // The reversed tween moves back towards 0 from where it was, not from the end at 10.
        Assert.InRange(tween.transform.position.x, 0, midway);
    }

    [Fact]
    public void LoopRestartsAfterItsWaitAndPingPongTurnsBack()
    {
        TweenMoveTo loop = Probe(0.5f);
        loop.loopType = Tween.LoopType.Loop;
        // The loop waits 0.5 s at the start before each new run, while Pingpong turns back at the
        // end instead.
        loop.waitTime = 0.5f;
        TweenMoveTo pingpong = Probe(0.5f);
        pingpong.loopType = Tween.LoopType.Pingpong;
        int loops = 0;
        loop.CompleteAction.AddListener(() => loops++);
        Host.Run(0.75f);
        Assert.Equal(0, loop.transform.position.x, 2); // back at the start, waiting
        Assert.InRange(pingpong.transform.position.x, 2, 8); // on its way back
        Assert.False(loop.IsComplete());
        // Pingpong reaches the start and heads out again past 5, each within half a second.
        Assert.True(RunUntil(() => pingpong.transform.position.x < 0.01f, 0.5f));
        Assert.True(RunUntil(() => pingpong.transform.position.x > 5, 0.5f));
        Assert.InRange(loop.transform.position.x, 0.5f, 9);
        Host.Run(0.75f);
        // The loop has finished two runs by now.
        Assert.Equal(2, loops);
        // A pingpong tween is never complete.
        Assert.False(pingpong.IsComplete());
    }

    [Fact]
    public void RealTimeTweenStartedLateTakesItsFullTimeWhilePausedAndCountsNoPause()
    {
        // Game time has run 5 s and is then frozen at timeScale 0 before the tween exists; a
        // real-time tween still moves and counts its time from its own start.
        Host.Run(5);
        Time.timeScale = 0;
        TweenMoveTo tween = Probe(1);
        tween.isRealTime = true;
        Host.Run(0.5f);
        // Half of its 1 s time puts it near x 5.
        Assert.InRange(tween.transform.position.x, 3, 7);
        tween.TweenPause();
        Host.Run(2);
        tween.TweenStart();
        Host.Run(0.1f);
        // The 2 s spent paused don't count, so it is still part-way after resuming.
        Assert.InRange(tween.transform.position.x, 3, 8);
        Host.Run(0.6f);
        // 0.5 + 0.1 + 0.6 = 1.2 s of unpaused running takes it to the end.
        Assert.Equal(10, tween.transform.position.x, 2);
    }

    [Fact]
    public void ColliderHitStartsItsTweenAndIgnoresHitsUntilTheTweenTimeHasPassed()
    {
        TweenMoveTo tween = Probe(1);
        // With auto start off, the tween waits for the collider.
        tween.isAutoStart = false;
        TweenCollider collider = Make<TweenCollider>();
        collider.tweenTarget = tween;
        Host.Run(0.2f);
        Assert.Equal(0, tween.transform.position.x, 2);
        collider.OnCollisionEnter(new Collision());
        Assert.True(RunUntil(tween.IsComplete, 2));
        // The lock lasts the tween's time + 0.1 s: this hit is ignored, the next one restarts it.
        collider.OnCollisionEnter(new Collision());
        Host.Run(0.2f);
        // The ignored hit leaves the tween at its end.
        Assert.Equal(10, tween.transform.position.x, 2);
        // This hit comes after the lock has passed, so it restarts the tween, and half a second
        // later it is part-way.
        collider.OnCollisionEnter(new Collision());
        Host.Run(0.5f);
        Assert.InRange(tween.transform.position.x, 2, 8);
    }
}

public class LibraryScreenAndEffectTests : GameTest
{
    [Fact]
    public void TitleOnATallScreenWidensCanvasesAndCameras()
    {
        Host.SetScreen(720, 1560);
        Host.Load("Title");
        Host.Frame();
        // 1560/720 * 9/16 = 1.21875: width-matched canvases widen, cameras show more height.
        Assert.Equal(new Vector2(877.5f, 1280), Get<CanvasScaler>("Canvas").referenceResolution);
        // Half of 1280 is 640, and 640 * 1.21875 = 780.
        Assert.Equal(780, Camera.main.orthographicSize, 2);
    }

    [Fact]
    public void GameAfterTitleOnATallScreenIsScaledToo()
    {
        Host.SetScreen(720, 1560);
        Host.Load("Title");
        Host.Frame();
        // The Game scene is loaded after Title on the same tall screen.
        LoadGame();
        // The board's camera must keep its width (288 units) on a tall screen, as on the title.
        Assert.Equal(256 * 1.21875f, Camera.main.orthographicSize, 2);
    }

    [Fact]
    public void FinishedEffectIsReusedAndBusyOneIsNot()
    {
        LoadGame();
        ParticleManager manager = Get<ParticleManager>("ParticleManager");
        manager.CreateGoldParticle(Vector3.zero);
        manager.CreateGoldParticle(Vector3.one);
        // Two effects running at once need two separate objects.
        GoldParticle[] busy = Object.FindObjectsOfType<GoldParticle>();
        Assert.Equal(2, busy.Length);
        Assert.True(RunUntil(() => Object.FindObjectsOfType<GoldParticle>().Length == 0, 3));
        // After both finished, the new effect reuses one of them instead of making a third.
        manager.CreateGoldParticle(Vector3.zero);
        Assert.Contains(Object.FindObjectsOfType<GoldParticle>().Single(), busy);
        int clones = 0;
        for (int i = 0; i < manager.transform.childCount; i++)
            if (manager.transform.GetChild(i).name == "GoldParticle(Clone)") clones++;
        // Counts clones under the manager: still 2 after the reuse.
        Assert.Equal(2, clones);
    }
}

public class LibraryUtilityTests : GameTest
{
    [Fact]
    public void PoolReusesAnInactiveItemElseMakesOneAndClearAllFreesThem()
    {
        // Any component serves as the pooled item; a TweenCollider is used here.
        TweenCollider template = new GameObject("Item").AddComponent<TweenCollider>();
        Pool<TweenCollider> pool = new Pool<TweenCollider>(template, new GameObject("Parent").transform);
        TweenCollider a = pool.Get(true), b = pool.Get(true);
        Assert.NotSame(a, b);
        a.gameObject.SetActive(false);
        // An inactive item is handed out again, so the pool still holds 2.
        Assert.Same(a, pool.Get(true));
        Assert.Equal(2, pool.Count);
        pool.ClearAll();
        // ClearAll deactivates the items and leaves them under the pool's parent.
        Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf);
        Assert.Equal("Parent", b.transform.parent.name);
    }

    [Fact]
    public void RandomStaysInBoundsKeepsShuffledItemsAndFollowsWeights()
    {
        // Only key 2 has a weight, so Weighted returns 2 whichever bool it gets.
        var weights = new Dictionary<int, double> { { 1, 0 }, { 2, 3 }, { 3, 0 } };
        for (int i = 0; i < 300; i++)
        {
            // The integer Range never reaches its upper bound: 2 to 4, and -3 to -1 below.
            Assert.InRange(Random.Range(2, 5), 2, 4);
            Assert.InRange(Random.Range(-3, 0), -3, -1);
            Assert.InRange(Random.Range(1f, 2f), 1f, 2f);
            Assert.Equal(2, Random.Weighted(weights, i % 2 == 0));
        }
        List<int> items = Enumerable.Range(0, 20).ToList();
        // Shuffle keeps every item: sorting the result gives 0 to 19 back.
        Assert.Equal(Enumerable.Range(0, 20), Random.Shuffle(items).OrderBy(x => x));
    }

    [Fact]
    public void NumbersGetMetricSuffixesAndWordsAFirstCapital()
    {
        // Values of 1000 and up, or below 1, get a metric suffix: 1500 gives 1.5K, 0.002 gives 2m
        // and 2500000 gives 2.5M; 12 has none.
        Assert.Equal("1.5K", 1500.ToMetric());
        Assert.Equal("2m", 0.002.ToMetric());
        Assert.Equal("12", 12f.ToMetric());
        Assert.Equal("2.5M", Number.ToMetric(2500000));
        Assert.Equal("Hello", "hello".ToFirstUpper());
        Assert.Equal("", "".ToFirstUpper());
    }

    [Fact]
    public void SoundDatabaseFindsClipsByNameAndRefusesDuplicates()
    {
        SoundDB db = SoundDB.GetDatabase();
        AudioClip button = db.GetClip("button");
        Assert.Equal("Button", button.name);
        // A name that differs only in case counts as taken, and a null clip is refused.
        Assert.False(db.AddNewClip("BUTTON", button));
        Assert.False(db.AddNewClip("Pop", null));
        Assert.True(db.AddNewClip("Pop", button));
        Assert.Same(button, db.GetClip("POP"));
        Assert.Null(db.GetClip("Unknown"));
        SoundObject first = db.GetItem(0);
        // Inserting the first item at Count moves it to the end.
        db.InsertItem(first, db.Count);  // moved to the end
        Assert.Equal(db.Count - 1, db.GetItemIndex(first));
    }

    [Fact]
    public void LocaleComesFromTheMachineCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        LocaleInfo info = Locale.GetCurrentLocale();
        // The invariant culture has an empty name, and "en" is expected for it.
        string language = culture.Name.Length == 0 ? "en" : culture.TwoLetterISOLanguageName;
        Assert.Equal(language, info.LanguageCode);
        Assert.StartsWith(language, info.FullCode);
        // Only English and Korean have names here; other languages give an empty string.
        Assert.Equal(language == "en" ? "English" : language == "ko" ? "Korean" : "", info.GetLanguageName());
    }
}
