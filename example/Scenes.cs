/*
 * Builds each scene in code. Register maps the names Splash, Main and Prototype to builder
 * methods, and Engine.Load runs a builder while building is set, so Awake reaches the new objects
 * only after the whole builder has returned. Every object comes from Make, which parents and
 * places a new GameObject before adding its components. The builders then set the public fields by
 * hand. MainScene wires the fish, the flower, jellyfish and rock pools, the background, and
 * GameSettings with its sounds and UI panels, calling each pool's AddChildren only once that
 * pool's children exist.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The scenes, built in code from the project's own classes and the stand-ins. Art is a blank
/// placeholder: renderers with sizes, no images.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// AddScene overwrites by name, so Host.Start calling Register on each start only binds the
    /// same three builders again.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("Splash", Splash);
        Engine.AddScene("Main", MainScene);
        Engine.AddScene("Prototype", Prototype);
    }

    /// <summary>
    /// The parent is set before localPosition, so the position is relative to the parent; with a
    /// null parent the object is a root and the position is in world space.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 position, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = position;
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// T goes first in the component list, and the method returns that component. For example,
    /// Make&lt;CameraFollow&gt;("Main Camera", null, (0, 0, -10), typeof(Camera)) adds
    /// CameraFollow, then Camera, and returns the CameraFollow.
    /// </summary>
    static T Make<T>(string name, Transform parent, Vector3 position = default, params Type[] more) where T : Component =>
        Make(name, parent, position, more.Prepend(typeof(T)).ToArray()).GetComponent<T>();

    static void Splash()
    {
        FadeInOut fade = Make<FadeInOut>("Splash", null);
        fade.initialDelay = 0.5f;
        // The name must match one given to AddScene in Register.
        fade.fadeOutTo = "Main";
    }

    static void Prototype()
    {
        CameraFollow follow = Make<CameraFollow>("Main Camera", null, new Vector3(0f, 0f, -10f), typeof(Camera));
        // The tag is what lets Camera.main, used by Host.Status and Host.Look, find this camera.
        follow.tag = "MainCamera";
        follow.camSpeed = 2f;
        movemouse marker = Make<movemouse>("Marker", null, default, typeof(Renderer));
        playerFish fish = Make<playerFish>("Fish", null, default, typeof(Renderer), typeof(Animator));
        fish.tag = "Player";
        // The links run marker, fish, camera: the fish's target is the marker, and the camera
        // follows the fish.
        fish.target = marker.transform;
        fish.animator = fish.GetComponent<Animator>();
        follow.target = fish.transform;
    }

    static void MainScene()
    {
        Camera camera = Make<Camera>("Main Camera", null, new Vector3(0f, 0f, -10f));
        camera.tag = "MainCamera";
        // The view is 20 units high; with the 720 by 1280 screen, Host.Look's view is 20 * 720 /
        // 1280 = 11.25 units wide.
        camera.orthographicSize = 10f;
        // As a child of the camera at local z 10, the background sits at world z 0 and moves with
        // the camera. Both Edge and Boat take it as their reference.
        Transform touchBackground = Make<FitToScreenSize>("Touch Background", camera.transform, new Vector3(0f, 0f, 10f), typeof(Renderer)).transform;
        SnapToObjectBounds edge = Make<SnapToObjectBounds>("Edge", null, default, typeof(Renderer));
        edge.snapObject = touchBackground;
        edge.positionOffset = new Vector2(0f, -1f);

        // Rigidbody is listed first, so it is the component returned. The Player tag is how
        // Host.Status finds the fish.
        Rigidbody body = Make<Rigidbody>("Fish", null, default, typeof(Collider), typeof(Renderer), typeof(Animator));
        body.tag = "Player";
        body.drag = 2f;
        body.angularDrag = 20f;
        body.renderer.size = new Vector3(1f, 2f, 1f);
        FishController fish = body.gameObject.AddComponent<FishController>();
        fish.mainCamera = camera.transform;
        fish.fishPositionSpeed = 10f;
        fish.speedBurstSpeed = 30f;
        fish.cameraSpeed = 2f;
        // The boost, shock and combo objects are children of the fish, so they move with it.
        fish.boostAnimation = Make("Boost", fish.transform, default);
        fish.shockAnimation = Make("Shock", fish.transform, default);
        fish.comboAnimation = Make("Combo", fish.transform, default);
        // Sparkles hang under Combo, so activating or deactivating Combo carries them too.
        Make("Sparkles", fish.comboAnimation.transform, default, typeof(ParticleSystem));
        fish.sfxBoost = Make<AudioSource>("Boost Sound", fish.transform);

        CollectableItems flowers = Make<CollectableItems>("Flowers", null);
        flowers.density = 2;
        flowers.respawnFadeInOut = true;
        flowers.respawnFieldOfView = 90;
        flowers.respawnSpreadMin = 6f;
        flowers.respawnSpreadMax = 20f;
        // Both flowers must be direct children of the pool before AddChildren; the Big Flower
        // alone gets a RespawnOverride with its own field of view, distance and delay.
        Flower("Flower", flowers.transform);
        RespawnOverride respawnOverride = Flower("Big Flower", flowers.transform).gameObject.AddComponent<RespawnOverride>();
        respawnOverride.respawnFieldOfView = 60;
        respawnOverride.respawnDistance = 50f;
        respawnOverride.respawnDelay = 3f;
        flowers.AddChildren();

        // Enemies is a plain parent for the jellyfish pool and the boat, and GameSettings takes
        // the whole object.
        GameObject enemies = Make("Enemies", null, default);
        ObjectPool jellies = Make<ObjectPool>("Jellyfish", enemies.transform);
        jellies.respawnSpreadMin = 12f;
        JellyFish jelly = Make<JellyFish>("Jelly", jellies.transform, default, typeof(Renderer), typeof(Rigidbody), typeof(Collider));
        jelly.tag = "Enemy";
        jelly.numberOfTentacleSegments = 4;
        jelly.renderer.size = new Vector3(1.5f, 1.5f, 1f);
        // The tentacle is a child of the jelly inside the pool when AddChildren is called.
        Make("Tentacle", jelly.transform, default, typeof(Renderer), typeof(Rigidbody), typeof(HingeJoint)).renderer.size = new Vector3(0.3f, 0.5f, 1f);
        jellies.AddChildren();
        Boat boat = Make<Boat>("Boat", enemies.transform, default, typeof(Renderer), typeof(Collider), typeof(Uni2DSprite), typeof(Shadow));
        boat.tag = "Enemy";
        boat.touchBackground = touchBackground;
        boat.renderer.size = new Vector3(1f, 3f, 1f);

        TerrainObjects rocks = Make<TerrainObjects>("Rocks", null);
        rocks.terrainMinRadius = 1.5f;
        rocks.terrainMaxRadius = 3f;
        rocks.randomisation = 0.5f;
        rocks.respawnSpreadMin = 8f;
        Rock("Rock", rocks.transform);
        // Only this rock gets an AudioSource and TriggerSFX; the plain Rock has neither.
        GameObject noisyRock = Rock("Noisy Rock", rocks.transform);
        noisyRock.AddComponent<AudioSource>();
        noisyRock.AddComponent<TriggerSFX>();
        rocks.AddChildren();

        TiledBackground background = Make<TiledBackground>("Background", null, new Vector3(0f, 0f, 5f));
        Make("Tile", background.transform, default, typeof(Renderer));
        Make<FloatingObject>("Lily Pad", null, new Vector3(3f, 4f, 1f), typeof(Renderer));

        // The name must stay exactly "GAME SETTINGS": CollectableItem.GetGameSettings and
        // CollectableItems.ComboAnimation find the object by it.
        GameSettings settings = Make<GameSettings>("GAME SETTINGS", null);
        settings.collectableItems = flowers;
        settings.enemies = enemies;
        settings.background = background;
        // Music plays at volume 0.2 and the effects at 1.
        settings.musicMenu = Sound("Menu Music", settings.transform, 0.2f);
        settings.musicGame = Sound("Game Music", settings.transform, 0.2f);
        settings.sfxButton = Sound("Button Sound", settings.transform, 1f);
        settings.sfxTime = Sound("Time Up Sound", settings.transform, 1f);

        Transform ui = Make("UI Root", null, default).transform;
        settings.mainTitle = Make<UITexture>("Title", ui);
        settings.backgroundUI = Make<UITexture>("Menu Background", ui);
        settings.highScoreMenu = Make<HighScoreLabel>("High Score", ui, default, typeof(UILabel));
        // The label lives on the same object as HighScoreLabel, and the score field must point to
        // it by hand.
        settings.highScoreMenu.score = settings.highScoreMenu.GetComponent<UILabel>();

        // Each button is named after its action, so Host's "click play" finds it by that name.
        // Names such as play, back, menu and twitter repeat across panels.
        settings.mainMenu = Panel("Main Menu", ui, SimpleButton.ButtonMode.play, SimpleButton.ButtonMode.practice,
            SimpleButton.ButtonMode.options, SimpleButton.ButtonMode.about, SimpleButton.ButtonMode.twitter);
        settings.hud = Panel("HUD", ui, SimpleButton.ButtonMode.pause);
        settings.hudTimeUi = Make<UILabel>("Time", settings.hud.transform, default, typeof(TweenColor));
        // Disabled at build so the time colour tween does not start on the first Update; an
        // enabled tween moves toward its target value.
        settings.hudTimeUi.GetComponent<TweenColor>().enabled = false;
        settings.hudScoreContainerUI = Make("Score Board", settings.hud.transform, default);
        settings.hudScoreUi = Make<UILabel>("Score", settings.hudScoreContainerUI.transform);
        settings.comboUI = Make<UILabel>("Combo", settings.hud.transform);
        settings.pauseMenu = Panel("Pause Menu", ui, SimpleButton.ButtonMode.options, SimpleButton.ButtonMode.howToPlay,
            SimpleButton.ButtonMode.endScreen, SimpleButton.ButtonMode.menu);
        settings.continueButton = Make<SimpleButton>("continue", settings.pauseMenu.transform);
        settings.options = Panel("Options", ui, SimpleButton.ButtonMode.back);
        SoundToggle(SoundButton.Mode.music, settings.options.transform);
        SoundToggle(SoundButton.Mode.sfx, settings.options.transform);
        settings.howToPlayNormal = Panel("How To Play Normal", ui, SimpleButton.ButtonMode.play, SimpleButton.ButtonMode.back);
        // GetChild(0) and GetChild(1) rely on Panel creating the buttons in the order given, so
        // the play or practice button is child 0 and back is child 1.
        settings.howToPlayNormalPlayButton = settings.howToPlayNormal.transform.GetChild(0).gameObject;
        settings.howToPlayNormalBackButton = settings.howToPlayNormal.transform.GetChild(1).gameObject;
        settings.howToPlayEasy = Panel("How To Play Easy", ui, SimpleButton.ButtonMode.practice, SimpleButton.ButtonMode.back);
        settings.howToPlayEasyPlayButton = settings.howToPlayEasy.transform.GetChild(0).gameObject;
        settings.howToPlayEasyBackButton = settings.howToPlayEasy.transform.GetChild(1).gameObject;
        settings.scienceBehindGame = Panel("About", ui, SimpleButton.ButtonMode.back);
        settings.endScreenNormal = Panel("End Screen Normal", ui, SimpleButton.ButtonMode.playAgain, SimpleButton.ButtonMode.menu,
            SimpleButton.ButtonMode.twitter);
        settings.endScreenScoreUi = Make<UILabel>("Final Score", settings.endScreenNormal.transform);
        settings.endScreenHighScoreUi = Make<UILabel>("Best Score", settings.endScreenNormal.transform);
        settings.endScreenEasy = Panel("End Screen Easy", ui, SimpleButton.ButtonMode.playAgain, SimpleButton.ButtonMode.menu);

        settings.facts = settings.gameObject.AddComponent<Facts>();
        settings.facts.factLabel = Make<UILabel>("Fact", settings.endScreenNormal.transform);
        // With three facts, Facts.RandomFact's Random.Range(0, 3) picks an index from 0 to 2.
        settings.facts.facts = new[]
        {
            "Bees carry pollen from flower to flower.",
            "A jellyfish has no brain and no bones.",
            "Many fish can see colours that we can't.",
        };
    }

    /// <summary>
    /// Buttons are created in argument order with action.ToString() as their name, which the
    /// GetChild indices and click-by-name rely on.
    /// </summary>
    static UIPanel Panel(string name, Transform ui, params SimpleButton.ButtonMode[] buttons)
    {
        UIPanel panel = Make<UIPanel>(name, ui);
        foreach (SimpleButton.ButtonMode action in buttons)
            Make<SimpleButton>(action.ToString(), panel.transform).action = action;
        return panel;
    }

    static void SoundToggle(SoundButton.Mode mode, Transform panel)
    {
        // The names come from the enum, such as "music", with children "music on" and "music off".
        SoundButton button = Make<SoundButton>(mode.ToString(), panel);
        button.action = mode;
        button.onState = Make(mode + " on", button.transform, default);
        button.offState = Make(mode + " off", button.transform, default);
    }

    static AudioSource Sound(string name, Transform parent, float volume)
    {
        AudioSource sound = Make<AudioSource>(name, parent);
        sound.volume = volume;
        return sound;
    }

    static FlowerPickup Flower(string name, Transform pool)
    {
        FlowerPickup flower = Make<FlowerPickup>(name, pool, default, typeof(Renderer), typeof(Collider));
        flower.GetComponent<Collider>().isTrigger = true;
        // Only Normal stays active, the same state that CollectableItem.Reset sets.
        flower.normalState = Make("Normal", flower.transform, default);
        flower.hitSuccessState = Make("Success", flower.transform, default);
        flower.hitSuccessState.SetActive(false);
        flower.hitFailState = Make("Fail", flower.transform, default);
        flower.hitFailState.SetActive(false);
        flower.sfxSuccess = Make<AudioSource>("Success Sound", flower.transform);
        flower.sfxFail = Make<AudioSource>("Fail Sound", flower.transform);
        return flower;
    }

    static GameObject Rock(string name, Transform pool)
    {
        // RandomTerrain is created together with the path and path terrain components it sits
        // beside, plus a renderer and a collider.
        RandomTerrain rock = Make<RandomTerrain>(name, pool, default, typeof(Renderer), typeof(Collider), typeof(Ferr2D_Path),
            typeof(Ferr2DT_PathTerrain));
        rock.detail = 2f;
        return rock.gameObject;
    }
}
