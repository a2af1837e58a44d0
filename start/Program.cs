// The start: the host's part that the Unity engine and the game's scene did. It builds the stage
// as empty placeholder objects, puts the game's behaviours on Root (or, with the argument
// camera-roll, cameraRoll_js on the main camera), and runs frames on the commands of its input.
using System;
using System.Globalization;
using jp.galbenor.ekigolf;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        bool cameraRoll = Array.IndexOf(args, "camera-roll") >= 0;
        Start(cameraRoll);
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
            // There is no screen: where the camera and the Cube are after each command is shown.
            if (cameraRoll) Debug.Log("camera " + GameObject.Find("Main Camera").transform.position + " cube " + GameObject.Find("Cube").transform.position);
        }
        // The end of the input closes the app, as the back key does.
        if (!Application.quit) Application.Quit();
        return 0;
    }

    /// <summary>A fresh world with the stage and the activity, and its first frame.</summary>
    public static void Start(bool cameraRoll)
    {
        Engine.Reset();
        new EkiGolfActivity();
        BuildStage();
        if (cameraRoll)
        {
            Place("Cube", null, 2.09f, 0f, -0.87f, 0.1f, 0.1f, 0.1f);
            GameObject.Find("ekiBase").AddComponent<MeshCollider>();
            GameObject.Find("Main Camera").AddComponent<cameraRoll_js>();
        }
        else
        {
            GameObject root = GameObject.Find("Root");
            root.AddComponent<R>();
            root.AddComponent<GameGUI>();
            root.AddComponent<ShotGageGUI>();
            root.AddComponent<MainScript>();
        }
        Engine.Frame();
    }

    /// <summary>
    /// One input command: tap X Y, drag X1 Y1 X2 Y2 S, wait S or back; # starts a comment. X and Y
    /// are screen pixels from the bottom left.
    /// </summary>
    public static void Run(string line)
    {
        int hash = line.IndexOf('#');
        string[] words = (hash < 0 ? line : line.Substring(0, hash)).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        float[] n = new float[words.Length - 1];
        for (int i = 1; i < words.Length; i++) n[i - 1] = float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "tap":
                Frame(TouchPhase.Began, new Vector2(n[0], n[1]));
                Frame(TouchPhase.Ended, new Vector2(n[0], n[1]));
                break;
            case "drag":
                Vector2 from = new Vector2(n[0], n[1]), to = new Vector2(n[2], n[3]);
                int steps = Math.Max(1, Frames(n[4]));
                Frame(TouchPhase.Began, from);
                for (int i = 1; i <= steps; i++) Frame(TouchPhase.Moved, from + (to - from) * ((float)i / steps));
                Frame(TouchPhase.Ended, to);
                break;
            case "wait":
                for (int i = Frames(n[0]); i > 0; i--) Frame(null, Vector2.zero);
                break;
            case "back":
                Input.keys.Add(KeyCode.Escape);
                Frame(null, Vector2.zero);
                Input.keys.Clear();
                break;
            default:
                throw new FormatException("unknown command: " + line);
        }
    }

    static int Frames(float seconds) { return (int)Math.Round(seconds / Time.deltaTime); }

    static void Frame(TouchPhase? phase, Vector2 position)
    {
        if (Application.quit) return;
        Input.touches.Clear();
        if (phase != null) Input.touches.Add(new Touch { phase = phase.Value, position = position });
        Engine.Frame();
        Input.touches.Clear();
    }

    /// <summary>
    /// A small station platform: the platform's top at y = 0 from x -0.5 to 6.5 and z -1.9 to 0.1,
    /// the ball near its right end, the flag five units to the left and the track in front.
    /// </summary>
    static void BuildStage()
    {
        Place("Main Camera", null, 1.45f, 0.93f, 2.23f, 1f, 1f, 1f).AddComponent<Camera>();
        Place("GUI Camera", null, 0f, 0f, 0f, 1f, 1f, 1f).AddComponent<Camera>();
        Place("Root", null, 0f, 0f, 0f, 1f, 1f, 1f);
        Place("BallEffect", null, 0f, 0f, 0f, 1f, 1f, 1f).AddComponent<ParticleSystem>();
        Place("GuideEffect", null, 0f, 0f, 0f, 1f, 1f, 1f).AddComponent<ParticleSystem>();
        Transform stage = Place("stageModel", null, 0f, 0f, 0f, 1f, 1f, 1f).transform;

        Place("ekiBase", stage, 3f, -0.1f, -0.9f, 7f, 0.2f, 2f);
        Place("ball", stage, 5.9f, 0f, -0.9f, 0.05f, 0.05f, 0.05f);
        Place("player", stage, 5.9f, 0f, -0.7f, 1f, 1f, 1f);
        Place("hata", stage, 0.9f, 0f, -0.9f, 1f, 1f, 1f);
        Place("yane", stage, 3f, 1.25f, -0.9f, 4f, 0.05f, 2f);

        // The train runs along the front of the platform, its length along its own z.
        Transform train = Place("train", stage, -9f, 0f, 0.9f, 1f, 1f, 1f).transform;
        train.rotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
        Place("trainBody", train, 0f, 0.25f, 0f, 0.6f, 0.7f, 3f);
        Place("trainBox", train, 0f, 0.25f, 0f, 0.55f, 0.6f, 2.9f);
        Place("trainLightA", train, 0f, 0.3f, 1.5f, 0.1f, 0.1f, 0.02f);
        Place("trainLightB", train, 0f, 0.3f, -1.5f, 0.1f, 0.1f, 0.02f);
        Place("trainPanta", train, 0f, 0.65f, 0f, 0.3f, 0.1f, 0.3f);

        // Guides: the lawn's outline (clockwise seen from above), the roof's corners, the route.
        Transform guides = Place("guides", stage, 0f, 0f, 0f, 1f, 1f, 1f).transform;
        float[] lawn = { -0.5f, 0.1f, 1.25f, 0.1f, 3f, 0.1f, 4.75f, 0.1f, 6.5f, 0.1f, 6.5f, -0.4f, 6.5f, -0.9f, 6.5f, -1.4f,
                         6.5f, -1.9f, 4.75f, -1.9f, 3f, -1.9f, 1.25f, -1.9f, -0.5f, -1.9f, -0.5f, -1.4f, -0.5f, -0.9f, -0.5f, -0.4f };
        for (int i = 0; i < 16; i++) Place("g" + (i + 1), guides, lawn[i * 2], 0f, lawn[i * 2 + 1], 1f, 1f, 1f);
        float[] roof = { 1f, 0.1f, 5f, 0.1f, 5f, -1.9f, 1f, -1.9f };
        for (int i = 0; i < 4; i++) Place("y" + (i + 1), guides, roof[i * 2], 1.25f, roof[i * 2 + 1], 1f, 1f, 1f);
        for (int i = 0; i < 11; i++) Place("t" + (i + 1), guides, -9f + 2.5f * i, 0f, 0.9f, 1f, 1f, 1f).transform.rotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));

        // The passers-by stand between the ball and the flag, none within 0.24 of the ball.
        float[] people = { 5.2f, -0.85f, 4.6f, -0.3f, 4.4f, -1.3f, 3.9f, -0.7f, 3.6f, -1.2f, 3.3f, -0.35f, 2.9f, -0.95f, 2.5f, -0.5f,
                           2.3f, -1.25f, 1.9f, -0.75f, 1.4f, -0.35f, 1.2f, -1.15f, 0.5f, -0.6f, 0.3f, -1.2f, 5.5f, -1.5f, 5.6f, -0.3f,
                           4.9f, -1.7f, 4.1f, -0.1f, 2.1f, -1.7f, 1f, -1.7f, 3.7f, -1.75f, 2.7f, -0.1f };
        for (int i = 0; i < 22; i++) Place("hito" + (i + 1).ToString("00"), stage, people[i * 2], 0f, people[i * 2 + 1], 1f, 1f, 1f);
        Place("kio_obachan", stage, 1.6f, 0f, -1.55f, 0.25f, 0.5f, 0.25f);

        // What the ball bounces off: each box's scale is its size. None stands on the line to the flag.
        Place("kio_shop", stage, 2.6f, 0.35f, -1.65f, 0.8f, 0.7f, 0.45f);
        Place("ekimei", stage, 4.2f, 0.7f, -1.87f, 1f, 0.3f, 0.05f);
        string[] benches = { "benchiA", "benchiB", "benchiC", "benchiD" };
        float[] benchX = { 0.4f, 3.6f, 4.6f, 5.6f };
        for (int i = 0; i < 4; i++) Place(benches[i], stage, benchX[i], 0.1f, -1.6f, 0.6f, 0.2f, 0.25f);
        string[] poles = { "A", "B", "C", "D", "E" };
        float[] poleX = { -0.3f, 1f, 2.1f, 3.4f, 5.1f };
        for (int i = 0; i < 5; i++)
        {
            Place("frameLeft" + poles[i], stage, poleX[i], 0.625f, -1.85f, 0.08f, 1.25f, 0.08f);
            Place("frameRight" + poles[i], stage, poleX[i] + 0.5f, 0.625f, -0.02f, 0.08f, 1.25f, 0.08f);
        }
        Place("gomibakoA", stage, 0.1f, 0.15f, -0.2f, 0.2f, 0.3f, 0.2f);
        Place("gomibakoB", stage, 3.1f, 0.15f, -1.75f, 0.2f, 0.3f, 0.2f);
        Place("gomibakoC", stage, 6.2f, 0.15f, -1.75f, 0.2f, 0.3f, 0.2f);
        Place("hashiraA", stage, 1.2f, 0.625f, -1.45f, 0.15f, 1.25f, 0.15f);
        Place("hashiraB", stage, 3f, 0.625f, -1.45f, 0.15f, 1.25f, 0.15f);
        Place("hashiraC", stage, 4.8f, 0.625f, -1.45f, 0.15f, 1.25f, 0.15f);
        string[] signs = { "kanbanA", "kanbanB", "kanbanC", "kanbanD", "kanbanE", "kanbanF", "kanbanG", "kanbanH" };
        for (int i = 0; i < 8; i++) Place(signs[i], stage, 1.5f + (i % 4), 1f, i < 4 ? -0.3f : -1.5f, 0.5f, 0.15f, 0.04f);
        Place("tesuriA", stage, -0.45f, 0.45f, -0.4f, 0.05f, 0.05f, 0.7f);
        Place("tesuriB", stage, -0.45f, 0.45f, -1.4f, 0.05f, 0.05f, 0.7f);
        Place("tesuriC", stage, 6.45f, 0.45f, -0.4f, 0.05f, 0.05f, 0.7f);
        Place("tesuriD", stage, 6.45f, 0.45f, -1.4f, 0.05f, 0.05f, 0.7f);
    }

    /// <summary>An empty placeholder with a Renderer, at a position local to its parent.</summary>
    static GameObject Place(string name, Transform parent, float x, float y, float z, float sx, float sy, float sz)
    {
        GameObject o = new GameObject(name);
        o.AddComponent<Renderer>();
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, z);
        o.transform.localRotation = new Quaternion(0f, 0f, 0f, 1f);
        o.transform.localScale = new Vector3(sx, sy, sz);
        return o;
    }
}
