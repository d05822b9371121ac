using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the game's scenes in code, as the engine would load them. Art and sound are blank
/// placeholders named for what they stand for. In the house, +z is straight ahead of the player's start.
/// </summary>
public static class Scenes
{
    public static GameObject player, figure;
    public static GameObject[] lights;

    public static void Register()
    {
        Engine.scenes["House"] = House;
        Engine.scenes["Lose"] = Lose;
        Engine.scenes["DeadEnd"] = DeadEnd;
        Engine.scenes["Ending"] = Ending;
        Engine.scenes["Menu"] = () => { };
    }

    static GameObject Make(string name, float x, float y, float z, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        made.transform.position = new Vector3(x, y, z);
        if (parent != null) made.transform.parent = parent.transform;
        return made;
    }

    static BoxCollider Box(GameObject on, float x, float y, float z, bool trigger = false)
    {
        BoxCollider box = on.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        return box;
    }

    static AudioClip Clip(string name) { return new AudioClip { name = name }; }
    static Texture Art(string name) { return new Texture { name = name }; }
    static Shader Shader(string name) { return new Shader { name = name }; }

    static Transform[] Points(string name, params float[] xyz)
    {
        List<Transform> points = new List<Transform>();
        for (int i = 0; i < xyz.Length; i += 3)
            points.Add(Make(name + (i / 3 + 1), xyz[i], xyz[i + 1], xyz[i + 2]).transform);
        return points.ToArray();
    }

    public static void House()
    {
        player = Make("Player", 0, 1, 0);
        player.tag = "Player";
        player.AddComponent<CharacterController>();
        player.AddComponent<AudioSource>();
        player.AddComponent<MouseLook>().smoothSpeed = 10;

        GameObject camera = Make("MainCamera", 0, 1.6f, 0, player);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        MouseLook lookY = camera.AddComponent<MouseLook>();
        lookY.axes = MouseLook.RotationAxes.MouseY;
        lookY.smoothSpeed = 10;
        GrayscaleEffect grayscale = camera.AddComponent<GrayscaleEffect>();
        grayscale.shader = Shader("GrayscaleShader");
        grayscale.textureRamp = Art("GrayscaleRamp");
        camera.AddComponent<EdgeDetectEffect>().shader = Shader("EdgeDetectShader");
        ColorCorrectionEffect correction = camera.AddComponent<ColorCorrectionEffect>();
        correction.shader = Shader("ColorCorrectionShader");
        correction.textureRamp = Art("ColorCorrectionRamp");

        FootstepsWhenStopMoving footsteps = player.AddComponent<FootstepsWhenStopMoving>();
        footsteps.source = player.transform;
        footsteps.footsteps = new[] { Clip("footstep1"), Clip("footstep2") };

        // The image prefab waits below the ground, out of play, as an asset would.
        GameObject image = Make("Image", 0, -100, 0);
        GameObject imageChild = Make("ImagePrefab", 0, -100, 0, image);
        imageChild.AddComponent<Renderer>();
        imageChild.AddComponent<AudioSource>();
        imageChild.AddComponent<FadeOut>();
        Box(imageChild, 1, 2, 0.1f);
        ImageAppearingFadingOut images = player.AddComponent<ImageAppearingFadingOut>();
        images.pt = image;
        images.audioOnSpawn = Clip("imageAppears");
        images.spawnPoints = Points("ImageSpawn", 4, 1.5f, 8, -4, 1.5f, 8, 8, 1.5f, -4, -8, 1.5f, -4);

        lights = new[] { Make("Light_Hall", 0, 2.8f, 2), Make("Light_Kitchen", 6, 2.8f, 4), Make("Light_Bedroom", -6, 2.8f, 12) };
        foreach (GameObject light in lights) light.AddComponent<Light>();
        GameObject lightSwitch = Make("LightSwitch", 0, 1.6f, 3);
        Box(lightSwitch, 0.3f, 0.3f, 0.2f);
        LightSwitch switchScript = lightSwitch.AddComponent<LightSwitch>();
        switchScript.lights = lights;
        switchScript.on = Clip("switchOn");
        switchScript.off = Clip("switchOff");

        RulesNotBreak rules = player.AddComponent<RulesNotBreak>();
        rules.mainSwitch = lightSwitch;
        rules.outsideTriggers = new Collider[] { Box(Make("OutsideFront", 0, 1, -11), 30, 4, 6, true), Box(Make("OutsideBack", 0, 1, 23), 30, 4, 6, true) };

        GameObject phone = Make("Phone", 6, 1.5f, 3);
        phone.tag = "Phone";
        Box(phone, 0.5f, 0.5f, 0.5f);
        PhoneRinging ringing = phone.AddComponent<PhoneRinging>();
        ringing.ringSound = Clip("phoneRing");
        ringing.messageSound = Clip("phoneMessage");

        GameObject piano = Make("Piano_Scare", -6, 0.75f, 4);
        Box(piano, 2, 1.5f, 1);
        PianoEvent pianoEvent = piano.AddComponent<PianoEvent>();
        pianoEvent.theAudio = Clip("pianoChord");
        pianoEvent.minDistance = 3;

        figure = Make("MidnightMan", 0, 1, 15);
        figure.tag = "MidnightMan";
        figure.transform.localScale = new Vector3(1, 2, 1);
        MidnightManAI ai = figure.AddComponent<MidnightManAI>();
        ai.certainSpawnLocations = Points("MidnightManSpawn", 0, 0, 15, 8, 0, 12, -6, 0, 6.5f);
        ai.chaseMargin = 2;
        ai.minSpawnTime = 20;
        ai.maxSpawnTime = 40;
        ai.sloooowSpeed = 0.5f;
        ai.slowChaseSpeed = 1;
        ai.minDistance = 5;
        ai.maxDistance = 10;
        GameObject figureTrigger = Make("MidnightManTrigger", 0, 1, 15, figure);
        Box(figureTrigger, 2, 2.2f, 2, true);
        figureTrigger.AddComponent<MidnightManIgnoreCollision>().rigidbody.isKinematic = true;
        Make("MidnightManOnOff", 0, 0, 0).AddComponent<MidnightManOnOff>();

        KnocksOutside knocks = Make("Knocks", 0, 0, 0).AddComponent<KnocksOutside>();
        knocks.fixedKnockPositions = Points("KnockPosition", 0, 1, -8, 9, 1.5f, 2);
        foreach (Transform position in knocks.fixedKnockPositions) position.gameObject.AddComponent<AudioSource>();
        knocks.knockSounds = new[] { Clip("knock1"), Clip("knock2") };

        Screamer screamer = Make("Screamer", 0, 0, 0).AddComponent<Screamer>();
        screamer.gui = Art("ScreamerFace");
        screamer.guiRect = new Rect(0, 0, 800, 600);
        screamer.sound = Clip("scream");

        ShelfDownFall shelfFall = player.AddComponent<ShelfDownFall>();
        shelfFall.sound = Clip("shelfCrash");
        shelfFall.shelves = new GameObject[3];
        Transform[] shelves = Points("Shelf", -3, 2, 6, 3, 2, 6, -6, 2, -3);
        for (int i = 0; i < shelves.Length; i++)
        {
            GameObject shelf = shelfFall.shelves[i] = shelves[i].gameObject;
            Box(shelf, 1, 0.3f, 0.5f);
            shelf.AddComponent<Renderer>();
            shelf.AddComponent<AudioSource>();
            shelf.AddComponent<Rigidbody>().isKinematic = true;
        }

        // More events than maxTimes, all inactive, so Awake can always find enough to activate.
        ColliderEventController events = Make("ColliderEvents", 0, 0, 0).AddComponent<ColliderEventController>();
        events.minTimes = 1;
        events.maxTimes = 3;
        foreach (Transform colliderEvent in Points("ColliderEvent", -2, 1, 9, 2, 1, 9, -5, 1, 0, 5, 1, 0))
        {
            Box(colliderEvent.gameObject, 1, 2, 1, true);
            colliderEvent.gameObject.active = false;
            events.colliderEvent.Add(colliderEvent);
        }
    }

    static GameObject Text(string name, string preset)
    {
        GameObject text = Make(name, 0, 0, 0);
        text.AddComponent<Renderer>();
        TextMesh mesh = text.AddComponent<TextMesh>();
        if (preset != null) mesh.text = preset;
        return text;
    }

    public static void Lose()
    {
        Text("RulesText", "You broke a rule.").AddComponent<RulesSceneText>();
    }

    public static void DeadEnd()
    {
        Text("DeadEndText", null).AddComponent<DeadEndSceneText>().ritualStageTexts =
            new[] { "Ritual stage 1 text", "Ritual stage 2 text", "Ritual stage 3 text" };
    }

    public static void Ending()
    {
        GameObject screen = Make("EndingScreen", 0, 0, 0);
        screen.AddComponent<Renderer>();
        ReturnToMenu returnToMenu = screen.AddComponent<ReturnToMenu>();
        returnToMenu.movie = new MovieTexture { name = "EndingMovie", audioClip = Clip("EndingMovieSound") };
        returnToMenu.Scene_Name = "Menu";
        returnToMenu.Seconds = 30;
    }
}
