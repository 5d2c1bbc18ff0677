// The start: does Unity's part on pressing Play. Loads "sMath_Scene1.1.1" and runs frames, reading
// taps from standard input: a number lets that many seconds pass, a name taps that object, and any
// other word taps empty ground.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main() => Play("sMath_Scene1.1.1", Console.In);

    public static void Play(string sceneName, TextReader taps)
    {
        // Pressing Play starts a new run.
        sMath_GameManager.getInstance().ephemeralData = new sMath_EphemeralData();
        Engine.Play(sceneName);
        for (string line; (line = taps.ReadLine()) != null;)
        {
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Engine.Wait(seconds);
                else Engine.Tap(word);
            }
        }
    }
}
