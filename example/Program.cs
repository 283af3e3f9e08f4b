// The start: it does the Unity player's part. It builds scene 0 in code, registers it for
// SceneManager.LoadScene(0), and runs its frames from a play script (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Main opens the script, and Run boots the player with BuildScene as scene 0. Play then turns each
/// script line into calls of Input.Feed and Player.Frame. The player keeps BuildScene, so a
/// LoadScene during a frame rebuilds the scene by calling it again.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        using (TextReader script = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
            Run(script, Console.Out);
    }

    // A new run of the player: scene 0 is built, then the script is played.
    public static void Run(TextReader script, TextWriter output)
    {
        // Boot has to come first: it resets frame, time, the random seed, the stored prefs and the
        // input, then builds the scene that Play's frames run in.
        Player.Boot(BuildScene, output);
        Play(script);
    }

    public static void Play(TextReader script)
    {
        string line;
        // Each line is an optional frame count followed by words: "30 X H=0.5 type=ab" runs 30
        // frames holding X, with axis H at 0.5, and types "ab" on the first of them.
        while ((line = script.ReadLine()) != null)
        {
            // A line that is only a comment runs no frame, but a blank line still runs one frame
            // with nothing held.
            if (line.TrimStart().StartsWith("#")) continue;
            var words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries).ToList();
            int frames;
            // A first word that is not a whole number stays a word, and the line runs one frame. A
            // count of 0 runs no frame, yet its field settings still take effect.
            if (words.Count > 0 && int.TryParse(words[0], out frames)) words.RemoveAt(0);
            else frames = 1;
            var held = new List<string>();
            var axes = new Dictionary<string, float>();
            string typed = "";
            float[] click = null;
            foreach (string word in words)
            {
                int eq = word.IndexOf('=');
                string key = eq < 0 ? word : word.Substring(0, eq), value = word.Substring(eq + 1);
                // A bare word is held for every frame of the line, so it reads as pressed only on
                // the line's first frame, and only if the line before did not hold it too. In
                // type=, each "\b" pair becomes a backspace. A key with a dot sets a field at
                // once, before the line's frames. Any other key=value is an axis.
                if (eq < 0) held.Add(word);
                else if (key == "type") typed = value.Replace("\\b", "\b");
                else if (key == "click") click = value.Split(',').Select(Number).ToArray();
                else if (key.Contains('.')) Set(key, value);
                else axes[key] = Number(value);
            }
            // Typing and the click go only into the first frame, so a count repeats held buttons
            // and axes but never a keystroke or click.
            for (int i = 0; i < frames; i++)
            {
                Input.Feed(held, axes, i == 0 ? typed : "", i == 0 ? click : null);
                Player.Frame();
            }
        }
    }

    /// <summary>
    /// Invariant culture makes "0.5" read the same in every locale; text that is not a number
    /// throws.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    // Component.field=value sets that public field of the scene's component, as Unity's inspector does in play mode.
    static void Set(string key, string value)
    {
        // Only the first two dotted parts count: a simple type name in this assembly and a public
        // field of it, whose text Convert.ChangeType turns into the field's type. An unknown type
        // makes First throw, and an unknown field leaves field null, so SetValue throws.
        string[] names = key.Split('.');
        Type type = typeof(Program).Assembly.GetTypes().First(t => t.Name == names[0]);
        var field = type.GetField(names[1]);
        field.SetValue(UnityEngine.Object.FindObjectOfType(type), Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
    }

    // Scene 0, with every component of src/ wired the way the scripts look each other up.
    static void BuildScene()
    {
        // Bird hangs under BirdParent; the light target and the AI bird follow the parent, not the
        // bird itself.
        var birdParent = new GameObject("BirdParent");
        var bird = new GameObject("Bird", typeof(ThirdPersonUserControl), typeof(AudioSource), typeof(Renderer), typeof(HighScoreNew), typeof(Gamepad));
        bird.transform.parent = birdParent.transform;
        var control = bird.GetComponent<ThirdPersonUserControl>();
        // One Material object is both the renderer's material and birdMat, so colours set through
        // either reach the same material.
        control.birdMat = bird.GetComponent<Renderer>().material = new Material { name = "BirdMaterial", shader = new Shader() };
        control.leafAnimator = Animated("Leaf");
        control.MeterAnimations = new[] { Animated("Meter1"), Animated("Meter2") };
        control.hoppingPoints = new[] { Point("HopPoint0", 0, 0, 0), Point("HopPoint1", 2, 0, 1), Point("HopPoint2", 4, 0, 0) };
        control.defaultWhite = new Color(1, 1, 1);
        control.defaultGreen = new Color(0.5f, 1, 0.5f);
        control.emissiveGreen = new Color(0, 2, 0);
        control.defaultRed = new Color(1, 0, 0);
        control.chestTutorial = Blank("chestTutorial", 400, 200);
        control.buttonTutorial = Blank("buttonTutorial", 300, 400);
        control.gameInfo = Blank("gameInfo", 600, 150);
        control.READY = new Sprite { texture = Blank("READY", 300, 100) };
        control.GO = new Sprite { texture = Blank("GO", 200, 100) };
        control.caws = new List<AudioClip> { Clip("caw1"), Clip("caw2"), Clip("caw3") };
        control.AM = new AudioMixer("Mixer", "Intro/Outro", "Game");
        control.amountOfTrackedButtons = 5;
        control.ladyWooed = 10;
        control.addedPointsTillTimeLadyWooed = 5;
        control.meterDownPerSecond = 10;
        control.animationSmoothness = 5;
        control.normalPointsPerSecond = 2;
        control.sweetPointsPerSecond = 5;
        control.dangerPointsPerSecond = 1;
        control.zeroZone = 10;
        control.lowerNormalZone = 40;
        control.sweetSpot = 70;
        control.higherNormalZone = 90;
        control.demeritPoints = 5;
        control.axisPoints = 10;
        control.buttonPoints = 15;
        control.secondsTillBirdIsBored = 8;
        control.timeInTutorial = 5;

        Animated("CameraParent");
        Animated("PFXManager");
        var ambient = new GameObject("AmbientSFX");
        foreach (string clip in new[] { "Wind", "Drums", "Leaves" })
            ambient.AddComponent<AudioSource>().clip = Clip(clip);

        var table = bird.GetComponent<HighScoreNew>();
        table.highScoreImage = new GameObject("HighScoreImage");
        // These are ten name fields and ten score fields, the same count as amountOfHighscores
        // below.
        table.nameField = Enumerable.Range(0, 10).Select(i => UI<InputField>("Name" + i)).ToArray();
        table.scoreField = Enumerable.Range(0, 10).Select(i => UI<Text>("Score" + i)).ToArray();

        var manager = new GameObject("GameManager", typeof(LadyBirdScript), typeof(HighScore));
        var ladies = manager.GetComponent<LadyBirdScript>();
        ladies.startingAmountOfBirds = 3;
        // Spawn i sits at x = 2i - 4, so the five points run from x -4 to 4 in steps of 2, all at
        // y 1 and z 5.
        ladies.spawnLocations = Enumerable.Range(0, 5).Select(i => Point("Spawn" + i, 2 * i - 4, 1, 5)).ToList();
        // Prefab takes the lady bird and the hearts out of the scene's object list, so they run no
        // Start or Update of their own and serve only as originals for Instantiate.
        ladies.birdLadyPrefabs = new[] { Player.Prefab(new GameObject("LadyBird", typeof(Animator), typeof(AudioSource), typeof(flyUp))) };
        ladies.HeartsParticlePrefab = new[] { Player.Prefab(new GameObject("Hearts")) };
        ladies.flySound = Clip("fly");
        manager.GetComponent<HighScore>().amountOfHighscores = 10;

        var lightTarget = new GameObject("LightTarget", typeof(LightLookat));
        lightTarget.GetComponent<LightLookat>().followObject = birdParent;
        lightTarget.GetComponent<LightLookat>().speed = 5;
        var lights = new GameObject("Lights", typeof(LightController)).GetComponent<LightController>();
        lights.lights = new[] { Point("Light1", -3, 4, -2).gameObject, Point("Light2", 5, 4, -2).gameObject };
        lights.lookatObject = lightTarget;
        new GameObject("AIBird", typeof(AICharacterControl)).GetComponent<AICharacterControl>().target = birdParent.transform;
    }

    static Animator Animated(string name) { return new GameObject(name, typeof(Animator)).GetComponent<Animator>(); }
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    // A blank placeholder for a picture of the game.
    static Texture Blank(string name, int width, int height) { return new Texture { name = name, width = width, height = height }; }

    /// <summary>
    /// Positions set while the scene is built print nothing, because the player prints only outside
    /// Build.
    /// </summary>
    static Transform Point(string name, float x, float y, float z)
    {
        var point = new GameObject(name).transform;
        point.position = new Vector3(x, y, z);
        return point;
    }

    static T UI<T>(string name) where T : Component { return new GameObject(name, typeof(T)).GetComponent<T>(); }
}
