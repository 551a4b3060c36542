// Stands in for the Unity player: registers the scenes "splash", "menu" and "game", made in code as their scene files
// would hold them from the game's own components, runs the frame loop at 60 frames a second of game time and passes on
// one typed input event a line:
//   wait SECONDS | tap OBJECT METHOD [NUMBER] | hold OBJECT | release OBJECT | enter A B | exit A B | show
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static bool quit;

    static void Main()
    {
        Register();
        SceneManager.Load(0);
        string line;
        while (!quit && (line = Console.ReadLine()) != null) Do(line);
        if (!quit) Application.Quit();
    }

    public static void Register()
    {
        if (SceneManager.scenes.Count > 0) return;
        SceneManager.scenes.Add(("splash", Splash));
        SceneManager.scenes.Add(("menu", Menu));
        SceneManager.scenes.Add(("game", Game));
        Application.quitting += () => quit = true;
    }

    /// <summary>Runs one line of input; a line it can't read or a name not in the scene is reported and skipped.</summary>
    public static void Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "wait":
                    // Frames run only inside a wait, each exactly 1/60 s of game time, unlike a
                    // Unity player, which runs frames on its own at a varying rate: 0.5 gives 30
                    // frames and 0.005 rounds to none.
                    for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); i > 0; i--) SceneManager.Frame();
                    break;
                case "tap":
                    Find(words[1]).SendMessage(words[2], words.Length > 3 ? Number(words[3]) : null);
                    break;
                case "hold":
                    // Unity's event system raycasts from the pointer, fills in the event data and
                    // calls only active, enabled handlers; here each IPointerDownHandler on the
                    // named object gets an empty PointerEventData, disabled ones too, and release
                    // does the same for IPointerUpHandler.
                    foreach (var handler in Find(words[1]).GetComponents<IPointerDownHandler>()) handler.OnPointerDown(new PointerEventData());
                    break;
                case "release":
                    foreach (var handler in Find(words[1]).GetComponents<IPointerUpHandler>()) handler.OnPointerUp(new PointerEventData());
                    break;
                case "enter":
                case "exit":
                    Contact(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", Find(words[1]), Find(words[2]));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    throw new FormatException("unknown event");
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("skipped '" + line + "': " + e.Message);
        }
    }

    static object Number(string word) => int.TryParse(word, out int i) ? (object)i : float.Parse(word, CultureInfo.InvariantCulture);

    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException(name + " is not in the scene");

    /// <summary>Both objects get the message with the other's collider, as from the physics engine.</summary>
    static void Contact(string message, GameObject trigger, GameObject other)
    {
        Collider a = trigger.GetComponent<Collider>(), b = other.GetComponent<Collider>();
        if (a is null || b is null) throw new ArgumentException("both need a collider");
        // Unity sends trigger messages only when one collider is a trigger and a Rigidbody takes
        // part; here both objects get the message whatever their colliders and bodies are.
        trigger.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
        other.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
    }

    static void Show()
    {
        foreach (var g in SceneManager.objects.Where(g => g.activeInHierarchy))
        {
            var parts = new List<string>();
            if (g.GetComponent<Canvas>() is Canvas canvas) parts.Add(canvas.enabled ? "canvas on" : "canvas off");
            if (g.GetComponent<Text>() is Text text) parts.Add("\"" + text.text + "\"" + (text.enabled ? "" : " (off)"));
            if (g.GetComponent<Image>() is Image image) parts.Add("image " + image.sprite?.name + " fill " + image.fillAmount.ToString("0.00"));
            if (g.GetComponent<Rigidbody>() is Rigidbody body) parts.Add("at " + body.transform.position);
            if (parts.Count > 0) Console.WriteLine(g.name + ": " + string.Join(", ", parts));
        }
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static Canvas Screen(string name, bool on = true)
    {
        var canvas = Add<Canvas>(name);
        canvas.enabled = on;
        return canvas;
    }

    static Sprite Blank(string name) => new Sprite { name = name };

    static Sprite[] Stars() => Enumerable.Range(0, 4).Select(i => Blank(i + " stars")).ToArray();

    static void Splash()
    {
        var loader = Add<gfSceneLoader>("SceneLoader");
        loader.sceneName = "menu";
        loader.delaySec = 2;
    }

    static void Menu()
    {
        var menu = Add<gfMenu>("Menu");
        menu.canvasMainMenu = Screen("MainMenu");
        menu.canvasLevelMenu = Screen("LevelMenu");
        menu.canvasBanner = Screen("Banner", false);
        var main = menu.canvasMainMenu.gameObject;
        menu.uiBannerImg = Add<Image>("BannerImg", menu.canvasBanner.gameObject);
        menu.uiMoneyTxt = Add<Text>("Money", main);
        Add<Text>("MoneyShadow", menu.uiMoneyTxt.gameObject);
        menu.btnReviewApp = Make("BtnReviewApp", main);
        menu.btnMoreApps = Make("BtnMoreApps", main);
        menu.btnStore = Make("BtnStore", main);
        menu.uiSndOnImg = Make("SndOn", main);
        menu.uiSndOffImg = Make("SndOff", main);
        menu.gamePackageName = "com.example.farmgame";
        menu.gameAccountName = "ExampleGames";
        menu.bannerServerURL = BannerServer();
        menu.snd = new[] { Add<AudioSource>("Click") };
        menu.addMoneyBtn = Make("BtnAddMoney", main).AddComponent<RectTransform>();
        menu.addMoneys = 50;
        menu.hasLevels = true;
        menu.levelNum = 3;
        menu.lvlOpen = Blank("open");
        menu.lvlLock = Blank("lock");
        menu.starsImg = Stars();
        menu.lvlBtns = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var button = menu.lvlBtns[i] = Make("Level" + i, menu.canvasLevelMenu.gameObject);
            button.AddComponent<Image>();
            Add<Text>("lvl_num", button).text = (i + 1).ToString();
            Add<Image>("star", button);
        }
    }

    /// <summary>The banner server's stand-in, the folder stubs/banner, found above where the program runs.</summary>
    static string BannerServer()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string folder = Path.Combine(dir.FullName, "stubs", "banner");
            if (Directory.Exists(folder)) return new Uri(folder + "/").AbsoluteUri;
        }
        return string.Empty;
    }

    static void Game()
    {
        var game = Add<gfGame>("Game");
        game.canvasGame = Screen("GameCanvas");
        game.canvasWin = Screen("WinCanvas");
        game.canvasLose = Screen("LoseCanvas");
        game.canvasPause = Screen("PauseCanvas");
        game.snd = new[] { Add<AudioSource>("Click") };
        game.stars = Stars();
        game.starsImg = Add<Image>("WinStars", game.canvasWin.gameObject);
        var ui = game.canvasGame.gameObject;

        var pedals = new[] { "Gas", "Brake", "Left", "Right" }.Select(n => Add<RCCUIController>(n, ui)).ToArray();
        var dashboard = Make("Dashboard", ui);
        var inputs = dashboard.AddComponent<RCCDashboardInputs>();
        var display = dashboard.AddComponent<RCCUIDashboardDisplay>();
        display.RPMLabel = Add<Text>("RPM", dashboard);
        display.KMHLabel = Add<Text>("KMH", dashboard);
        display.GearLabel = Add<Text>("Gear", dashboard);

        var missions = Add<gMissions>("Missions");
        missions.tracktor = Vehicle("Tractor", -10, pedals, inputs);
        missions.transporter = Vehicle("CAR", 0, pedals, inputs);
        missions.combine = Vehicle("Combine", 10, pedals, inputs);
        missions.BTN_CAR1 = Make("BtnTractor", ui);
        missions.BTN_CAR2 = Make("BtnTransporter", ui);
        missions.BTN_CAR3 = Make("BtnCombine", ui);
        missions.XPPANEL = Make("XpPanel", ui);
        missions.xpText = Add<Text>("XpText", missions.XPPANEL);
        missions.xpImage = Add<Image>("XpBar", missions.XPPANEL);
        missions.xpImage.fillAmount = 0;
        missions.MSG_str = new List<string>();
        missions.PanelMSG = Make("PanelMsg", ui);
        missions.msgText = Add<Text>("MsgText", missions.PanelMSG);
        missions.MM = Make("MissionMenu", ui);
        missions.mm_panel = Make("MissionPanel", missions.MM);
        missions.mm_text1 = Add<Text>("MissionNumber", missions.MM);
        missions.mm_text2 = Add<Text>("MissionText", missions.mm_panel);
        missions.arrow = Make("Arrow", null, 0, 3, 0);

        var panelBuy = Make("PanelBuy", ui);
        panelBuy.SetActive(false);
        Make("BtnBuy", panelBuy).AddComponent<gPulse>();
        missions.M2_trigger = Marker("M2_trigger", 0, 40);
        var farm = missions.M2_trigger.AddComponent<gM2_trigger>();
        farm.panelBUY_F1 = panelBuy;
        farm.cyl = missions.M2_trigger.transform.GetChild(0);
        missions.m5_finish = Marker("m5_finish", 60, 60);
        missions.m5_finish.AddComponent<gM5_triggerTo>().cyl = missions.m5_finish.transform.GetChild(0);
        missions.m5_startFrom = Marker("m5_startFrom", -40, 20);
        var pickup = missions.m5_startFrom.AddComponent<gM3_triggerFrom>();
        pickup.target = missions.m5_finish;
        pickup.cyl = missions.m5_startFrom.transform.GetChild(0);

        var plow = Make("Plow", null, -10, 0, -10);
        plow.AddComponent<Rigidbody>();
        plow.AddComponent<Collider>();
        plow.AddComponent<gConnector>().joint = plow.AddComponent<ConfigurableJoint>();
        plow.AddComponent<gPlow>();
        missions.plow = plow;
        var hitch = Make("Hitch", missions.tracktor, 0, 0, -2);
        hitch.tag = "Connect";
        hitch.AddComponent<Collider>();
        var cutter = Make("Cutter", missions.combine, 0, 0, 3);
        cutter.AddComponent<Collider>();
        cutter.AddComponent<gCornDeleter>();
        for (int i = 0; i < 105; i++) Patch("Field", i, -30 + i % 15 * 2, -30 - i / 15 * 2);
        for (int i = 0; i < 125; i++) Patch("Corn", i, 30 + i % 25 * 2, -30 - i / 25 * 2).AddComponent<gCorn>();

        var camera = Make("Main Camera", null, -10, 4, -8);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<gCameraFollow>();
        follow.follow = missions.tracktor.transform;
        follow.offset = new Vector3(0, 4, -8);
    }

    static GameObject Vehicle(string name, float x, RCCUIController[] pedals, RCCDashboardInputs dashboard)
    {
        var vehicle = Make(name, null, x);
        vehicle.tag = "Player";
        vehicle.AddComponent<Rigidbody>();
        vehicle.AddComponent<Collider>();
        var wheels = vehicle.AddComponent<WheelController>();
        wheels.wheelsF = new[] { Make(name + "WheelFL", vehicle, -1, 0, 1.5f).transform, Make(name + "WheelFR", vehicle, 1, 0, 1.5f).transform };
        wheels.wheelsB = new[] { Make(name + "WheelBL", vehicle, -1, 0, -1.5f).transform, Make(name + "WheelBR", vehicle, 1, 0, -1.5f).transform };
        wheels.wheelFront = Make(name + "AxleF", vehicle).transform;
        wheels.wheelBack = Make(name + "AxleB", vehicle).transform;
        vehicle.AddComponent<gSphere>().sphere = Make(name + "Sphere", vehicle).transform;
        var car = vehicle.AddComponent<gCar>();
        car.gas = pedals[0];
        car.brake = pedals[1];
        car.left = pedals[2];
        car.right = pedals[3];
        car.dashboard = dashboard;
        return vehicle;
    }

    /// <summary>A field patch or a corn plant, named and tagged after its kind.</summary>
    static GameObject Patch(string tag, int number, float x, float z)
    {
        var patch = Make(tag + number, null, x, 0, z);
        patch.tag = tag;
        patch.AddComponent<Collider>();
        return patch;
    }

    /// <summary>A trigger with its pulsing cylinder, hidden until its mission shows it.</summary>
    static GameObject Marker(string name, float x, float z)
    {
        var marker = Make(name, null, x, 0, z);
        marker.AddComponent<Collider>();
        Make(name + "Cylinder", marker);
        marker.SetActive(false);
        return marker;
    }
}
