using System;
using System.IO;
using BE;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the player as a user would, with its output captured.
public static class Play
{
    static string prefs = Path.Combine(Path.GetTempPath(), "slot-tests-prefs.txt");
    public static StringWriter Output;

    static Play()
    {
        // The connection check's request goes to a closed port of this machine: offline.
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:9");
    }

    public static void Menu(float aspect = 16f / 9f)
    {
        Scenes.Aspect = aspect;
        Player.Start(null);
        File.Delete(prefs);
        Start();
    }

    // The player again, on the prefs saved so far.
    public static void Start()
    {
        PlayerPrefs.Save();
        Output = new StringWriter();
        Console.SetOut(Output);
        Player.Start(prefs);
        UnityEngine.Random.InitState(7);
        Wait(2.1f);
    }

    public static void Theme(int theme = 1)
    {
        Menu();
        Run("MenuManager.OpenThisScene Theme" + theme);
    }

    public static void Run(string command)
    {
        Player.Execute(command);
    }

    public static void Wait(float seconds)
    {
        Player.Wait(seconds);
    }

    public static void Online()
    {
        MystryBoxScript.instance.thereIsConnection = true;
    }

    // Each reel draws only the symbol given for it (0 Cherry ... 6 Seven, 7 Wild, 8 Scatter).
    public static void Reels(params int[] symbols)
    {
        for (int s = 0; s < SlotGame.instance.Symbols.Count; s++)
            for (int r = 0; r < 5; r++)
                SlotGame.instance.Symbols[s].frequency[r] = symbols[r] == s ? 1 : 0;
    }

    // One spin, run until the last reel has stopped.
    public static void Spin(params int[] symbols)
    {
        if (symbols.Length > 0)
            Reels(symbols);
        Run("SceneSlotGame.OnButtonSpin");
        Wait(2.1f);
    }

    public static string Said()
    {
        string said = Output.ToString();
        Output.GetStringBuilder().Clear();
        return said;
    }
}
