using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One run of the game through the start: its stage, its input commands and its stand-ins, with
/// the printed output captured and the game's own objects and fields at hand.
/// </summary>
public sealed class GameRun : IDisposable
{
    public static readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public GameRun(bool cameraRoll = false, bool keepPrefs = false, string language = "en-US")
    {
        if (!keepPrefs) File.Delete(PrefsPath);
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", PrefsPath);
        CultureInfo.CurrentUICulture = new CultureInfo(language);
        Console.SetOut(output);
        Program.Start(cameraRoll);
    }

    public string Output { get { return output.ToString(); } }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        int mark = output.GetStringBuilder().Length;
        foreach (string command in commands) Program.Run(command);
        return output.ToString().Substring(mark);
    }

    /// <summary>Runs single frames until the condition holds; false if it never does in the time.</summary>
    public bool RunUntil(Func<bool> condition, float seconds = 30f)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            if (condition()) return true;
            Program.Run("wait 0.0167");
        }
        return condition();
    }

    public MainScript Main { get { return R.root.GetComponent<MainScript>(); } }
    public GameGUI Gui { get { return R.root.GetComponent<GameGUI>(); } }
    public string Status { get { return Get<object>("status").ToString(); } }

    public T Get<T>(string field) { return Get<T>(Main, field); }
    public void Set(string field, object value) { Field(Main, field).SetValue(Main, value); }

    public static T Get<T>(object target, string field) { return (T)Field(target, field).GetValue(target); }

    static FieldInfo Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
    }

    /// <summary>From the title to aiming at the tee.</summary>
    public string ToAiming() { return Run("wait 1.5", "tap 120 260", "wait 4"); }

    /// <summary>The shot button, then the two presses after the given waits.</summary>
    public string Shoot(float first = 0.3f, float second = 1.4f)
    {
        return Run("tap 120 210", "wait " + first.ToString(CultureInfo.InvariantCulture), "tap 300 300", "wait " + second.ToString(CultureInfo.InvariantCulture), "tap 300 300");
    }

    /// <summary>Only the passers-by named stay on the line from the tee to the flag, at these x.</summary>
    public static void LineUp(int[] indexes, float[] xs)
    {
        for (int i = 0; i < 23; i++) R.hitoModels[i].transform.position = new Vector3(i * 0.3f, 0f, -5f);
        for (int i = 0; i < indexes.Length; i++) R.hitoModels[indexes[i]].transform.position = new Vector3(xs[i], 0f, -0.9f);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
    }
}
