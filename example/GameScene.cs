// The host's scene: builds what the Unity scene file and the project's assets hold, with the
// project's own classes and blank placeholders for the art.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Water;

public static class GameScene
{
    // The scene's objects by name, inactive ones too, as the scene file's references reach them.
    public static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

    static readonly string[] activeAtStart = { "loadingpanel", "soundon", "car1", "c1", "nextbtn", "selectbtn", "bg", "playercamera",
        "_LevelButtonsContainer", "_LevelButtonsContainer2", "_LevelButtonsContainer3", "_LevelButtonsContainer4" };

    public static MenuManager Build(string prefsFile)
    {
        Host.Clear();
        GoogleMobileAds.Api.BannerView.all.Clear();
        objects.Clear();
        PlayerPrefs.Open(prefsFile);

        GameObject camera = Make("Camera", null);
        CameraController follow = camera.AddComponent<CameraController>();
        follow._PositionOffset = new Vector3(0f, 3f, -15f);
        follow._RotationOffset = new Vector3(0f, 1f, 0f);
        camera.AddComponent<CameraShake>();

        GameObject canvas = Make("Canvas", null);
        GameObject menu = Make("MenuManager", null);
        menu.SetActive(false);
        MenuManager manager = menu.AddComponent<MenuManager>();
        menu.AddComponent<PlayButton>();
        manager._NumberLevels = 40;

        // The screens, panels and marks that MenuManager names, each under its screen.
        var parents = new Dictionary<string, string>
        {
            { "_LevelButtonsContainer", "_LevelSelect1" }, { "_LevelButtonsContainer2", "_LevelSelect2" },
            { "_LevelButtonsContainer3", "_LevelSelect3" }, { "_LevelButtonsContainer4", "_LevelSelect4" },
            { "car1", "cargarage" }, { "car2", "cargarage" }, { "car3", "cargarage" }, { "car4", "cargarage" },
            { "_CrashedSubScreen", "_CrashedScreen" }, { "_SkipLevel", "_CrashedScreen" }, { "_LoadingImage", "_LoadScreen" },
            { "_TimeLabel", "_GameScreen2" }, { "_DistanceLabel", "_GameScreen2" }, { "_LevelLabel", "_GameScreen1" },
            { "_WinLabel", "_WinScreen" }, { "_CrashedLabel", "_CrashedScreen" }, { "_PauseInfoLabel", "_PausedScreen" },
            { "_LoadingLabel", "_LoadScreen" }, { "highscoretext", "_WinScreen" }, { "highscoretextgameplay", "_GameScreen2" },
            { "_ScrollRect", "_LevelSelect1" }, { "fliptext", "_GameScreen2" },
        };
        foreach (string n in new[] { "c1", "c2", "c3", "c4", "nextbtn", "prebtn", "selectbtn", "cl1", "cl2", "cl3", "CU1", "CU2", "CU3" })
            parents[n] = "_CarSelect";
        GameObject Parent(string name) => parents.TryGetValue(name, out string p) ? objects[p] : canvas;
        FieldInfo[] fields = typeof(MenuManager).GetFields().Where(f => !f.Name.Contains("Prefab")).ToArray();
        foreach (FieldInfo f in fields.Where(f => f.FieldType == typeof(GameObject)).OrderBy(f => parents.ContainsKey(f.Name)))
            f.SetValue(manager, Make(f.Name, Parent(f.Name)));
        foreach (FieldInfo f in fields.Where(f => f.FieldType == typeof(GameObject)))
            objects[f.Name].SetActive(activeAtStart.Contains(f.Name));
        foreach (FieldInfo f in fields.Where(f => typeof(Graphic).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(ScrollRect)))
            f.SetValue(manager, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(f.FieldType)
                .Invoke(Make(f.Name, Parent(f.Name)), null));
        foreach (FieldInfo f in fields.Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(manager, new AudioClip { name = f.Name.Trim('_').Replace("Clip", "") });
        manager._GameScreen1.AddComponent<CanvasGroup>();
        manager._CameraShake = camera.GetComponent<CameraShake>();
        manager._SFXSource = Make("SFX", menu).AddComponent<AudioSource>();
        manager._MusicAudioSource = Make("Music", menu).AddComponent<AudioSource>();
        manager._MusicAudioSource.volume = 0f;

        manager._LevelButtonPrefab = Asset("LevelButton");
        manager._LevelButtonPrefab.AddComponent<LevelButtonScript>();
        Child("Text", manager._LevelButtonPrefab).AddComponent<Text>();
        Host.MakeAsset(manager._LevelButtonPrefab, "LevelButton");
        manager._MotoPrefab = Bike("Moto");
        manager._MotoPrefab1 = Bike("Moto1");
        manager._MotoPrefab2 = Bike("Moto2");
        manager._MotoPrefab3 = Bike("Moto3");
        manager._MotorCyclePrefab = manager._MotoPrefab;
        manager._MotoGhostPrefab = Asset("MotoGhost");
        manager._MotoGhostPrefab.AddComponent<MeshRenderer>();
        manager._MotoGhostPrefab.AddComponent<InputVCR>();
        Host.MakeAsset(manager._MotoGhostPrefab, "MotoGhost");
        for (int i = 1; i <= manager._NumberLevels; i++)
            Level(i);

        Make("ADManager", null).AddComponent<ADManager>();
        loading splash = Make("Splash", null).AddComponent<loading>();
        splash.loadingpanel = Make("loadingpanel", canvas);
        splash.mainpanel = manager._MainMenu;
        menu.SetActive(true);
        return manager;
    }

    static GameObject Make(string name, GameObject parent)
    {
        GameObject g = Child(name, parent);
        objects[name] = g;
        return g;
    }

    static GameObject Child(string name, GameObject parent)
    {
        var g = new GameObject(name);
        if (parent != null)
            g.transform.SetParent(parent.transform, false);
        return g;
    }

    // An asset's root: inactive while it is built, so that it gets no messages.
    static GameObject Asset(string name)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        return g;
    }

    static GameObject Part(string name, GameObject parent, float x, float y, string tag = "Untagged", bool trigger = false)
    {
        GameObject g = Child(name, parent);
        g.tag = tag;
        g.transform.localPosition = new Vector3(x, y, 0f);
        g.AddComponent<BoxCollider>().isTrigger = trigger;
        return g;
    }

    static Rigidbody Body(GameObject g, bool kinematic)
    {
        Rigidbody r = g.AddComponent<Rigidbody>();
        r.isKinematic = kinematic;
        return r;
    }

    static GameObject Bike(string name)
    {
        GameObject bike = Asset(name);
        bike.tag = "Player";
        bike.AddComponent<BoxCollider>();
        Motorcycle_Controller controller = bike.AddComponent<Motorcycle_Controller>();
        controller.body = Body(Part("body", bike, 0f, 1f), false);
        GameObject rider = Part("rider", controller.body.gameObject, 0f, 1f, trigger: true);
        rider.AddComponent<BodyTrigger>();
        controller.rider = Body(rider, true);
        controller.frontFork = Body(Part("frontFork", bike, 1f, 0.5f), true);
        controller.rearFork = Body(Part("rearFork", bike, -1f, 0.5f), true);
        controller.frontWheel = Wheel("frontWheel", bike, 1.2f, true);
        controller.rearWheel = Wheel("rearWheel", bike, -1.2f, false);
        controller.exhaustParticle = Child("exhaust", bike).AddComponent<ParticleSystem>();
        controller._IdleAudio = Child("idle", bike).AddComponent<AudioSource>();
        controller._ThrottleAudio = Child("throttle", bike).AddComponent<AudioSource>();
        Host.MakeAsset(bike, name);
        return bike;
    }

    static Rigidbody Wheel(string name, GameObject bike, float x, bool front)
    {
        GameObject wheel = Part(name, bike, x, 0f);
        SendCollisionToParent contacts = wheel.AddComponent<SendCollisionToParent>();
        contacts.isFront = front;
        contacts.flame = Child("flame", wheel);
        contacts.flame.SetActive(false);
        contacts.tunelMaterial = new Material { name = "tunnel" };
        return Body(wheel, false);
    }

    static void Level(int number)
    {
        GameObject level = Asset("Level" + number);
        level.tag = "Level";
        Part("Start", level, 0f, 1f).AddComponent<StartController>();
        Part("Ground", level, 100f, -1f, "Ground");
        Part("Finish", level, 200f, 1f, "Finish", true);
        Part("finishpoint", level, 200f, 0f);
        foreach (var (name, x) in new[] { ("CheckpointA", 60f), ("CheckpointB", 130f) })
            Part(name, level, x, 1f, "checkpoint", true).AddComponent<CheckPointController>();
        foreach (var (name, x) in new[] { ("coin1", 30f), ("coin2", 90f) })
        {
            GameObject coin = Part(name, level, x, 2f, "coin", true);
            coin.AddComponent<AudioSource>().enabled = false;
            coin.AddComponent<SpriteRenderer>();
            Child("coineffect", coin).SetActive(false);
        }
        Part("bomb", level, 110f, 0f, "bomb");
        Part("hurdle", level, 150f, 0f, "hurdle");
        Part("tunel", level, 170f, 2f, "tunel").AddComponent<MeshRenderer>().material = new Material { name = "rock" };
        Body(Part("brokewood", level, 120f, 3f, "brokewood"), true);
        foreach (string tag in new[] { "animobject", "moveforward" })
        {
            GameObject animated = Part(tag + "parent", level, 80f, 5f);
            animated.AddComponent<Animator>().enabled = false;
            Part(tag, animated, 0f, -3f, tag, true);
        }
        Part("dhabaobject", level, 40f, 1f, "dhabaobject", true);
        Part("dhabaobject1", level, 45f, 1f, "dhabaobject1", true);
        dhabamove dhaba = Part("dhaba", level, 50f, 4f).AddComponent<dhabamove>();
        dhaba.updown = Part("updown", dhaba.gameObject, 0f, 1f);
        dhaba.updown.AddComponent<Animator>().enabled = false;
        dhaba.downup = Part("downup", dhaba.gameObject, 0f, -1f);
        dhaba.downup.AddComponent<Animator>().enabled = false;
        Part("rotaion", level, 20f, 3f).AddComponent<rotaion>().speed = 90f;
        Part("rotaionx", level, 22f, 3f).AddComponent<rotaionx>().speed = 90f;
        Part("rotaionz", level, 24f, 3f).AddComponent<rotaionz>().speed = 90f;
        Part("rotaionPz", level, 26f, 3f).AddComponent<rotaionPz>().speed = 90f;
        GameObject water = Part("water", level, 140f, -2f);
        water.AddComponent<MeshRenderer>().material = new Material { name = "water" };
        water.AddComponent<Scrollwater>();
        water.AddComponent<WaterBase>();
        water.AddComponent<Displace>();
        GameObject waves = Part("waves", level, 145f, -2f);
        waves.AddComponent<WaterBase>();
        waves.AddComponent<GerstnerDisplace>();
        TweenController tween = Part("tween", level, 160f, 1f).AddComponent<TweenController>();
        tween._PositionOffset = new Vector3(0f, 4f, 0f);
        tween._Speed = 2f;
        tween._Delay = 1f;
        GameObject prop = Part("prop", level, 175f, 0f);
        prop.AddComponent<AudioSource>();
        prop.AddComponent<PlaySoundOnCollision>()._AudioToPlay = new[] { new AudioClip { name = "crate" }, new AudioClip { name = "crate2" } };
        TractorPoint map = Part("minimapbike", level, 0f, 0f).AddComponent<TractorPoint>();
        map.finishpointmap = Part("minimapfinish", level, 0f, 0f);
        map.checkpointAmap = Part("minimapA", level, 0f, 0f);
        map.checkpointBmap = Part("minimapB", level, 0f, 0f);
        Host.MakeAsset(level, "Level" + number);
    }
}
