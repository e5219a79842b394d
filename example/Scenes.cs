/*
 * Builds the game's two scenes as the editor would have laid them out: scene 0, the menu, and
 * scene 1, the game. The ScriptableObjects hold plain values; sprites and clips are blank
 * placeholders.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene(0, BuildMenu);
        Engine.RegisterScene(1, BuildGame);
    }

    public static void BuildMenu()
    {
        new GameObject("Menu").AddComponent<MainMenu>();

        GameObject scores = new GameObject("HighScores");
        scores.AddComponent<Text>();
        scores.AddComponent<HighScoreDisplay>();

        GameObject instructions = new GameObject("Instructions");
        instructions.AddComponent<Image>();
        instructions.AddComponent<InstructionsScreen>().instructionsScreens = Sprites(3);
    }

    public static void BuildGame()
    {
        Player player = BuildPlayer(new Vector3(-2, -1.5f, 0));
        BuildGameManager(player);

        GameObject boundary = new GameObject("RightBoundary");
        boundary.transform.position = new Vector3(6, 0, 0);
        GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObject.AddComponent<Camera>();
        CameraController follow = cameraObject.AddComponent<CameraController>();
        follow.player = player.transform;
        follow.rightBoundary = boundary.transform;
        follow.cameraPanSpeed = 1;
        follow.allowedRange = 1;
        follow.lowerScreenBias = 1;
        follow.rampUpMultiplier = 1;
        follow.capRange = 5;

        GameObject item = new GameObject("Interactable");
        item.AddComponent<SpriteRenderer>();
        item.AddComponent<Interactable>().layerMask = 1 << 0 | 1 << 8;
        ObjectPool pool = new GameObject("ObjectPool").AddComponent<ObjectPool>();
        pool.interactablePrefab = Engine.Prefab(item);
        pool.types = new List<InteractableTypeObject>
        {
            Type(InteractableClass.Benzo, MovementType.Fall, new Vector2(0, -2)),
            Type(InteractableClass.Alcohol, MovementType.Roll, new Vector2(2, 0)),
            Type(InteractableClass.Opiod, MovementType.Ricochet, new Vector2(2, 2)),
            Type(InteractableClass.Vegetable, MovementType.Hop, new Vector2(2, 5))
        };
        pool.baseSpawnRate = 1;
        pool.maxHeight = 40;
        pool.spawnCap = 6;

        PlatformDirectory directory = new GameObject("PlatformDirectory").AddComponent<PlatformDirectory>();
        directory.platforms = new List<Transform>();
        for (int i = 0; i < 6; i++)
        {
            GameObject platform = new GameObject("Platform");
            platform.transform.position = new Vector3(i % 2 == 0 ? -2 : 2, -2 + 4 * i, 0);
            platform.AddComponent<BoxCollider2D>().size = new Vector2(4, 0.5f);
            platform.AddComponent<PlatformControl>();
            GameObject underside = new GameObject("Underside");
            underside.transform.SetParent(platform.transform);
            underside.transform.position = platform.transform.position + new Vector3(0, -0.5f, 0);
            BoxCollider2D below = underside.AddComponent<BoxCollider2D>();
            below.size = new Vector2(4, 0.5f);
            below.isTrigger = true;
            underside.AddComponent<PlatformUnderside>();
            directory.platforms.Add(platform.transform);
        }

        GameObject ground = new GameObject("Ground") { tag = "Boundary" };
        ground.transform.position = new Vector3(0, -4, 0);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(12, 1);

        GameObject moving = new GameObject("MovingPlatform");
        moving.transform.position = new Vector3(-4, 8, 0);
        moving.AddComponent<BoxCollider2D>().size = new Vector2(2, 0.5f);
        MovingPlatform track = moving.AddComponent<MovingPlatform>();
        track.positionOne = new Vector2(-4, 8);
        track.positionTwo = new Vector2(4, 8);
        track.speed = 2;

        InteractableTypeObject rest = Type(InteractableClass.HealthStation, MovementType.Fall, Vector2.zero);
        rest.anxietyReductionPerSecond = 10;
        rest.durationReductionPerSecond = 2;
        rest.interactionAnimatonMale = Animation(2);
        rest.interactionAnimationFemale = Animation(2);
        BuildStation("HealthStation", new Vector3(3, -1.5f, 0), rest, Popup("Rest", false));
        BuildStation("NirvanaStation", player.sunPosition, rest, player.Nirvana);

        new GameObject("StartScreen").AddComponent<StartControl>();

        GameObject joystick = new GameObject("Joystick");
        joystick.transform.position = new Vector3(0, -4, 0);
        foreach (bool isRight in new[] { true, false })
        {
            MobileControlButton button = new GameObject(isRight ? "RightButton" : "LeftButton").AddComponent<MobileControlButton>();
            button.joystick = joystick.transform;
            button.isRight = isRight;
            button.movementBuffer = 0.5f;
        }

        FacebookShareButton share = new GameObject("ShareButton").AddComponent<FacebookShareButton>();
        share.shareTitle = "Program";
        share.shareUrl = "https://example.com/";
        share.shareDescription = "Climb towards the sun.";
        share.shareIconUrl = "https://example.com/icon.png";
        new GameObject("PayExample").AddComponent<Pay>();
    }

    static Player BuildPlayer(Vector3 position)
    {
        GameObject playerObject = new GameObject("Player") { layer = 2 };
        playerObject.transform.position = position;
        playerObject.AddComponent<Rigidbody2D>();
        playerObject.AddComponent<BoxCollider2D>();
        playerObject.AddComponent<SpriteRenderer>();
        playerObject.AddComponent<Animator>();
        PlayerSoundManager sounds = playerObject.AddComponent<PlayerSoundManager>();
        sounds.mainSource = playerObject.AddComponent<AudioSource>();
        sounds.secondSource = playerObject.AddComponent<AudioSource>();
        sounds.keys = new List<string> { "Gulp", "Chomp", "Positive", "Negative", "Pressure", "Thud", "Die", "Jump" };
        sounds.clips = sounds.keys.Select(key => new AudioClip { name = key, length = 0.5f }).ToList();

        Player player = playerObject.AddComponent<Player>();
        player.settings = Settings();
        player.InitialBenzo = Popup("InitialBenzo", true);
        player.InitialOpiod = Popup("InitialOpiod", true);
        player.CombinedDrugs = Popup("CombinedDrugs", true);
        player.AlcoholAndDrugs = Popup("AlcoholAndDrugs", true);
        player.Nirvana = Popup("Nirvana", true);
        player.Overdose = Popup("Overdose", true);
        player.firstAlcohol = Popup("firstAlcohol", false);
        player.secondAlcohol = Popup("secondAlcohol", false);
        player.healthyChoice = Popup("healthyChoice", false);
        player.story = Popup("story", true);
        player.sunPosition = new Vector2(0, 30);
        return player;
    }

    static void BuildGameManager(Player player)
    {
        GameObject canvas = new GameObject("Canvas");
        GameObject badge = new GameObject("Badge");
        badge.AddComponent<Image>();
        EffectBadge effect = badge.AddComponent<EffectBadge>();
        effect.fillImage = Window("Fill", badge, true).GetComponent<Image>();

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.panel = Window("Panel", canvas, true);
        manager.badge = Engine.Prefab(badge);
        manager.anxietyIndicator = Window("AnxietyIndicator", canvas, true);
        manager.pauseWindow = Window("PauseWindow", canvas, false);
        manager.popupWindow = Window("PopupWindow", canvas, false);
        manager.popupWindow.AddComponent<Popup>();
        manager.scoreWindow = Window("ScoreWindow", canvas, false);
        manager.scoreText = new GameObject("ScoreText").AddComponent<Text>();
        manager.scoreText.transform.SetParent(manager.scoreWindow.transform);
        manager.textBox = Window("TextBox", canvas, false);
        manager.gameOverWindow = Window("GameOverWindow", canvas, false);
        manager.player = player;
        manager.naturalAnxietyGainPerSecond = 2;
        manager.AnxietyPopup = Popup("Anxiety", true);
    }

    static void BuildStation(string name, Vector3 position, InteractableTypeObject type, PopupObject popup)
    {
        GameObject station = new GameObject(name);
        station.transform.position = position;
        station.AddComponent<SpriteRenderer>();
        station.AddComponent<BoxCollider2D>().isTrigger = true;
        HealthStation health = station.AddComponent<HealthStation>();
        health.type = type;
        health.popup = popup;
    }

    static GameObject Window(string name, GameObject parent, bool active)
    {
        GameObject window = new GameObject(name);
        window.transform.SetParent(parent.transform);
        window.AddComponent<Image>();
        window.SetActive(active);
        return window;
    }

    static InteractionSettingsObject Settings()
    {
        InteractionSettingsObject settings = ScriptableObject.CreateInstance<InteractionSettingsObject>();
        settings.AlcoholAndPainkillerClash = Rule(20, 50, true, 2, false);
        settings.AlcoholUsage = new[] { Rule(-10, 10, false, 0, false), Rule(10, 30, true, 1, false), Rule(30, 60, true, 2, true) };
        settings.PainkillerComboClash = Rule(25, 60, false, 2, false);
        settings.BenzoUsage = new[] { Rule(-15, 20, false, 0, false), Rule(15, 40, false, 1, true) };
        settings.OpiodUsage = new[] { Rule(-20, 30, false, 0, false), Rule(20, 50, true, 1, true) };
        settings.Vegetable = Rule(-5, 0, false, 0, false);
        return settings;
    }

    static InteractionSettingsObject.Interaction Rule(int anxiety, float speedPercent, bool reverse, int platforms, bool dies)
    {
        return new InteractionSettingsObject.Interaction
        {
            anxietyAdjustment = anxiety,
            speedAdjustmentPercent = speedPercent,
            reverseControls = reverse,
            platformsToFallThrough = platforms,
            dies = dies
        };
    }

    static InteractableTypeObject Type(InteractableClass classification, MovementType movement, Vector2 velocity)
    {
        InteractableTypeObject type = ScriptableObject.CreateInstance<InteractableTypeObject>();
        type.name = classification.ToString();
        type.classification = classification;
        type.movementType = movement;
        type.baseMovementVelocity = velocity;
        type.duration = 5;
        type.spriteAnimation = Animation(4);
        type.sound = new AudioClip();
        type.uiSprite = new Sprite();
        type.uiBar = new Sprite();
        return type;
    }

    static PopupObject Popup(string name, bool withImage)
    {
        PopupObject popup = ScriptableObject.CreateInstance<PopupObject>();
        popup.name = name;
        popup.popupImage = withImage ? new Sprite() : null;
        popup.textBoxImage = new Sprite();
        return popup;
    }

    static SpriteAnimation Animation(int frames)
    {
        return new SpriteAnimation { sprite = Sprites(frames), animationSpeed = 0.1f };
    }

    static Sprite[] Sprites(int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite()).ToArray();
    }
}
