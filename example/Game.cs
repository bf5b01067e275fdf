// The engine's part, played in code: builds each screen's objects as the game's scenes hold them
// (blank placeholders for art), wires the scripts' fields to them, and turns typed commands into
// clicks, drives and frames of the engine stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Names that the load command accepts; Build gives Menu and Loading their own objects, and
    /// every other name, so each of Stage_1 to Stage_3, gets the same stage built by Stage.
    /// </summary>
    static readonly string[] screens = { "Menu", "Loading", "Stage_1", "Stage_2", "Stage_3" };

    // The current screen's buttons with the handler that a click on each calls.
    static readonly List<(string handler, Button button, Action click)> handlers = new List<(string, Button, Action)>();
    /// <summary>
    /// The stage's two buses, index 0 for truckSelected 1 and index 1 for truckSelected 2; Build
    /// sets this to null on every screen and only Stage fills it, so enter finds no trigger off the
    /// stage screens.
    /// </summary>
    static GameObject[] buses;

    /// <summary>
    /// Engine.screens has to be set before Load, which calls it to build the menu; the Step then
    /// runs the menu's first frame, so Awake and Start have run before the first command is read.
    /// </summary>
    public static void Start()
    {
        Engine.screens = Build;
        Engine.Load("Menu");
        Engine.Step();
    }

    // One typed command, then one frame (wait: its seconds of frames).
    public static void Do(string line)
    {
        // At most two words, the command and then the rest of the line as one trimmed argument:
        // "wait 1.5" gives [wait, 1.5], and a one-word line leaves words.Last() equal to the
        // command itself.
        var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (words.Length == 0)
        {
            return;
        }
        try
        {
            // Looked up before the branches, and only for enter on a stage screen: the argument is
            // taken as a tag, so "enter StartPoint" gives the collider of an object tagged
            // StartPoint, while a tagged object with no Collider gives null.
            var trigger = words[0] == "enter" && buses != null ? GameObject.FindGameObjectWithTag(words.Last())?.GetComponent<Collider>() : null;
            if (words[0] == "wait")
            {
                // Returns before the shared Step below because Run already steps round(seconds /
                // deltaTime) frames; the invariant culture makes "0.5" parse the same everywhere,
                // and a missing or bad number throws into the catch.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            }
            else if (words[0] == "show")
            {
                // Printing falls through to the Step below, so show also advances one frame.
                Show();
            }
            else if (words[0] == "load" && screens.Contains(words.Last()))
            {
                // The check reads words.Last(), so a bare "load" (whose last word is load itself)
                // fails and reaches the message below; Engine.Load removes the old roots and then
                // calls Build.
                Engine.Load(words[1]);
            }
            else if (words[0] == "enter" && trigger != null)
            {
                // A kinematic body is held in place: the bus drives only while the game frees it.
                var bus = buses[PlayerPrefs.GetInt("truckSelected") - 1];
                // A truckSelected other than 1 or 2 makes the index above throw, which the catch
                // reports.
                if (bus.GetComponent<Rigidbody>().isKinematic)
                {
                    Console.WriteLine(line + ": the bus is held and cannot drive now");
                    return;
                }
                // Enter moves the bus onto the trigger and calls OnTriggerEnter on the scripts of
                // the bus and of its parents; Stage puts every bus under the Player object, so
                // Pointer receives the trigger too.
                Engine.Enter(bus, trigger);
            }
            else if (words[0] == "load" || words[0] == "enter")
            {
                Console.WriteLine(line + ": no such screen or trigger here");
                return;
            }
            else if (!Click(words[0]))
            {
                return;
            }
            // Every accepted command except wait ends with exactly one frame, so the scripts react
            // to a click or trigger before the next command is read.
            Engine.Step();
        }
        catch (Exception e)
        {
            // An exception from a handler, the engine or parsing is printed and the input loop
            // goes on; when it is thrown before Step, that frame is skipped.
            Console.WriteLine("error: " + e.Message);
        }
    }

    /// <summary>
    /// Several buttons can share one handler name, as the five day panels all register claim; the
    /// first in registration order that is active in the hierarchy and interactable is clicked, so
    /// claim reaches the earliest claimable day.
    /// </summary>
    static bool Click(string handler)
    {
        var wired = handlers.Where(h => h.handler == handler).ToList();
        var ready = wired.FirstOrDefault(h => h.button.gameObject.activeInHierarchy && h.button.interactable);
        // When no button is ready, FirstOrDefault gives the default tuple, whose click is null.
        if (ready.click != null)
        {
            ready.click();
            return true;
        }
        Console.WriteLine(wired.Count == 0 ? "unknown command: " + handler : handler + ": no such button on screen or it is disabled");
        return false;
    }

    static void Show()
    {
        // Each active object gives one line with its path from its root, such as
        // Canvas/PlayPanel/PlayButton, its position, its turn when it is not zero, and any text,
        // slider value or button state it holds.
        foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            var line = o.name;
            for (var p = o.transform.parent; p != null; p = p.parent)
            {
                line = p.gameObject.name + "/" + line;
            }
            line += " at " + o.transform.position;
            // Compared as printed strings with one decimal per angle, so a turn that prints as
            // (0.0, 0.0, 0.0) is left out.
            if (o.transform.eulerAngles.ToString() != Vector3.zero.ToString())
            {
                line += " turned " + o.transform.eulerAngles;
            }
            line += o.GetComponent<Text>() is Text text ? " text \"" + text.text + "\"" : string.Empty;
            line += o.GetComponent<Slider>() is Slider slider ? " slider " + slider.value.ToString("0.00", CultureInfo.InvariantCulture) : string.Empty;
            line += o.GetComponent<Button>() is Button button ? (button.interactable ? " button on" : " button off") : string.Empty;
            Console.WriteLine(line);
        }
        Console.WriteLine("render: skybox " + RenderSettings.skybox?.name + ", ambient " + RenderSettings.ambientLight + ", fog " + RenderSettings.fog);
        // Joins the lines of the PlayerPrefs file with commas, or prints nothing when that file
        // does not exist.
        Console.WriteLine("saved: " + (File.Exists(PlayerPrefs.file) ? string.Join(", ", File.ReadAllLines(PlayerPrefs.file)) : "nothing"));
    }

    /// <summary>
    /// Called by Engine.Load through Engine.screens once the previous roots are gone; clearing
    /// handlers and buses first keeps commands from reaching the previous screen's buttons and
    /// buses.
    /// </summary>
    static void Build(string screen)
    {
        Console.WriteLine("screen: " + screen);
        handlers.Clear();
        buses = null;
        if (screen == "Menu")
        {
            Menu();
        }
        else if (screen == "Loading")
        {
            var canvas = Make("Canvas");
            var loader = Make("Loader").AddComponent<PlayLoadingBar>();
            loader.loadingBar = Make("LoadingBar", canvas).AddComponent<Slider>();
            loader.percent = Label("Percent", canvas);
            loader.loadingTime = 4;
            loader.stageno = 1;
        }
        else
        {
            Stage();
        }
    }

    static void Menu()
    {
        var canvas = Make("Canvas");
        var select = Make("VehicleSelection").AddComponent<carselection>();
        // Only the first vehicle's panel, image and model start active; the second vehicle's three
        // start hidden.
        select.cars = new[] { Make("Vehicle1Panel", canvas), Make("Vehicle2Panel", canvas, false) };
        select.cars2 = new GameObject[0];
        select.img = Make("Vehicle1Image", canvas);
        select.img2 = Make("Vehicle2Image", canvas, false);
        select.bus1 = Make("BusModel1");
        select.bus2 = Make("BusModel2", null, false);
        select.btnNext = Button("NextButton", canvas).gameObject;
        On("select1", Button("Vehicle1Button", canvas), select.select1);
        var second = On("select2", Button("Vehicle2Button", canvas), select.select2);
        On("Back", Button("BackButton", canvas), select.Back);
        On("Car_1", Button("Car1Button", canvas), select.Car_1);
        On("Car_2", Button("Car2Button", canvas), select.Car_2);

        // Purchase_Item sits on the Vehicle2Button object, which it also holds as Selectbtn, and
        // shares NextButton with the selection; btnbuy is linked back only once the buy button
        // exists.
        var item = second.gameObject.AddComponent<Purchase_Item>();
        item.buybtn = On("buy", Button("BuyButton", canvas, false), item.buy).gameObject;
        item.Purchasepanel = Make("PurchasePanel", canvas, false);
        item.LessBalancePanel = Make("LessBalancePanel", canvas, false);
        item.Selectbtn = second;
        item.btnNext = select.btnNext;
        item.highlighter1 = Make("Highlighter1", canvas);
        item.highlighter2 = Make("Highlighter2", canvas, false);
        item.car = select;
        select.btnbuy = item.buybtn;

        // The daily-gift panel waits above the screen until its animation brings it on.
        var gift = Make("DailyGift", canvas, true, new Vector3(0f, 1000f, 0f));
        var daily = gift.AddComponent<dailygiftcontroller>();
        daily.carselection = select;
        daily.source = gift.AddComponent<AudioSource>();
        daily.D = gift.AddComponent<GA_FREE_Demo02>();
        daily.daytext = "DAY";
        daily.gifttext = "COINS";
        // Day1 to Day5 are each a child of the gift panel with a label pair, a claim button and a
        // hidden claimed marker; all five buttons register under the one handler name claim.
        for (int d = 1; d <= 5; d++)
        {
            var day = Make("Day" + d, gift).AddComponent<dailybonus>();
            day.daytext = Label("Day" + d + "Label", day.gameObject);
            day.amounttext = Label("Day" + d + "Amount", day.gameObject);
            day.claimbtn = On("claim", Button("Day" + d + "Claim", day.gameObject), day.claim);
            day.claimed = Make("Day" + d + "Claimed", day.gameObject, false);
        }

        var store = Make("Store", canvas).AddComponent<Purchaser>();
        On("Buy1000Coin", Button("Coins1000Button", store.gameObject), store.Buy1000Coin);
        On("BuyCoindoubler", Button("CoinDoublerButton", store.gameObject), store.BuyCoindoubler);
        On("BuyRemoveads", Button("RemoveAdsButton", store.gameObject), store.BuyRemoveads);
        On("RestorePurchases", Button("RestoreButton", store.gameObject), store.RestorePurchases);
    }

    static void Stage()
    {
        // truckSelected 1 or 2 gives index 0 or 1; any other value makes buses[chosen] below
        // throw.
        int chosen = PlayerPrefs.GetInt("truckSelected") - 1;
        var canvas = Make("Canvas");
        var pointer = Make("Player").AddComponent<Pointer>();
        pointer.skyboxes = new[] { new Material("NightSkybox"), new Material("DaySkybox") };
        RenderSettings.skybox = pointer.skyboxes[1];
        RenderSettings.ambientLight = new Color32(175, 187, 212, 0);
        RenderSettings.fog = true;

        // The passenger sits under an inactive Prefabs root, so it is inactive in the hierarchy
        // and none of its scripts run; the spawners only copy it.
        var passenger = Make("Passenger", Make("Prefabs", null, false));
        buses = new GameObject[2];
        pointer.body = new Rigidbody[2];
        pointer.controller = new RCC_CarControllerV3[2];
        for (int b = 0; b < 2; b++)
        {
            // Both buses are built under the Player object, but only the chosen one is active;
            // they stand 4 units apart along x, with Bus1 at 0 and Bus2 at 4.
            buses[b] = Make("Bus" + (b + 1), pointer.gameObject, b == chosen, new Vector3(b * 4f, 0f, 0f));
            buses[b].AddComponent<Collider>();
            pointer.body[b] = buses[b].AddComponent<Rigidbody>();
            // A kinematic body with its controller disabled, so the enter command refuses this bus
            // for as long as it stays kinematic.
            pointer.body[b].isKinematic = true;
            pointer.controller[b] = buses[b].AddComponent<RCC_CarControllerV3>();
            pointer.controller[b].enabled = false;
            var spawner = buses[b].AddComponent<Intansiate_player>();
            spawner.player = passenger;
            spawner.spawnPoint = Make("Bus" + (b + 1) + "Door", buses[b], true, new Vector3(1.5f, 0f, 0f)).transform;
        }
        pointer.bus = buses;
        // One ArrowDirection fills both arrow and coll, 3 units above the chosen bus.
        pointer.arrow = pointer.coll = Make("Arrow", buses[chosen], true, new Vector3(0f, 3f, 0f)).AddComponent<ArrowDirection>();
        // With collide set, the arrow faces target, which is level 1's start point, rather than
        // target_1, its end point.
        pointer.arrow.collide = true;

        var start = new Vector3(0f, 0f, 100f);
        var end = new Vector3(0f, 0f, 400f);
        pointer.levels = new GameObject[10];
        pointer.Pick_Points = new GameObject[10];
        pointer.End_Points = new GameObject[10];
        pointer.timeObj = new GameObject[10];
        // Ten levels, each with a start at z 100 tagged StartPoint and an end at z 400 tagged
        // EndPoint for enter to find by tag; only Level1 is active, and only its points feed the
        // arrow.
        for (int k = 0; k < 10; k++)
        {
            var level = pointer.levels[k] = Make("Level" + (k + 1), null, k == 0);
            var startPoint = Make("StartPoint" + (k + 1), level, true, start, "StartPoint").AddComponent<Collider>();
            var endPoint = Make("EndPoint" + (k + 1), level, true, end, "EndPoint").AddComponent<Collider>();
            if (k == 0)
            {
                pointer.arrow.target = startPoint.transform;
                pointer.arrow.target_1 = endPoint.transform;
            }
            pointer.Pick_Points[k] = Make("PickPoint" + (k + 1), level, false, start);
            pointer.End_Points[k] = Make("EndMarker" + (k + 1), level, false, end);
            pointer.timeObj[k] = Make("TimerDisplay" + (k + 1), level, false);
        }

        pointer.cam = pointer.CameraHight = Make("RCCCamera").AddComponent<RCC_Camera>();
        pointer.cam.enabled = false;
        pointer.cam1 = Make("FollowCamera").AddComponent<SmoothFollow1>();
        pointer.lights = Make("StreetLights", null, false);
        pointer.directionalLight = Make("DirectionalLight");
        pointer.cubeMap = Make("CubeMap");
        pointer.headLight = Make("HeadLight");
        pointer.headLight.AddComponent<Animator>().enabled = false;
        pointer.source = Make("LevelClearSound").AddComponent<AudioSource>();
        pointer.source.enabled = false;

        pointer.ScoreText = Label("ScoreText", canvas);
        pointer.Time_Text = Label("TimeText", canvas);
        // The same panel fills both Play_panal and play2; its buttons and the LevelClear button
        // register under the Pointer method names they call, so typing G_Player calls
        // pointer.G_Player.
        pointer.Play_panal = pointer.play2 = Make("PlayPanel", canvas);
        On("Picked_Points", Button("PlayButton", pointer.Play_panal), pointer.Picked_Points);
        On("G_Player", Button("PassengerButton", pointer.Play_panal), pointer.G_Player);
        On("timoff", Button("TimeOffButton", pointer.Play_panal), pointer.timoff);
        pointer.LevelClear = Make("LevelClear", canvas, false);
        On("nextButton", Button("NextButton", pointer.LevelClear), pointer.nextButton);
        pointer.gameover = Make("GameOver", canvas, false);
        pointer.panal = Make("PanalManager").AddComponent<PanalManager>();
        pointer.panal.slide = Make("Slide", canvas, false);
        // PanalManager gets the same LevelClear object, so levelcomplete shows the panel that
        // holds NextButton.
        pointer.panal.levelClear = pointer.LevelClear;

        var timer = Make("Timer", null, true, Vector3.zero, "Timer").AddComponent<Timer>();
        // The timer writes into the same TimeText label that Pointer holds as Time_Text.
        timer.timeText = pointer.Time_Text;
        timer.pointer = pointer;
        Make("AdsManager").AddComponent<AdsManager>();

        var police = Make("Police", null, true, new Vector3(0f, 0f, -10f)).AddComponent<PoliceFollow>();
        // target and playerBus are one array that holds both buses' transforms, the hidden bus
        // included.
        police.target = police.playerBus = buses.Select(b => b.transform).ToArray();

        // The waiting passenger stands 3 units to the side of level 1's start point (z 100), which
        // is its only target, and it holds the chosen bus.
        var waiting = Make("WaitingPassenger", null, true, new Vector3(3f, 0f, 100f)).AddComponent<DropPlayer>();
        waiting.target = new[] { pointer.arrow.target };
        waiting.player = buses[chosen].transform;
        waiting.man = waiting.gameObject;
        waiting.speed = 1f;
        waiting.move = true;
    }

    /// <summary>
    /// The parent is set before SetActive and the position is local, so a child of an inactive
    /// parent stays inactive in the hierarchy; a null parent makes a root, which Engine.Load
    /// removes together with its children on the next screen.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, Vector3 position = default, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.SetParent(parent?.transform);
        made.transform.localPosition = position;
        made.SetActive(active);
        return made;
    }

    static Text Label(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    static Button Button(string name, GameObject parent, bool active = true)
    {
        return Make(name, parent, active).AddComponent<Button>();
    }

    /// <summary>
    /// Records the handler name for Click and returns the button, so one expression can both
    /// register the button and keep it, as with the buy button.
    /// </summary>
    static Button On(string handler, Button button, Action click)
    {
        handlers.Add((handler, button, click));
        return button;
    }
}
