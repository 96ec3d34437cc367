// The start: does the engine's part. It builds the game's scenes in code, by build index, and plays
// a run through the player loop of the engine stand-in, printing what the player would see.
using System;
using System.IO;
using System.Linq;
using Crosstales.Games.LD36;
using Crosstales.Lab.Rollerball;
using FlipWebApps.BeautifulTransitions.Scripts.Transitions.GameObject;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GC = Crosstales.Games.LD36.GC;

public static class Program
{
    /// <summary>
    /// Each simulated frame advances Time.time by this much, which is 50 frames a second.
    /// PlayerLoop.Run(1f) at this step runs about 50 frames, since float sums can fall just short
    /// of the limit.
    /// </summary>
    public const float FrameTime = 0.02f;
    /// <summary>
    /// Show reads activeSelf on each of these names with no null check, so it may only run while a
    /// level scene is active, as BuildLevel is the builder that makes all six.
    /// </summary>
    static readonly string[] canvases = { "DrawCanvas", "RollCanvas", "PrepareCanvas", "PlayCanvas", "FinishCanvas", "FailCanvas" };

    public static bool Quit;

    public static void Main(string[] args)
    {
        // Application.Quit only raises this event and the process goes on, so Main still reaches
        // its last line and prints the flag.
        Application.quitting += () => Quit = true;
        // args[0] is an optional player name and args[1] an optional leaderboard address. The
        // scenes must be registered before the first LoadScene, which looks its builder up by
        // index.
        Register(args.Length > 1 ? args[1] : null);

        SceneManager.LoadScene(0);
        // One frame gives the menu's scripts their Awake, Start and first Update before the name
        // field is read.
        PlayerLoop.Frame(FrameTime);
        Console.WriteLine("Name field: " + Find<InputField>("UserName").text);
        if (args.Length > 0)
        {
            Find<InputField>("UserName").text = args[0];
            // Assigning the InputField's text raises no event, so the menu's handler is called by
            // hand with the same name.
            Find<GUIMainMenu>("Menu").UserNameChanged(args[0]);
            Console.WriteLine("Name set to '" + args[0] + "': " + Find<Text>("UserNameInvalid").text);
        }
        Find<GUIMainMenu>("Menu").TransitionHighscoreScreen();
        // About ten frames (0.2 s at 0.02 s) let anything the highscore screen has started, such
        // as coroutines, run on.
        PlayerLoop.Run(0.2f, FrameTime);
        // BuildMenu makes Name0 to Name4, so this prints at most five rows and stops at the first
        // name that is missing.
        for (int i = 0; GameObject.Find("Name" + i) != null; i++)
            Console.WriteLine("Highscore " + (i + 1) + ": " + Find<Text>("Name" + i).text + " " + Find<Text>("Score" + i).text);

        Find<GUIControl>("Menu").Level01();
        // The code below expects level objects such as Wheel and DrawCanvas in the active scene.
        // This frame lets their Awake and Start run before Show reads them.
        PlayerLoop.Frame(FrameTime);
        Show("Level 1");
        // Button 1, radius 2 world units, 24 steps: 25 frames, 15° apart, with the button pressed
        // on the first frame and released on the last.
        DrawCircle(1, 2f, 24);
        Show("Drawn " + Find<DrawLineV2>("Wheel").VertexCount + " points, mesh of " + Find<MeshFilter>("Wheel").mesh.vertices.Length + " vertices");
        Find<GC>("GC").ConfirmDrawing();
        PlayerLoop.Frame(FrameTime);
        // Object.Destroy takes an object out of its scene, so Find gives null once Bounds has been
        // destroyed.
        Show("Confirmed, bounds " + (GameObject.Find("Bounds") == null ? "gone" : "still there"));
        // Nothing moves the wheel by physics, so Roll does it. 3 units a second for one second
        // carries it about 3 units along x, toward Start at (3, -2).
        Roll(new Vector3(3, 0, 0), 1f);
        Show("Rolling");
        // The contact with Start is sent by hand. SendMessage throws MissingMethodException if no
        // component on Wheel has an OnCollisionEnter.
        GameObject.Find("Wheel").SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Start")));
        // Each pass is one frame, a Show, then 0.98 s more, so the screen is printed at the start
        // of each second. The four seconds in all outlast Constants.PrepareTime of 3 s.
        for (int i = 0; i < 4; i++)
        {
            PlayerLoop.Frame(FrameTime);
            Show("Countdown");
            PlayerLoop.Run(1f - FrameTime, FrameTime);
        }
        // 10 units a second for 4 s moves the wheel about 40 units, from near x 3 to near x 43.
        // That is short of Target at x 45, so the trigger below is sent by hand.
        Roll(new Vector3(10, 0, 0), 4f);
        Show("Playing");
        // Target was made with a BoxCollider, which GetComponent<Collider> finds because
        // BoxCollider derives from Collider.
        GameObject.Find("Wheel").SendMessage("OnTriggerEnter", GameObject.Find("Target").GetComponent<Collider>());
        PlayerLoop.Run(1.1f, FrameTime);
        Show("Target reached");
        // Frame clears GUI.drawn just before OnGUI, so this is only the last frame's output.
        // Textures carry a null text and are left out.
        Console.WriteLine(string.Join(" | ", GUI.drawn.Where(l => l.Item2 != null).Select(l => l.Item2)));

        // LoadScene drops every object of the level and builds scene 4 at once. No frame runs
        // before DrawCircle, so the stroke's first frame is also the scene's first Awake and
        // Start.
        SceneManager.LoadScene(4);
        // Button 0, radius 1, 12 steps: 13 frames, 30° apart.
        DrawCircle(0, 1f, 12);
        NetworkPlayer player = Find<NetworkPlayer>("NetworkPlayer");
        Console.WriteLine("Multiplayer stroke: drawn " + player.Drawed + ", " + player.Positions.Count + " positions");

        Find<GUIControl>("GC").MainMenu();
        // Find throws if no object named Menu is in the active scene at this point.
        Find<GUIControl>("Menu").Quit();
        Console.WriteLine(Quit ? "Quit." : "Still running.");
    }

    /// <summary>
    /// GameObject.Find gives null for a missing name, so this throws NullReferenceException. An
    /// object that lacks a T gives null instead.
    /// </summary>
    public static T Find<T>(string name) where T : class
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>Draws a circle around the screen's middle with the given button, a frame a point.</summary>
    public static void DrawCircle(int button, float radius, int points)
    {
        // i runs up to points inclusive, so the last point repeats the first and closes the
        // circle. Press is set before the first frame and Release before the last, and Input
        // clears both at each frame's end, so each holds for exactly one frame.
        for (int i = 0; i <= points; i++)
        {
            double angle = 2 * Math.PI * i / points;
            PointAt(radius * (float)Math.Cos(angle), radius * (float)Math.Sin(angle));
            if (i == 0)
                Input.Press(button);
            if (i == points)
                Input.Release(button);
            PlayerLoop.Frame(FrameTime);
        }
    }

    /// <summary>Puts the pointer over a point of the drawing plane, as the camera shows it.</summary>
    public static void PointAt(float x, float y)
    {
        // Pixels per world unit: 600 / (2 × 5) = 60 at the default screen and camera size, so (2,
        // 0) maps to (520, 300). This inverts Camera.ScreenToWorldPoint for a camera at x 0, y 0.
        // Without a camera tagged MainCamera, Camera.main is null and this throws.
        float unit = Screen.height / (2 * Camera.main.orthographicSize);
        Input.mousePosition = new Vector3(Screen.width / 2f + x * unit, Screen.height / 2f + y * unit, 0);
    }

    /// <summary>What the physics would do: the wheel moves with the given velocity.</summary>
    public static void Roll(Vector3 velocity, float seconds)
    {
        GameObject wheel = GameObject.Find("Wheel");
        // Scripts that read the velocity see the motion, but the position itself is moved only by
        // the loop below.
        wheel.GetComponent<Rigidbody>().velocity = velocity;
        // For example, velocity 3 for 1 s moves 0.06 a frame over about 50 frames, about 3 units.
        for (float t = 0; t < seconds; t += FrameTime)
        {
            wheel.transform.position += velocity * FrameTime;
            PlayerLoop.Frame(FrameTime);
        }
    }

    static void Show(string step)
    {
        Console.WriteLine(step + ": " + Context.Data.State);
        foreach (string canvas in canvases.Where(c => GameObject.Find(c).activeSelf))
            Console.WriteLine("  " + canvas + ": " + string.Join(", ", Texts(canvas)));
    }

    /// <summary>
    /// Keeps only the named objects that are direct children of this canvas, in the array's order.
    /// For example, DrawTime shows only under DrawCanvas.
    /// </summary>
    static string[] Texts(string canvas)
    {
        Transform parent = GameObject.Find(canvas).transform;
        return new[] { "DrawTime", "PrepareTime", "ElapsedTime", "Speed", "FinishTime", "Travelled", "AvgSpeed", "WR" }
            .Select(GameObject.Find).Where(o => o != null && o.transform.parent == parent).Select(o => o.GetComponent<Text>().text).ToArray();
    }

    /// <summary>Registers the scenes: 0 the main menu, 1 to 3 the levels, 4 a multiplayer drawing.</summary>
    public static void Register(string leaderboard)
    {
        // With no address given, the leaderboard is leaderboard.txt beside the program, as a file:
        // URI that WWW reads from disk.
        leaderboard = leaderboard ?? new Uri(Path.Combine(AppContext.BaseDirectory, "leaderboard.txt")).AbsoluteUri;
        // Builders run at each LoadScene, so every load builds fresh objects. A later AddScene
        // with the same index replaces the builder.
        SceneManager.AddScene(0, () => BuildMenu(leaderboard));
        SceneManager.AddScene(1, () => BuildLevel(HighscoreType.Track1));
        SceneManager.AddScene(2, () => BuildLevel(HighscoreType.Track2));
        SceneManager.AddScene(3, () => BuildLevel(HighscoreType.Track3));
        SceneManager.AddScene(4, BuildMultiplayer);
    }

    /// <summary>
    /// A new GameObject joins the active scene, so Make must run inside a builder, after LoadScene
    /// has made the new scene active. A null parent leaves the object at the root.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    static TransitionGameObjectBase MenuScreen(string name, bool shown)
    {
        TransitionGameObjectBase screen = Make<TransitionGameObjectBase>(name);
        // Only MenuScreen starts shown. TransitionIn and TransitionOut switch the screens by
        // SetActive.
        screen.gameObject.SetActive(shown);
        return screen;
    }

    static void BuildMenu(string leaderboard)
    {
        GUIMainMenu menu = Make<GUIMainMenu>("Menu");
        // GUIMainMenu and GUIControl share the Menu object, and Main looks it up by both types.
        menu.gameObject.AddComponent<GUIControl>();
        menu.UserName = Make<InputField>("UserName");
        menu.UserNameInvalid = Make<Text>("UserNameInvalid");
        menu.MenuScreen = MenuScreen("MenuScreen", true);
        menu.TutorialScreen = MenuScreen("TutorialScreen", false);
        menu.HighscoreScreen = MenuScreen("HighscoreScreen", false);
        menu.CreditsScreen = MenuScreen("CreditsScreen", false);
        menu.QuitScreen = MenuScreen("QuitScreen", false);
        menu.StageScreen = MenuScreen("StageScreen", false);

        // DisplayHighscores must sit on this same object, since Highscores hands its list to
        // GetComponent<DisplayHighscores>() on itself.
        Highscores highscores = Make<Highscores>("Highscores", menu.HighscoreScreen.transform);
        highscores.Highscoretype = HighscoreType.Track1;
        highscores.URL = leaderboard;
        DisplayHighscores table = highscores.gameObject.AddComponent<DisplayHighscores>();
        table.nameFields = Enumerable.Range(0, 5).Select(i => Make<Text>("Name" + i, table.transform)).ToArray();
        table.highscoreFields = Enumerable.Range(0, 5).Select(i => Make<Text>("Score" + i, table.transform)).ToArray();
    }

    static GameObject Canvas(string name)
    {
        GameObject canvas = new GameObject(name);
        // Canvases start hidden. PlayerLoop skips inactive objects, and Show lists only the active
        // canvases.
        canvas.SetActive(false);
        return canvas;
    }

    static void BuildCamera()
    {
        Camera camera = Make<Camera>("Main Camera");
        // Camera.main finds the camera by this tag. Placed at x 0, y 0, it maps the screen's
        // middle to the world origin, and z does not enter the x and y of ScreenToWorldPoint.
        camera.gameObject.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
    }

    static void BuildLevel(HighscoreType track)
    {
        BuildCamera();
        // GC shares its object with a GUIControl, which Main finds on "GC".
        Make<GC>("GC").gameObject.AddComponent<GUIControl>();

        GameObject bounds = Make<BoxCollider>("Bounds").gameObject;
        bounds.tag = "bounds";
        bounds.transform.position = new Vector3(5, 0, 0);
        // The box spans x 4.5 to 5.5 and y -5 to 5. Physics.Raycast tests only x and y against
        // such boxes.
        bounds.GetComponent<BoxCollider>().size = new Vector3(1, 10, 1);
        GameObject start = new GameObject("Start");
        // Tag.start.ToString() gives "start". Start has no collider, only its tag and position.
        start.tag = Tag.start.ToString();
        start.transform.position = new Vector3(3, -2, 0);
        GameObject target = Make<BoxCollider>("Target").gameObject;
        target.tag = Tag.target.ToString();
        target.transform.position = new Vector3(45, -2, 0);
        // Abyss keeps the default box: size 1 at the origin, so x and y run from -0.5 to 0.5.
        Make<BoxCollider>("Abyss").gameObject.AddComponent<KillController>();
        Make<FailController>("FailController");

        GameObject wheel = Make<Polygon>("Wheel").gameObject;
        wheel.tag = "Player";
        // The wheel is a unit square until something sets new Points. Polygon.UpdateComponents
        // fetches the MeshFilter and MeshCollider added below with GetComponent.
        wheel.GetComponent<Polygon>().Points = new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) }.ToList();
        wheel.AddComponent<LineRenderer>();
        wheel.AddComponent<Rigidbody>();
        wheel.AddComponent<MeshFilter>();
        wheel.AddComponent<MeshCollider>();
        wheel.AddComponent<DrawLineV2>().Bounds = bounds;
        wheel.AddComponent<FragDamage>();

        GUIDraw draw = Make<GUIDraw>("GUIDraw");
        draw.DrawCanvas = Canvas("DrawCanvas");
        draw.DrawTime = Make<Text>("DrawTime", draw.DrawCanvas.transform);
        Make<GUIRoll>("GUIRoll").RollCanvas = Canvas("RollCanvas");
        GUIPrepare prepare = Make<GUIPrepare>("GUIPrepare");
        prepare.PrepareCanvas = Canvas("PrepareCanvas");
        prepare.PrepareTime = Make<Text>("PrepareTime", prepare.PrepareCanvas.transform);
        prepare.Source = prepare.gameObject.AddComponent<AudioSource>();
        GUIPlay play = Make<GUIPlay>("GUIPlay");
        play.PlayCanvas = Canvas("PlayCanvas");
        play.ElapsedTime = Make<Text>("ElapsedTime", play.PlayCanvas.transform);
        play.CurrentSpeed = Make<Text>("Speed", play.PlayCanvas.transform);
        play.Source = play.gameObject.AddComponent<AudioSource>();
        GUIFinish finish = Make<GUIFinish>("GUIFinish");
        finish.FinishCanvas = Canvas("FinishCanvas");
        // Named FinishTime so that Find, which returns the first object by name, keeps it apart
        // from the play screen's ElapsedTime.
        finish.ElapsedTime = Make<Text>("FinishTime", finish.FinishCanvas.transform);
        finish.Travelled = Make<Text>("Travelled", finish.FinishCanvas.transform);
        finish.AvgSpeed = Make<Text>("AvgSpeed", finish.FinishCanvas.transform);
        finish.WR = Make<Text>("WR", finish.FinishCanvas.transform);
        finish.Rockets = Canvas("Rockets");
        finish.Track = track;
        finish.Source = finish.gameObject.AddComponent<AudioSource>();
        GUIFail fail = Make<GUIFail>("GUIFail");
        fail.FailCanvas = Canvas("FailCanvas");
        fail.Source = fail.gameObject.AddComponent<AudioSource>();

        GUICtl ctl = Make<GUICtl>("GUICtl");
        ctl.Ball = wheel;
        ctl.Startplace = start;
        // Texture here holds only a width and a height.
        ctl.Logo = new Texture { width = 64, height = 32 };
        EnableOnState hint = Make<EnableOnState>("DrawHint");
        hint.ActiveState = State.Draw;
        hint.GameObjects = new[] { new GameObject("HintArrow") };
        EnableOnState1 flag = Make<EnableOnState1>("GoalFlag");
        flag.ActiveState = State.Play;
        flag.GameObjects = new[] { new GameObject("Flag") };
        Make<LookAt>("Spotlight").Target = target.transform;
    }

    static void BuildMultiplayer()
    {
        BuildCamera();
        Make<GC>("GC").gameObject.AddComponent<GUIControl>();
        NetworkPlayer player = Make<NetworkPlayer>("NetworkPlayer");
        // Parented to NetworkPlayer, so GetComponentInParent from the wheel reaches it. This wheel
        // has no tag and no Bounds.
        GameObject wheel = Make<Polygon>("Wheel", player.transform).gameObject;
        wheel.AddComponent<LineRenderer>();
        wheel.AddComponent<Rigidbody>();
        wheel.AddComponent<MeshFilter>();
        wheel.AddComponent<MeshCollider>();
        wheel.AddComponent<DrawLineV3>();
    }
}
