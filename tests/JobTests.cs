/*
 * Runs the level scripts from Program.Play and reads back every line that Debug.Log prints to
 * standard output. Each line is the game time and then what the player would see or hear. The
 * helpers split the captured text into lines, strip the time, read a time back for a message, and
 * check that messages come in a given order. Frames are 0.05 s apart, so time gaps are compared to
 * two decimal places.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

// Each test presses Play on a scene through the start, taps and lets time pass as a player would, and
// reads what the player sees and hears. One class, so the runs never overlap.
public class JobTests
{
    const string Level111 = "sMath_Scene1.1.1", Level112 = "sMath_Scene1.1.2";

    /// <summary>
    /// Console is pointed at a fresh writer to capture the run, and Engine.Play resets the frame
    /// count, so each run's times start again at 0.00; any trailing carriage return is trimmed from
    /// each line.
    /// </summary>
    static List<string> Play(string sceneName, string taps)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Program.Play(sceneName, new StringReader(taps));
        return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(line => line.TrimEnd('\r')).ToList();
    }

    /// <summary>
    /// Drops the time and the space after it, so "1.25 Hero plays walk" becomes "Hero plays walk".
    /// </summary>
    static IEnumerable<string> Texts(List<string> lines) => lines.Select(line => line.Substring(line.IndexOf(' ') + 1));

    /// <summary>
    /// Takes the first line that ends in a space and the text, and parses its leading time; if no
    /// line matches, First throws and the test fails.
    /// </summary>
    static float TimeOf(List<string> lines, string text) =>
        float.Parse(lines.First(line => line.EndsWith(" " + text)).Split(' ')[0], CultureInfo.InvariantCulture);

    // Each text is seen, after the one before it.
    static void InOrder(List<string> lines, params string[] texts)
    {
        List<string> seen = Texts(lines).ToList();
        // Each search starts just past the previous match, so a text listed twice, such as
        // "AudioManager plays click2 once", must be seen twice.
        int at = -1;
        foreach (string text in texts)
        {
            at = seen.IndexOf(text, at + 1);
            Assert.True(at >= 0, "not seen in order: " + text);
        }
    }

    [Fact]
    public void Job1_TalkThenBoardOfFiveEntriesThenClosing()
    {
        // Sixty seconds with no tap must be long enough for the talk, the five board entries and
        // the closing to play out.
        List<string> lines = Play(Level111, "60");
        string[] voices = "dogVoice1 chiefVoice1 dogVoice2 chiefVoice2 dogVoice3 chiefVoice4 dogVoice5 chiefVoice5 chiefVoice6 chiefVoice7 chiefVoice8 chiefVoice9 dogVoice6".Split(' ');
        Assert.Equal(voices.Select(voice => "AudioManager plays " + voice), Texts(lines).Where(text => text.Contains("Voice")));
        Assert.Equal(2f, TimeOf(lines, "Hero plays stand1") - TimeOf(lines, "Hero Animator on"), 2);
        // 2.4 is the length of dogVoice1 in the scene's clip list, so the chief's first line
        // starts just as the dog's ends.
        Assert.Equal(2.4f, TimeOf(lines, "AudioManager plays chiefVoice1") - TimeOf(lines, "AudioManager plays dogVoice1"), 2);
        InOrder(lines, new[] { "grass1 stands still", "grass2 stands still", "Hero Animator on", "Mask Animator on" }
            .Concat(Enumerable.Range(0, 5).SelectMany(i => new[] { "lineNumPos shows lineNum" + i, "NumPos shows Num" + i }))
            .Concat(new[] { "board Animator trigger Exit", "Mask Animator trigger Exit", "Hero plays talk3", "AudioManager plays dogVoice6" }).ToArray());
    }

    [Fact]
    public void Job2_ChiefReplaysBoardAndSkipGoesStraightToClosing()
    {
        // The chief is tapped after the closing, the skip button 3 seconds into the replay, and
        // the last 5 seconds let the closing play again.
        List<string> lines = Play(Level111, "60 chief 3 Button_skip 5");
        InOrder(lines, "AudioManager plays dogVoice6", "AudioManager plays click2 once", "chief plays click_sit once", "Mask Animator trigger playing",
            "lineNumPos shows lineNum0", "Button_skip shown", "board Animator trigger show", "AudioManager plays chiefVoice5",
            "Button_skip hidden", "board Animator trigger Exit", "Mask Animator trigger Exit", "AudioManager plays dogVoice6");
        // chiefVoice6 is heard only in the first run, so the skip has cut the replay off before
        // it.
        Assert.Single(lines, line => line.EndsWith("chiefVoice6"));
    }

    [Fact]
    public void Job2_ChiefCannotBeTappedDuringTheTalk()
    {
        // At 5 seconds the chief's collider is still disabled as the scene built it, so no click
        // sound or animation may appear.
        Assert.DoesNotContain(Play(Level111, "5 chief 2"), line => line.Contains("click"));
    }

    [Fact]
    public void Job3_SceneryTapsPlayTheirClickThenSettle()
    {
        InOrder(Play(Level111, "1 grass1 1 grass2 1"), "AudioManager plays click2 once", "grass1 plays grass01_click", "grass1 stands still",
            "AudioManager plays click2 once", "grass2 plays grass02_click", "grass2 stands still");
        // In the second scene, each scenery object goes back to its idle animation after the click
        // rather than standing still.
        InOrder(Play(Level112, "4 tree 4 grass 4"), "AudioManager plays click2 once", "tree plays tree_click", "tree plays tree",
            "AudioManager plays click2 once", "grass plays grass_click", "grass plays grass");
    }

    [Fact]
    public void Job4_GroundTapLeavesOnceAfterTheBoardAndTheNextSceneWaitsForItsHero()
    {
        // "ground" names no object, so both ground taps land at (-10, -10); the second must not
        // ask for another ad or load, and the tree tap reaches the new scene while its input is
        // still off.
        List<string> lines = Play(Level111, "60 ground ground 1 tree 1");
        InOrder(lines, "AudioManager plays dogVoice6", "clickparticle plays at (-10, -10)", "pop ad asked for", "load scene " + Level112);
        Assert.Single(lines, line => line.EndsWith("load scene " + Level112));
        Assert.Single(lines, line => line.EndsWith("pop ad asked for"));
        // The scene loads half a second after the ad is asked for.
        Assert.Equal(0.5f, TimeOf(lines, "load scene " + Level112) - TimeOf(lines, "pop ad asked for"), 2);
        Assert.DoesNotContain(lines, line => line.EndsWith("tree_click"));
    }

    [Fact]
    public void Job4_GroundTapBeforeTheBoardHasClosedDoesNothing()
    {
        // At 30 seconds the board has not closed yet, so a ground tap neither plays the particle
        // nor leaves.
        Assert.DoesNotContain(Play(Level111, "30 ground 1"), line => line.Contains("clickparticle") || line.Contains("load scene " + Level112));
        // The chief is tapped while the board closes, so the replay is under way when that closing ends.
        Assert.DoesNotContain(Play(Level111, "45 chief 4 ground 2"), line => line.Contains("clickparticle") || line.Contains("load scene " + Level112));
    }

    [Fact]
    public void Job5_HintThenTheDoorOpensOnceAndLeads()
    {
        // Both door taps play click1 and the particle, but the door's Animator turns on and the
        // hero walks only once.
        List<string> lines = Play(Level112, "8 OpenDoor OpenDoor 6");
        InOrder(lines, "Hero Animator on", "Hero plays talk3", "AudioManager plays dogVoice7", "HandPoint shown", "HandPoint hidden",
            "AudioManager plays click1 once", "OpenDoor Animator on", "AudioManager plays click1 once", "Hero plays walk",
            "Hero Animator trigger playing", "pop ad asked for", "load scene sMath_Scene1.1.3", "sMath_Scene1.1.3 is not part of this code");
        Assert.Equal(2, lines.Count(line => line.Contains("clickparticle plays at")));
        Assert.Single(lines, line => line.EndsWith("OpenDoor Animator on"));
        Assert.Single(lines, line => line.EndsWith("Hero plays walk"));
    }

    [Fact]
    public void Job5_NoTapIsReadBeforeTheEntryAndTheDoorWaitsForTheHint()
    {
        // The tree tap at 1 second and the door tap at about 5 come before the entry or before the
        // hint, so nothing may react.
        List<string> lines = Play(Level112, "1 tree 4 OpenDoor 2");
        Assert.DoesNotContain(lines, line => line.Contains("click"));
        Assert.DoesNotContain(lines, line => line.Contains("OpenDoor Animator on"));
    }
}
