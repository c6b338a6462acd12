// The scenes that Unity would load from scene files: each object with its components, and every
// field that their code reads set, private [SerializeField] ones by reflection as Unity's loader does.
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Scenes
{
    /// <summary>
    /// Each builder runs again on every load of its scene, so a reload makes fresh objects. "Menu"
    /// holds a single object with a UIManager.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register("Menu", () => Make("Menu", Vector3.zero).AddComponent<UIManager>());
        SceneManager.Register("MainScene", MainScene);
    }

    /// <summary>
    /// The parent is set before localPosition, so the position is taken relative to it. With no
    /// parent the position is in world space.
    /// </summary>
    static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent);
        o.transform.localPosition = position;
        return o;
    }

    /// <summary>
    /// A new child object at the origin of parent's object, holding one new T.
    /// </summary>
    static T Add<T>(string name, Component parent) where T : Component, new() =>
        Make(name, Vector3.zero, parent.transform).AddComponent<T>();

    // Field name, value, field name, value...
    static void Wire(object target, params object[] fields)
    {
        // SetValue doesn't convert, so each value must already have the field's type; that is why
        // "MaxPenality" gets 3 but "MinSequenceTime" gets 3f. A name GetField can't find gives
        // null, and SetValue on it throws, which stops the scene build.
        for (int i = 0; i < fields.Length; i += 2)
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, fields[i + 1]);
    }

    static BoxCollider Box(GameObject o, Vector3 size, bool isTrigger)
    {
        var box = o.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    /// <summary>
    /// The clip is mono at 44100 samples a second, so the length comes back unchanged: 0.3 s is
    /// 13230 samples, and 13230 / 44100 = 0.3 s.
    /// </summary>
    static SoundClip Clip(string name, float seconds, AudioSource speaker) =>
        new SoundClip { name = name, clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false), speaker = speaker };

    static void MainScene()
    {
        // Red, blue, green and yellow for players one to four. The UI arrays below get clones, so
        // they share no edits with this array.
        var colors = new[] { new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 1, 0), new Color(1, 1, 0) };
        var parameters = ScriptableObject.CreateInstance<PlayersParameters>();
        Wire(parameters, "colorPlayerOne", colors[0], "colorPlayerTwo", colors[1], "colorPlayerThree", colors[2], "colorPlayerFour", colors[3]);

        // The camera stands fifteen up and twelve back, tilted 50 degrees down. The MainCamera tag
        // is what Camera.main looks for.
        var camera = Make("Main Camera", new Vector3(0, 15, -12));
        camera.tag = "MainCamera";
        camera.transform.localRotation = Quaternion.Euler(50, 0, 0);
        camera.AddComponent<Camera>();

        var input = Make("InputManager", Vector3.zero).AddComponent<InputManager>();
        input.input_status = new PlayerInput[4];

        for (int i = 0; i < 4; i++) Player(i, input, parameters);

        // The side walls at x = ±10.5 are 1 thick, so their inner faces are at ±10. The end walls
        // at z = ±8.5 put theirs at ±8, leaving a 20 by 16 floor. The walls are not triggers, so a
        // player's own box touching one sends no message.
        foreach (var (position, size) in new[] { (new Vector3(10.5f, 0, 0), new Vector3(1, 2, 18)), (new Vector3(-10.5f, 0, 0), new Vector3(1, 2, 18)),
            (new Vector3(0, 0, 8.5f), new Vector3(22, 2, 1)), (new Vector3(0, 0, -8.5f), new Vector3(22, 2, 1)) })
            Box(Make("Wall", position), size, false).gameObject.tag = "Wall";

        var health = Make("HealthBar", Vector3.zero).AddComponent<HealthBarLogic>();
        health.Bar = Add<Image>("Bar", health);
        health.Value = 1;

        var checker = Make("CheckerContemporanity", Vector3.zero).AddComponent<CheckerContemporanity>();

        // The key-sequence station: J, K, L, with a blank key image for each.
        var station = Make("RepairStation", new Vector3(-6, 0, -5));
        Box(station, new Vector3(2, 2, 2), true);
        var keys = new List<KeyImagePair>();
        // Each texture is 64 by 64 and named after its key, so Show prints that letter where the
        // texture appears.
        foreach (var key in new[] { "J", "K", "L" }) keys.Add(new KeyImagePair(0, new Texture2D(64, 64) { name = key }));
        var repair = station.AddComponent<Repair>();
        Screen(repair);
        Wire(repair, "sequence", new List<KeyCode> { KeyCode.J, KeyCode.K, KeyCode.L }, "MinSequenceTime", 3f, "MaxSequenceTime", 5f,
            "CaptureInputTimer", 0.2f, "MaxPenality", 3, "KeyImagePairs", keys, "playersParameters", parameters);

        var one = Make("RepairOnePlayer", new Vector3(6, 0, -5));
        Box(one, new Vector3(2, 2, 2), true);
        Terminal(one);
        var speaker = one.AddComponent<AudioSource>();
        Wire(one.AddComponent<SoundOption>(), "SoundClips", new[] { Clip("Repair", 1, speaker) });
        var onePlayer = one.AddComponent<RepairOnePlayer>();
        Screen(onePlayer);
        Wire(onePlayer, "MinSequenceTime", 4f, "MaxSequenceTime", 6f, "playersParameters", parameters, "inputManager", input);

        // The box is 16 wide, spanning x from -8 to 8 and z from 4 to 6, so two players standing
        // far apart along it can both be inside at once.
        var two = Make("RepairTwoPlayers", new Vector3(0, 0, 5));
        Box(two, new Vector3(16, 2, 2), true);
        var twoLights = Terminal(two);
        var twoPlayers = two.AddComponent<RepairTwoPlayers>();
        // TerminalCtrl is set directly, not through Wire, and gets the same lights that Terminal
        // added to this object.
        twoPlayers.TerminalCtrl = twoLights;
        Screen(twoPlayers);
        // dataObj and playersParameters both receive the one shared parameters asset.
        Wire(twoPlayers, "MinSequenceTime", 10f, "MaxSequenceTime", 51f, "CaptureInputTimer", 1f, "MaxPenality", 3, "dataObj", parameters,
            "playersParameters", parameters, "inputManager", input, "checkerContemporanity", checker);

        var emergencies = Make("UIRepairManager", Vector3.zero).AddComponent<UIRepairManager>();
        emergencies.Terminals = new[] { two, one };
        emergencies.Colors = (Color[])colors.Clone();
        emergencies.MainTimerMin = 2;
        emergencies.MainTimerMax = 4;

        var timer = Make("Timer", Vector3.zero);
        Add<TextMeshProUGUI>("TimerText", timer.transform);
        timer.AddComponent<Timer>();

        Make("Spinner", new Vector3(0, 1, -7)).AddComponent<AutoRotate>().RotateSpeed = 90;
        Make("Billboard", new Vector3(0, 2, -7)).AddComponent<LookAtCamera>();

        var shuffler = Make("Shuffler", Vector3.zero).AddComponent<ShuffleArrays>();
        shuffler.TestArrayInt = new[] { 1, 2, 3, 4, 5, 6, 7, 8 };
        shuffler.TestArrayColor = (Color[])colors.Clone();

        var cube = Make("LayerCube", new Vector3(5.5f, 1, -12));
        cube.AddComponent<MeshRenderer>();
        var layers = cube.AddComponent<PlayerMovement>();
        layers.backColor = new Color(0.2f, 0.2f, 0.2f);
        layers.middleColor = new Color(0.6f, 0.6f, 0.6f);
        layers.frontColor = Color.white;

        Make("WinScreen", Vector3.zero).AddComponent<WinScreenLogic>();
        Make("LoseScreen", Vector3.zero).AddComponent<LooseScreenLogic>();
    }

    static void Player(int index, InputManager input, PlayersParameters parameters)
    {
        // Players start at x = -6, -2, 2 and 6. That is 4 apart with 1-wide boxes, so no two touch
        // at the start, and all lie inside the walls.
        var player = Make("Player" + (index + 1), new Vector3(-6 + 4 * index, 0, 0));
        player.tag = "Player";
        Box(player, new Vector3(1, 1, 1), false);
        var look = player.AddComponent<MeshRenderer>();
        var speaker = player.AddComponent<AudioSource>();
        // Both clips point at the player's single AudioSource added just above.
        Wire(player.AddComponent<SoundOption>(), "SoundClips", new[] { Clip("Step", 0.3f, speaker), Clip("Repair", 1, speaker) });
        var movement = player.AddComponent<Movement>();
        movement.inputManager = input;
        movement.PlayerIndex = index;
        var information = player.AddComponent<PlayerInformation>();
        // Reading look.material makes the renderer create its material, and PlayerInformation gets
        // that same instance, so a color set on myMat is what the renderer shows.
        Wire(information, "dataObj", parameters, "myMat", look.material);
        Wire(player.AddComponent<Repairable>(), "InputManager", input);
        var animator = player.AddComponent<PlayerAnimator>();
        animator.myMovement = movement;
        animator.myInformation = information;
        animator.myAnimator = player.AddComponent<Animator>();
        var reader = player.AddComponent<InputReader>();
        reader.inputManager = input;
        reader.PlayerIndex = index;

        // The joint pieces stand at the front corners, out of the way of the player's own rays: two
        // players walking head-on meet male to female.
        foreach (var sex in new[] { Sex.Male, Sex.Female })
        {
            // The male joint sits at x 0.7 and the female at -0.7, one unit ahead, as children
            // that follow the player's position and turning. Each 1.2 trigger box spans z 0.4 to
            // 1.6 and overlaps the player's own box, which reaches 0.5, so each joint touches its
            // owner from the first frame. The two joints, at x 0.1 to 1.3 and -1.3 to -0.1, don't
            // touch each other.
            var joint = Make(sex + "Joint", new Vector3(sex == Sex.Male ? 0.7f : -0.7f, 0, 1), player.transform);
            Box(joint, new Vector3(1.2f, 1.2f, 1.2f), true);
            Wire(joint.AddComponent<InterlockingWithPlayers>(), "LerpMovementDuration", 1f, "InterlockDuration", 2f, "LerpRotationDuration", 1f,
                "RotationThreshold", 0.1f, "MovementThreshold", 0.1f, "gender", sex, "owner", player);
        }
    }

    // The terminal's lights: the left one a material asset, the right one an object of its own.
    static TerminalController Terminal(GameObject terminal)
    {
        var lights = terminal.AddComponent<TerminalController>();
        // The material is named after its terminal, so RepairTwoPlayers gets
        // "RepairTwoPlayersLeftLight".
        lights.LeftLight = new Material(Shader.Find("Standard")) { name = terminal.name + "LeftLight" };
        lights.RightLight = Add<MeshRenderer>("RightLight", lights).gameObject;
        return lights;
    }

    // The timeline slider, its fill, the button image and the debug text of a terminal.
    static void Screen(MonoBehaviour terminal)
    {
        Wire(terminal, "Timeline", Add<Slider>("Timeline", terminal), "ForgroundImageSlider", Add<Image>("TimelineFill", terminal),
            "ButtonImage", Add<Image>("ButtonImage", terminal), "debug", Add<Text>("Debug", terminal), "Green", new Color(0, 1, 0),
            "Yellow", new Color(1, 0.92f, 0.016f), "Red", Color.red, "GreenThreshold", 0.6f, "YellowThreshold", 0.3f, "RedThreshold", 0f);
    }
}
