/*
 * Runs scene 0 from text play scripts and checks the game through the timestamped lines that the
 * run writes to output. Run starts a fresh run with its output going to this test's writer, and
 * Play feeds more script into the run Run started. The assertions after Play read its lines from
 * output, so Play always follows a Run in the same test. Lines, At and Last pick matching lines
 * out of that shared text, and Find and Bird read live objects for the state that the log does not
 * show.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays scene 0 as example/ builds it, from a play script, and reads what a player would see.
public class GameTests
{
    // A frame, A, and the countdown: the main loop runs from the next line on.
    const string ToGame = "\nGamepadA\n155\n";
    /// <summary>
    /// Zeroing meterDownPerSecond stops the meter from draining, so meter-driven values depend only
    /// on the moves the script makes.
    /// </summary>
    const string Steady = "ThirdPersonUserControl.meterDownPerSecond=0 ";
    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts with empty output. Several
    /// Run calls in one test still add to the same text.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Later Lines queries see the lines from every earlier Run in the same test, not only the
    /// latest one.
    /// </summary>
    void Run(string script) { Program.Run(new StringReader(script), output); }
    static void Play(string script) { Program.Play(new StringReader(script)); }
    static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    static ThirdPersonUserControl Bird { get { return Find<ThirdPersonUserControl>("Bird"); } }

    /// <summary>
    /// A line counts if it contains the text anywhere, so a short key like "Hearts" matches every
    /// line that mentions those objects.
    /// </summary>
    string[] Lines(string text) { return output.ToString().Split('\n').Where(l => l.Contains(text)).ToArray(); }
    /// <summary>
    /// The first space-separated token of a line is its time in seconds. Only the first matching
    /// line is used, so this gives the earliest occurrence.
    /// </summary>
    double At(string text) { return double.Parse(Lines(text)[0].Split(' ')[0], CultureInfo.InvariantCulture); }
    /// <summary>
    /// Returns what follows "text " on the last matching line. For "CameraParent: SpeedModifier
    /// 0.6" that is "0.6", the latest value logged.
    /// </summary>
    string Last(string text) { return Lines(text).Last().Split(new[] { text + " " }, StringSplitOptions.None)[1].Trim(); }

    [Fact]
    public void GameStatesRunFromIntroToEnd()
    {
        Run(ToGame + "ThirdPersonUserControl.secondsTillBirdIsBored=3\n600\n");
        Assert.Equal(0, At("Leaf: trigger MenuStart"));
        Assert.Equal(0, At("Bird: GUI texture gameInfo | texture buttonTutorial | texture chestTutorial"));
        double start = At("Leaf: trigger GameStart");
        Assert.Equal(start, At("Bird: GUI box READY"));
        // Times are relative to GameStart: GO shows 2.4 s later and the music crossfade starts 3.0
        // s later, both checked to one decimal place.
        Assert.Equal(2.4, At("Bird: GUI box GO") - start, 1);
        Assert.Equal(3.0, At("Mixer: mix Intro/Outro 0, Game 1 over 2 s") - start, 1);
        double end = At("Leaf: trigger GameOver");
        Assert.Equal(end, At("Mixer: mix Intro/Outro 1, Game 0 over 2 s"));
        Assert.Equal(end, At("HighScoreImage: active True"));
        // GameOver must fire once, even though the script runs frames well past the end.
        Assert.Single(Lines("trigger GameOver"));
    }

    [Fact]
    public void MovesFillTheMeterThatDrivesTheScene()
    {
        // With no draining, the meter holds two buttons at 20 and two axes at 10, 60 in all. Every
        // listed consumer then reports 60 / 100 = 0.6.
        Run(ToGame + Steady + "ThirdPersonUserControl.buttonPoints=20 ThirdPersonUserControl.axisPoints=10\nGamepadA\n\nGamepadB\n\nHorizontalLeft=1\n\nDpadX=1\n200\n");
        foreach (string name in new[] { "Meter1", "Meter2", "CameraParent", "PFXManager" })
            Assert.Equal("0.6", Last(name + ": SpeedModifier"));
        Assert.Equal("1.3", Last("AmbientSFX: Drums pitch"));
        Assert.Equal("RGBA(0.0, 1.0, 0.0, 0.0)", Last("BirdMaterial: _EmissionColor"));
    }

    [Fact]
    public void RepeatsInTheWindowCostAndAHeldAxisScoresOnce()
    {
        Run(ToGame + Steady + "ThirdPersonUserControl.buttonPoints=20 ThirdPersonUserControl.demeritPoints=5 ThirdPersonUserControl.amountOfTrackedButtons=3\n" +
            "GamepadA\n\nGamepadA\n\n3 GamepadLT=1\n\nGamepadLT=-1\n\nGamepadA\n2\n");
        // 20, then 15 for the copy, 20 and 20 for the trigger's two directions, 15 for the one copy left in the window.
        Assert.Equal("0.9", Last("CameraParent: SpeedModifier"));
        // The window keeps the three newest inputs. The trigger pushed to -1 is recorded as
        // GamepadRT.
        Assert.Equal(new[] { "GamepadLT", "GamepadRT", "GamepadA" }, Bird.trackedButtons);
    }

    [Fact]
    public void TheMeterStaysWithinZeroToHundred()
    {
        // Two buttons at 60 would give 120, but the meter tops out at 100, so the modifier is 1.0
        // and not 1.2.
        Run(ToGame + Steady + "ThirdPersonUserControl.buttonPoints=60\nGamepadA\n\nGamepadB\n2\n");
        Assert.Equal("1.0", Last("CameraParent: SpeedModifier"));
        // The repeated B costs 300 and the meter stops at 0 instead of going negative. The new X
        // then adds 60, giving 0.6.
        Play("ThirdPersonUserControl.demeritPoints=300 GamepadB\n2\nGamepadX\n2\n");
        Assert.Equal("0.6", Last("CameraParent: SpeedModifier"));
    }

    [Fact]
    public void ZonesEarnNoNormalSweetAndDangerPoints()
    {
        // A ladyWooed of 1000 keeps any woo from happening during the test, so the points measured
        // come only from the zones.
        Run(ToGame + Steady + "ThirdPersonUserControl.buttonPoints=30 ThirdPersonUserControl.ladyWooed=1000 ThirdPersonUserControl.normalPointsPerSecond=1 " +
            "ThirdPersonUserControl.sweetPointsPerSecond=4 ThirdPersonUserControl.dangerPointsPerSecond=2\n");
        var earned = new List<double>();
        foreach (string move in new[] { "", "GamepadA", "GamepadB", "GamepadX", "GamepadY" })
        {
            float before = Bird.currentPoints;
            // At 0.02 s a frame, 50 frames make one second, so each move earns its zone's
            // per-second rate once.
            Play(move + "\n50\n");
            // Rounding removes float drift from adding the points frame by frame.
            earned.Add(Math.Round(Bird.currentPoints - before));
        }
        // No move and Y both earn nothing. A, B and X earn the normal, sweet and danger rates of
        // 1, 4 and 2.
        Assert.Equal(new double[] { 0, 1, 4, 2, 0 }, earned);
    }

    [Fact]
    public void CawsDropInPitchForEachCopyInTheWindow()
    {
        Run(ToGame + "GamepadLT=1\n\nGamepadLB\n\nGamepadLB\n\nThumbstickLeft\n\nThumbstickLeft\n\n");
        Assert.Equal(new[] { "1.0", "1.0", "0.8", "1.0", "0.8", "0.8", "0.6" }, Lines("Bird: plays caw").Select(l => l.Split(' ').Last()));
        // Once the calls are over, the bird's pitch is back at 1.0.
        Assert.Equal("1.0", Last("Bird: pitch"));
    }

    [Fact]
    public void EnoughPointsWooTheOldestLady()
    {
        Run(ToGame + Steady + "ThirdPersonUserControl.ladyWooed=2 ThirdPersonUserControl.addedPointsTillTimeLadyWooed=100\nGamepadA\n\nGamepadB\n\nGamepadX\n150\n");
        double woo = At("LadyBird(Clone): Explode True");
        // The scene starts with three ladies, and the woo adds a replacement as the fourth.
        Assert.Equal(4, Lines("LadyBird(Clone): instantiated").Length);
        // The replacement is spawned in the same frame as the woo: its line starts with the woo's
        // time to two decimals.
        Assert.StartsWith(woo.ToString("0.00", CultureInfo.InvariantCulture), Lines("LadyBird(Clone): instantiated")[3]);
        Assert.Equal(0.5, At("Hearts(Clone): instantiated") - woo, 1);
        Assert.Equal(0.5, At("LadyBird(Clone): destroyed") - woo, 1);
        Assert.Equal(2.5, At("Hearts(Clone): destroyed") - woo, 1);
        // One woo only: the points reached the goal once in 150 frames.
        Assert.Equal(1, Bird.LadiesWooed);
    }

    [Fact]
    public void TheWooGoalRisesAndSpawnsTakeFreeLocations()
    {
        Run(ToGame + Steady + "ThirdPersonUserControl.ladyWooed=2 ThirdPersonUserControl.addedPointsTillTimeLadyWooed=1 ThirdPersonUserControl.sweetPointsPerSecond=10\nGamepadA\n\nGamepadB\n\nGamepadX\n50\n");
        Assert.Equal(3, Bird.LadiesWooed); // 2, 3 and 4 points at 10 a second; a fixed goal would woo five
        Play("ThirdPersonUserControl.addedPointsTillTimeLadyWooed=0 ThirdPersonUserControl.ladyWooed=3\n");
        var ladies = Find<LadyBirdScript>("GameManager");
        for (int frame = 0; frame < 1000; frame++)
        {
            Play("\n");
            // Checked on every frame: no spawn location may be held by two ladies at the same
            // time.
            Assert.Equal(ladies.usedLocations.Distinct().Count(), ladies.usedLocations.Count);
        }
        Assert.True(Bird.LadiesWooed > 20);
        Run("LadyBirdScript.startingAmountOfBirds=6\n"); // more ladies than spawn locations
        // Asking for six ladies gives five, one for each spawn location.
        Assert.Equal(5, Find<LadyBirdScript>("GameManager").spawnedBirds.Count);
    }

    [Fact]
    public void ABoredLadyFliesOffWithNoHearts()
    {
        Run(ToGame + "ThirdPersonUserControl.secondsTillBirdIsBored=3\n260\n");
        double bored = At("LadyBird(Clone): Boredness True");
        Assert.Equal(bored, At("LadyBird(Clone): plays fly"));
        Assert.Equal(bored + 2, At("LadyBird(Clone): destroyed"), 2);
        Assert.EndsWith(", 3.0, 5.0)", Lines("LadyBird(Clone): position").Last());
        // A bored lady leaves without a woo, so nothing about hearts is logged.
        Assert.Empty(Lines("Hearts"));
        // Only the three starting ladies exist. The bored one is not replaced, which leaves two.
        Assert.Equal(3, Lines("instantiated").Length);
        Assert.Equal(2, Find<LadyBirdScript>("GameManager").spawnedBirds.Count);
        Run(ToGame + "ThirdPersonUserControl.secondsTillBirdIsBored=3\n155\nA\n30\n"); // a woo while a bored lady flies off
        // The first run produced no hearts, so index 0 is the second run's woo. Its hearts appear
        // at height 1.0, not at the leaving lady's 3.0.
        Assert.EndsWith(", 1.0, 5.0)", Lines("Hearts(Clone): instantiated")[0]);
    }

    [Fact]
    public void SticksTriggerAndBumpersPoseTheBird()
    {
        Run("\n30 HorizontalRight=1 VerticalRight=1 HorizontalLeft=1 VerticalLeft=1 GamepadLT=1 GamepadRB ThumbstickLeft\n");
        // The second RightWingX line shows 0.1 instead of the full value, because the pose eases
        // toward the stick.
        Assert.Equal("0.1", Lines("Bird: RightWingX")[1].Split(' ').Last()); // eased, not set at once
        var pose = new[] { "NeckX", "RightWingX", "RightWingY", "LeftWingX", "LeftWingY", "NeckY", "DuckHead" }.Select(p => Last("Bird: " + p));
        Assert.Equal(new[] { "1.0", "1.0", "-1.0", "-1.0", "1.0", "1.0", "True" }, pose);
        Play("\n");
        // DuckHead lasts only while ThumbstickLeft is held and drops once a frame runs without it.
        Assert.Equal("False", Last("Bird: DuckHead"));
    }

    [Fact]
    public void TheBirdHopsToANeighbouringPoint()
    {
        Run(ToGame + "ThirdPersonUserControl.secondsTillBirdIsBored=1000\n");
        var points = Bird.hoppingPoints.Select(p => p.position.ToString()).ToList();
        var visited = new List<int> { 0 };
        for (int frame = 0; frame < 3000; frame++)
        {
            Play("\n");
            // Positions are compared as strings. Vector3 prints to one decimal, so this matches a
            // hopping point closely, not exactly.
            int at = points.IndexOf(GameObject.Find("BirdParent").transform.position.ToString());
            if (at >= 0 && at != visited.Last()) visited.Add(at);
        }
        var hops = Lines("Bird: trigger BirdHop");
        Assert.True(hops.Length > 5);
        // Each hop adds exactly one new entry to visited, so the bird never lands on the point it
        // left and never stops anywhere else.
        Assert.Equal(hops.Length + 1, visited.Count); // three points: each hop lands on another one
        // Gaps between hops are whole multiples of 2.02 s. For example, hops at 2.02 and 6.06 give
        // a gap of 4.04, whose remainder is 0.
        Assert.All(hops.Skip(1).Zip(hops, (b, a) => double.Parse(b.Split(' ')[0], CultureInfo.InvariantCulture) - double.Parse(a.Split(' ')[0], CultureInfo.InvariantCulture)),
            gap => Assert.Equal(0, Math.IEEERemainder(gap, 2.02), 1));
    }

    [Fact]
    public void KeyboardAWoosALady()
    {
        Run("\nA\n30\n");
        Assert.Equal(0.02, At("LadyBird(Clone): Explode True"));
        Assert.Equal(4, Lines("LadyBird(Clone): instantiated").Length);
        Assert.Equal(0.52, At("Hearts(Clone): instantiated"), 2);
        Run("\nA\n\nA\n30\n"); // a second woo takes the next lady, not the leaving one
        Assert.Equal(3, Lines("Explode True").Length); // one above, and one for each lady here
    }

    [Fact]
    public void ANewHighScoreTakesATypedNameAcrossAReload()
    {
        Run(ToGame + "ThirdPersonUserControl.secondsTillBirdIsBored=3 ThirdPersonUserControl.LadiesWooed=7\n600\n");
        // The end screen shows ten name fields with the default text, all filled at the same time
        // as the first one.
        Assert.Equal(10, Lines(": text Name").Length);
        Assert.Equal(0, At("Name9: text Name"));
        Assert.Single(Lines("Name0: focused"));
        // The typed name and the A press confirm the entry, which reloads the scene once. The
        // table then still holds Robin with 7 on top.
        Play("type=Robin\nGamepadA\n2\n");
        Assert.Single(Lines("SceneManager: load scene 0"));
        Assert.Equal("Robin", Find<InputField>("Name0").text);
        Assert.Equal("7", Find<Text>("Score0").text);
        Assert.Equal("Name", Find<InputField>("Name1").text);
    }

    [Fact]
    public void HighScoreNewEntersOnceAndShiftsTheRest()
    {
        foreach (int score in new[] { 15, 500 })
        {
            Run("\n");
            var table = Find<HighScoreNew>("Bird");
            table.HighScores = new List<int> { 100, 90, 80, 70, 60, 50, 40, 30, 20, 10 };
            table.playerNames = table.HighScores.Select(s => "P" + s).ToList();
            // 10 only ties the lowest score, so it does not enter the table.
            table.SetHighScore(10); // a tie
            Assert.False(table.inHighScore);
            table.SetHighScore(score);
            // 1000 would top the table, but only one entry is taken per scene.
            table.SetHighScore(1000); // one entry a scene
            var expected = new List<int> { 100, 90, 80, 70, 60, 50, 40, 30, 20, 10, score }.OrderByDescending(s => s).Take(10);
            Assert.Equal(expected, table.HighScores);
            // The new entry gets an empty name, and the other names move down along with their
            // scores.
            Assert.Equal(expected.Select(s => s == score ? "" : "P" + s), table.playerNames);
        }
    }

    [Fact]
    public void TheXmlHighScoreTableTakesANameAndKeepsIt()
    {
        string file = Path.Combine(Application.dataPath, "HighScores.xml");
        // Deleting the file makes the run start from its built-in table, shown in the assertion
        // below.
        File.Delete(file);
        // Fifteen backspaces clear the prefilled name before "Robin" is typed. The click at
        // 210,230 then submits the entry.
        Run("\nHighScore.currentScore=65 HighScore.enteringHighScore=true\ntype=" + string.Concat(Enumerable.Repeat("\\b", 15)) + "Robin\nclick=210,230\n\n");
        Assert.StartsWith("label 100000 ||| RalbelixIsTheBest | label 90 ||| RalbelixIsTheBest | label 70 ||| RalbelixIsTheBest | label 65 ||| Robin | label 60 ||| RalbelixIsTheBest |",
            Last("GameManager: GUI"));
        // A new Run reloads the table from the file, so Robin at index 3 shows the entry was
        // saved.
        Run("\n");
        var table = Find<HighScore>("GameManager");
        Assert.Equal(new[] { "100000", "90", "70", "65", "60", "50", "40", "30", "20", "15" }, table.HighScores);
        Assert.Equal("Robin", table.Names[3]);
        // 5 is below the lowest score of 15, so both the file and the table stay unchanged.
        table.SetHighScore(5, "Nobody"); // beats none
        Assert.DoesNotContain("Nobody", File.ReadAllText(file));
        Assert.Equal("15", table.HighScores[9]);
    }

    [Fact]
    public void LightsTurnToTheirTarget()
    {
        Run("\n");
        GameObject.Find("BirdParent").transform.position = new Vector3(0, 0, 3);
        Play("5\n");
        Vector3 target = GameObject.Find("LightTarget").transform.position;
        foreach (string name in new[] { "Light1", "Light2" })
        {
            Transform light = GameObject.Find(name).transform;
            Quaternion q = light.rotation;
            Vector3 to = target + light.position * -1;
            // This is the quaternion rotated onto +Z, the light's forward axis, written out so it
            // does not depend on Unity's own operators.
            var forward = new Vector3(2 * (q.x * q.z + q.w * q.y), 2 * (q.y * q.z - q.w * q.x), 1 - 2 * (q.x * q.x + q.y * q.y));
            // Both vectors are compared as one-decimal strings, so the aim only has to match to
            // that precision.
            Assert.Equal((to * (1 / (float)Math.Sqrt(to.x * to.x + to.y * to.y + to.z * to.z))).ToString(), forward.ToString());
        }
    }

    [Fact]
    public void TheLightTargetFollowsWithoutOvershooting()
    {
        Run("\n");
        GameObject.Find("BirdParent").transform.position = new Vector3(3, 0, 4);
        Play("\n");
        Transform follower = GameObject.Find("LightTarget").transform;
        // The target moves 0.1 units per frame toward (3, 0, 4), which is 5 away, so one step is
        // 0.1 × (0.6, 0, 0.8).
        Assert.Equal(new Vector3(0.06f, 0, 0.08f), follower.position); // 0.1 units along
        Play("60\n");
        // After 61 frames of 0.1 each, a 5-unit gap would be overshot. The target stays exactly on
        // the bird instead.
        Assert.Equal(new Vector3(3, 0, 4), follower.position);
    }

    [Fact]
    public void TheAgentHeadsForItsTarget()
    {
        Run("\n");
        GameObject.Find("BirdParent").transform.position = new Vector3(1, 2, 3);
        Play("\n");
        Assert.Equal("(1.0, 2.0, 3.0)", Last("AIBird: destination"));
        // The agent sets its destination but is not allowed to rotate the AI bird's transform
        // itself.
        Assert.False(Find<AICharacterControl>("AIBird").agent.updateRotation);
    }
}
