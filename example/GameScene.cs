// Host side: builds the Game scene in code (in place of Unity's scene file).
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

public static class GameScene
{
    /// <summary>
    /// Build creates and wires every object of the Game scene in one pass, and the order matters:
    /// templates are made inactive before their fields are set, and the popups are made last so
    /// they draw on top. Lambdas for buttons made early read the menu and withdraw locals at click
    /// time, and those are assigned further down before any click can happen.
    /// </summary>
    public static void Build()
    {
        // The orthographic size is a half-height, so 256 around y -100 gives 512 units of height;
        // the 288-unit width follows from the 9:16 aspect set on the Title scene's screen scaler
        // (512 × 9 / 16 = 288).
        MainCamera(0, -100, 256);  // shows x -144..144, y -356..156
        // Returns the screen-space canvas that the menu, score, alert, clear banner and popups
        // hang from; it also adds the EventSystem and the ads object whose unit named "Default"
        // the stage uses below.
        Transform canvas = Common();

        // The board's edges: the ball bounces off the walls and is picked up on the floor.
        Box("WallLeft", -146, -100, 20, 700, Layer.Wall);
        // Each side wall is 20 wide around x ±146, so its inner face is at ±136. A row of 9 bricks
        // from x -120 in steps of 30, each 28 wide, spans -134..134 and fits between them.
        Box("WallRight", 146, -100, 20, 700, Layer.Wall);
        // Centred at 171 and 30 tall, the top wall's lower face is at 156, the top edge of the
        // view.
        Box("WallTop", 0, 171, 320, 30, Layer.Wall);
        // Only the floor carries the Pickup tag and the Floor layer; the walls have neither, which
        // is what sets them apart. Its top face is at -357, 7 below the shooter at -350.
        Box("Floor", 0, -367, 320, 20, Layer.Floor).gameObject.tag = "Pickup";

        StageManager stage = Add<StageManager>("StageManager");
        BrickManager bricks = Add<BrickManager>("BrickManager");
        ParticleManager particles = Add<ParticleManager>("ParticleManager");
        Shooter shooter = Add<Shooter>("Shooter", null, 0, -350);
        // The stage and the shooter hold references to each other (see the shooter's stageManager
        // below), so both are created before either is linked.
        stage.shooter = shooter;
        stage.brickManager = bricks;
        // Names the ad unit that Common registers under "Default".
        stage.admobUnit = "Default";

        // Shooter, its cannon, its ball template and its aiming lines.
        shooter.shotPower = 600;
        shooter.maxBallCount = 20;
        shooter.positionOffset = 10;
        shooter.stageManager = stage;
        // The cannon sits 4 above the shooter, so the guide's radius-7 cast does not start touching the floor (top -357).
        shooter.cannonRenderer = Add<SpriteRenderer>("CannonBody", shooter.transform, 0, -346);
        // The chained assignment gives the renderer and idleSprite the same Cannon sprite, so the
        // cannon starts in its idle look; shotSprite is the only other look it is given.
        shooter.cannonRenderer.sprite = shooter.idleSprite = Art("Cannon");
        shooter.shotSprite = Art("CannonShot");
        shooter.cannonBody = shooter.cannonRenderer.transform;
        shooter.shotClip = Sfx("Shot");
        // A root object with no parent, separate from the shooter, under which the shooter can
        // collect balls.
        shooter.groupBall = Make("Balls").transform;
        shooter.guideLine = Add<LineRenderer>("GuideLine", shooter.transform, 0, -350);
        shooter.touchLine = Add<LineRenderer>("TouchLine", shooter.transform, 0, -350);
        // Bits 8, 9, 10 and 13 give the mask 256 + 512 + 1024 + 8192 = 9984. Item (11) and Ball
        // (12) are left out, so the guide passes through bonuses, thunders and other balls.
        shooter.guideLayer = (1 << Layer.Wall) | (1 << Layer.Brick) | (1 << Layer.Crow) | (1 << Layer.Floor);
        shooter.ballMark = Make("BallMark", null, 0, -350);
        shooter.ballMark.AddComponent<SpriteRenderer>().sprite = Art("Ball1");
        // The marker starts hidden and is shown only by the shooter's own code.
        shooter.ballMark.SetActive(false);

        // The ball template is a child of the shooter, tagged "Ball" on the Ball layer. It is
        // inactive, so its Awake waits until it is activated, by which time the fields below are
        // filled.
        Ball ball = Template<Ball>("Ball", shooter.transform, "Ball", Layer.Ball, 0, -350);
        ball.rigid2D = ball.gameObject.AddComponent<Rigidbody2D>();
        ball.gameObject.AddComponent<CircleCollider2D>().radius = 7;
        ball.spriteRenderer = ball.gameObject.AddComponent<SpriteRenderer>();
        ball.spriteRenderer.sprite = Art("Ball1");
        // Three looks for the ball; the renderer starts on the first one.
        ball.sprites = new[] { Art("Ball1"), Art("Ball2"), Art("Ball3") };
        ball.trail = Add<TrailRenderer>("Trail", ball.transform, 0, -350);
        shooter.prefabBall = ball;

        // Ball count near the cannon, in world space: its graphics never block the pointer.
        TotalPowerUI power = Rect("TotalPower", null, 0, 0, 0, 0).gameObject.AddComponent<TotalPowerUI>();
        power.target = Rect("PowerBox", power.transform, 50, -345, 60, 24);
        // Picture defaults to no raycast and Label never raycasts, so neither the backing nor the
        // count can take a click.
        Image back = Picture("PowerBack", power.target, 50, -345, 60, 24, "Panel");
        power.powerText = Label("PowerText", power.target, 50, -345, "1", 60, 24);
        power.graphics = new Graphic[] { back, power.powerText };
        shooter.totalCountBox = power;

        // Bricks, bonus balls, crows, dummies and thunders: inactive templates that the pools clone.
        bricks.stageManager = stage;
        bricks.particleManager = particles;
        // The pools parent their clones under this root, so cloned board objects sit apart from
        // the inactive templates under the manager.
        bricks.groupObject = Make("Board").transform;
        Brick brick = Template<Brick>("Brick", bricks.transform, "Brick", Layer.Brick);
        // A 28 × 28 box on a 30-unit row step leaves a 2-unit gap between neighbouring bricks.
        brick.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(28, 28);
        brick.spriteRenderer = brick.gameObject.AddComponent<SpriteRenderer>();
        // The template is at the origin and so is the label, so the HP text is centred on the
        // brick.
        brick.textHP = Label("HP", brick.transform, 0, 0, "1", 28, 28);
        brick.sprites = new[] { Art("Brick1"), Art("Brick2"), Art("Brick3"), Art("Brick4"), Art("Brick5") };
        brick.normalText = Color.white;
        // Two special kinds, at index 0 (Coin) and 1 (Iron), each with three animation frames and
        // its own HP text colour.
        brick.specialBricks = new[] {
            new Brick.SpecialBrick { name = "Coin", aniSprites = new[] { Art("Coin1"), Art("Coin2"), Art("Coin3") }, textColor = Color.yellow },
            new Brick.SpecialBrick { name = "Iron", aniSprites = new[] { Art("Iron1"), Art("Iron2"), Art("Iron3") }, textColor = Color.gray } };
        brick.crashClip = Sfx("Crash");
        brick.coinClip = Sfx("Coin");
        bricks.prefabBrick = brick;

        Bonus bonus = Template<Bonus>("Bonus", bricks.transform, "Bonus", Layer.Item);
        // A 14 × 14 trigger box, so the bonus can be overlapped without bouncing the ball.
        Trigger(bonus);
        bonus.spriteRenderer = bonus.gameObject.AddComponent<SpriteRenderer>();
        bonus.sprites = new[] { Art("Bonus") };
        bonus.getClip = Sfx("Bonus");
        bricks.prefabBonus = bonus;

        Crow crow = Template<Crow>("Crow", bricks.transform, "Crow", Layer.Crow);
        // Unlike the pickups, this box is solid, and the Crow layer is in the shooter's guide
        // mask, so the aiming line stops at crows.
        crow.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(14, 14);
        crow.spriteRenderer = crow.gameObject.AddComponent<SpriteRenderer>();
        crow.spriteRenderer.sprite = Art("Crow");
        // Walls and bricks only: 256 + 512 = 768.
        crow.blockingLayer = (1 << Layer.Wall) | (1 << Layer.Brick);
        crow.speed = 30;
        // Both bar images start 20 × 3 and 12 above the crow; the background is made first, so the
        // front one draws over it.
        crow.background = Picture("HpBack", crow.transform, 0, 12, 20, 3, "Panel").rectTransform;
        crow.foreground = Picture("HpFront", crow.transform, 0, 12, 20, 3, "HpBar").rectTransform;
        crow.newClip = Sfx("Crow");
        crow.crashClip = Sfx("Crash");
        bricks.prefabCrow = crow;

        // Layer 0 and no collider are added, so a dummy touches nothing; it is only moved and then
        // collected.
        Dummy dummy = Template<Dummy>("Dummy", bricks.transform, "Untagged", 0);
        dummy.spriteRenderer = dummy.gameObject.AddComponent<SpriteRenderer>();
        dummy.sprites = new[] { Art("Bonus") };
        // Lies on the shooter's line at y -350.
        dummy.bottomPosition = -350;
        bricks.prefabDummy = dummy;

        Thunder thunder = Template<Thunder>("Thunder", bricks.transform, "Thunder", Layer.Item);
        Trigger(thunder);
        thunder.gameObject.AddComponent<SpriteRenderer>().sprite = Art("Thunder");
        thunder.clip = Sfx("Thunder");
        bricks.prefabThunder = thunder;

        // Effects: inactive templates with a short ParticleSystem; the bolt also draws a line.
        particles.prefabBrick = Effect<BrickParticle>("BrickParticle", particles.transform);
        particles.prefabBrick.particle = particles.prefabBrick.GetComponent<ParticleSystem>();
        particles.prefabGold = Effect<GoldParticle>("GoldParticle", particles.transform);
        particles.prefabGold.particle = particles.prefabGold.GetComponent<ParticleSystem>();
        particles.prefabIron = Effect<IronParticle>("IronParticle", particles.transform);
        particles.prefabIron.particle = particles.prefabIron.GetComponent<ParticleSystem>();
        particles.prefabCrow = Effect<CrowParticle>("CrowParticle", particles.transform);
        particles.prefabCrow.particle = particles.prefabCrow.GetComponent<ParticleSystem>();
        particles.prefabThunderbolt = Effect<Thunderbolt>("Thunderbolt", particles.transform);
        particles.prefabThunderbolt.line = particles.prefabThunderbolt.gameObject.AddComponent<LineRenderer>();

        // Boosters: the rocket sweeps the board upward, the launcher fires five missiles.
        Rocket rocket = Template<Rocket>("Rocket", null, "Untagged", Layer.Rocket, 0, -380);
        Rigidbody2D body = rocket.gameObject.AddComponent<Rigidbody2D>();
        // Kinematic, so physics forces and gravity do not move it; only the tween does, while its
        // collider still meets bricks.
        body.isKinematic = true;
        // 288 wide, the full width of the view, so one sweep covers every column.
        rocket.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(288, 20);
        rocket.gameObject.AddComponent<SpriteRenderer>().sprite = Art("Rocket");
        // Two fire emitters, 100 either side of centre and 10 below the rocket.
        rocket.particles = new[] { Add<ParticleSystem>("RocketFire1", rocket.transform, -100, -390), Add<ParticleSystem>("RocketFire2", rocket.transform, 100, -390) };
        rocket.clip = Sfx("Rocket");
        TweenMove move = rocket.gameObject.AddComponent<TweenMove>();
        // Moving 560 up in 1.5 s takes it from -380 to 180, past the view's top edge at 156.
        move.moveValue = new Vector3(0, 560, 0);
        move.time = 1.5f;
        // CompleteRocket runs once the tween finishes.
        move.CompleteAction.AddListener(rocket.CompleteRocket);
        stage.rocketObject = rocket;

        MissileLaunch launch = Template<MissileLaunch>("MissileLaunch", null, "Untagged", 0, 0, -350);
        launch.missiles = new Missile[5];
        // Five missiles named Missile1..Missile5, each an inactive child of the launcher, stored
        // in the same order.
        for (int i = 0; i < 5; i++)
        {
            Missile missile = Template<Missile>("Missile" + (i + 1), launch.transform, "Untagged", 0, 0, -350);
            missile.gameObject.AddComponent<SpriteRenderer>().sprite = Art("Missile");
            missile.MissileSpeed = 5;
            missile.clip = Sfx("Missile");
            launch.missiles[i] = missile;
        }
        stage.missileLaunch = launch;

        // The in-shot actions above the cannon, on a world-space canvas (sized in pixels, scaled to 0.4 world units
        // per pixel as the camera shows it), kept clear of the banner once it has appeared. Its buttons are placed
        // while it is at scale one, so their offsets from it are in its pixels.
        RectTransform panel = Rect("ItemPanel", null, 0, -340, 720, 75);
        panel.gameObject.AddComponent<Image>().sprite = Art("Panel");
        // With the backing not a raycast target, only the two buttons on the panel take clicks.
        panel.GetComponent<Image>().raycastTarget = false;
        ItemActions items = panel.gameObject.AddComponent<ItemActions>();
        items.shooter = shooter;
        // Captured by the Skip lambda below; it is assigned when the popup is built, so clicks
        // find it set.
        WithdrawUI withdraw = null;
        // The panel centre is at x 0, so this button is 200 pixels right of it; at scale 0.4 that
        // is 80 units, and Skip at 310 sits 124 units right.
        stage.speedButton = Btn("SpeedButton", panel, 200, -340, 100, 60, "x2", items.SpeedUp);
        CustomButtonUI custom = stage.speedButton.gameObject.AddComponent<CustomButtonUI>();
        custom.targetButton = stage.speedButton;
        custom.graphics.Add(new CustomGraphicInfo { targetGraphic = stage.speedButton.GetComponent<Image>() });
        // Besides the click that calls SpeedUp, the button's exit event calls SpeedRedo.
        custom.exitEvent.AddListener(items.SpeedRedo);
        stage.skipButton = Btn("SkipButton", panel, 310, -340, 100, 60, "Skip", () => withdraw.Show());
        // Both buttons start disabled; the stage holds them to turn them on.
        stage.speedButton.interactable = stage.skipButton.interactable = false;
        // At zero scale the panel is invisible until the tween grows it to 0.4 over 0.2 s, after
        // which SetPosition runs.
        panel.localScale = Vector3.zero;
        TweenScale appear = panel.gameObject.AddComponent<TweenScale>();
        appear.scaleValue = Vector3.one * 0.4f;
        appear.time = 0.2f;
        appear.CompleteAction.AddListener(items.SetPosition);

        // Screen-space UI: the top bar (y > 1180); the boosters wait behind the menu button, so none starts mid-turn.
        PopupBase menu = null;
        // On the 720 × 1280 canvas, y 1230 is 50 pixels below the top edge.
        stage.menuButton = Btn("MenuButton", canvas, 60, 1230, 100, 80, "Menu", () => menu.Show());
        stage.infoUI = Label("Score", canvas, 360, 1230, "0", 200, 80).gameObject.AddComponent<InfomationUI>();
        stage.infoUI.scoreText = stage.infoUI.GetComponent<Text>();

        Text alert = Label("ItemAlert", canvas, 260, 1160, "Bricks are close! Use an item.", 500, 30);
        stage.itemAlert = alert.gameObject;
        // Hidden until the board's end-of-move check finds a brick within one row of the dead
        // line.
        stage.itemAlert.SetActive(false);

        ClearUI clear = Rect("ClearUI", canvas, 360, 640, 720, 1280).gameObject.AddComponent<ClearUI>();
        GameObject clearInfo = Label("ClearInfo", clear.transform, 360, 700, "Clear!").gameObject;
        clearInfo.SetActive(false);
        clear.clearInfos = new[] { clearInfo };
        clear.effectClip = Sfx("Clear");
        // The whole banner starts inactive; the board shows it when its last brick breaks.
        clear.gameObject.SetActive(false);
        bricks.clearUI = clear;

        // Popups last, so they lie on top.
        menu = Popup<PopupBase>("MenuPanel", canvas);
        // Each booster hides the menu, then calls UseItem with its index (0 rocket, 1 missile, 2
        // row up), then calls the booster itself.
        Btn("RocketButton", menu.transform, 360, 860, 300, 90, "Rocket", () => { menu.Hide(); stage.UseItem(0); stage.UseRocket(); });
        Btn("MissileButton", menu.transform, 360, 740, 300, 90, "Missile", () => { menu.Hide(); stage.UseItem(1); stage.UseMissileLauncher(); });
        Btn("RowUpButton", menu.transform, 360, 620, 300, 90, "Row up", () => { menu.Hide(); stage.UseItem(2); stage.UseRowUp(); });
        Btn("HomeButton", menu.transform, 360, 460, 300, 90, "Home", () => GameManager.Instance.MoveScene("Title"), "Home");

        withdraw = Popup<WithdrawUI>("WithdrawUI", canvas);
        withdraw.brickManager = bricks;
        withdraw.shooter = shooter;
        Localized(Label("WithdrawText", withdraw.transform, 360, 760, "Call the balls back?"), "WithdrawAsk");
        // Yes and No both call the popup's own methods; neither closes it from here.
        Btn("WithdrawYes", withdraw.transform, 260, 600, 180, 90, "Yes", withdraw.Withdraw);
        Btn("WithdrawNo", withdraw.transform, 460, 600, 180, 90, "No", withdraw.Cancel);

        ReviveUI revive = Popup<ReviveUI>("ReviveUI", canvas);
        revive.stageManager = stage;
        Localized(Label("ReviveTitle", revive.transform, 360, 900, "Continue?"), "Revive");
        revive.scoreText = Label("ReviveScore", revive.transform, 360, 820, "0");
        revive.priceText = Label("RevivePrice", revive.transform, 460, 600, "0", 120);
        // These revive buttons pass clickSound false, so they get no SoundButton.
        revive.adsButton = Btn("ReviveAdsButton", revive.transform, 360, 720, 300, 90, "Watch a video", revive.ReviveAds, null, false);
        revive.coinButton = Btn("ReviveCoinButton", revive.transform, 300, 600, 180, 90, "Coins", revive.ReviveCoin, null, false);
        Btn("GiveUpButton", revive.transform, 360, 460, 300, 90, "Give up", revive.GiveUp, "GiveUp", false);
        stage.reviveUI = revive;

        ResultUI result = Popup<ResultUI>("ResultUI", canvas);
        Localized(Label("ResultTitle", result.transform, 360, 960, "Game over"), "Result");
        result.scoreText = Label("ResultScore", result.transform, 360, 880, "0");
        result.bestText = Label("ResultBest", result.transform, 360, 820, "0");
        // Starts on Medal0, the first of the four medal sprites.
        result.medalImage = Picture("ResultMedal", result.transform, 360, 730, 100, 100, "Medal0");
        result.medalSprites = new[] { Art("Medal0"), Art("Medal1"), Art("Medal2"), Art("Medal3") };
        result.newBest = Localized(Label("NewBest", result.transform, 360, 650, "New best!"), "NewBest").gameObject;
        Btn("HomeButton", result.transform, 260, 520, 180, 90, "Home", result.Home, "Home", false);
        Btn("RetryButton", result.transform, 460, 520, 180, 90, "Retry", result.Retry, "Retry", false);
        stage.resultUI = result;
    }

    /// <summary>
    /// A BoxCollider2D with no Rigidbody2D, so the board edges stay fixed in place.
    /// </summary>
    static BoxCollider2D Box(string name, float x, float y, float w, float h, int layer)
    {
        BoxCollider2D box = Add<BoxCollider2D>(name, null, x, y);
        box.size = new Vector2(w, h);
        box.gameObject.layer = layer;
        return box;
    }

    /// <summary>An inactive template object (a prefab) with its tag and layer.</summary>
    static T Template<T>(string name, Transform parent, string tag, int layer, float x = 0, float y = 0) where T : Component
    {
        GameObject go = Make(name, parent, x, y);
        go.tag = tag;
        go.layer = layer;
        // Deactivating before AddComponent means the component's Awake waits until the object is
        // activated, so the fields Build sets afterwards are in place by then.
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    static void Trigger(Component item)
    {
        BoxCollider2D box = item.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(14, 14);  // circles never touch each other, so pickups are boxes
        box.isTrigger = true;
    }

    static T Effect<T>(string name, Transform parent) where T : Component
    {
        // Effects are untagged, on layer 0, and at the origin; the ParticleSystem is added
        // alongside the effect component.
        T effect = Template<T>(name, parent, "Untagged", 0);
        effect.gameObject.AddComponent<ParticleSystem>().duration = 0.5f;
        return effect;
    }
}
