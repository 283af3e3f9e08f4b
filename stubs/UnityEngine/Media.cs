// Stand-in for Unity's engine (UnityEngine): animators, audio, materials, textures, the GUI and the navmesh agent.
// Nothing is drawn, played or animated: each prints, through Player, what a player would see or hear.
namespace UnityEngine
{
    public class Animator : Component
    {
        public void SetTime(double time) { }
        public void SetBool(string name, bool value) { Show(name, value.ToString()); }
        public void SetFloat(string name, float value) { Show(name, Mathf.Show(value)); }

        // A trigger set again on the next frame is still the same one, and prints once.
        public void SetTrigger(string name)
        {
            string last;
            shown.TryGetValue("trigger " + name, out last);
            if (last != (Player.frame - 1).ToString() && last != Player.frame.ToString()) Player.Print(this, "trigger " + name);
            shown["trigger " + name] = Player.frame.ToString();
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        float tone = 1f;
        public AudioClip clip;

        public float pitch
        {
            get { return tone; }
            set { tone = value; Show((clip == null ? "" : clip.name + " ") + "pitch", Mathf.Show(value)); }
        }

        public void PlayOneShot(AudioClip sound) { Player.Print(this, "plays " + sound.name + " at pitch " + Mathf.Show(tone)); }
        public void Stop() { }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        public Shader shader;
        public void SetColor(string name, Color value) { Show(name, value.ToString()); }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Sprite : Object
    {
        public Texture texture;
    }

    public class CapsuleCollider : Component { }

    public class Rigidbody : Component { }

    public class NavMeshAgent : Component
    {
        public bool updateRotation = true, updatePosition = true;
        public bool SetDestination(Vector3 target) { Show("destination", target.ToString()); return true; }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    // Each frame's draws are gathered per object and printed when they differ from the frame before.
    public static class GUI
    {
        public static Color backgroundColor;

        static void Draw(string what) { Player.drawn.Add(what); }
        public static void DrawTexture(Rect position, Texture image) { Draw("texture " + image.name); }
        public static void Box(Rect position, Texture image) { Draw("box " + image.name); }
        public static void Label(Rect position, string text, GUIStyle style) { Draw("label " + text); }

        public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
        {
            text = Input.Type(text, false);
            if (text.Length > maxLength) text = text.Substring(0, maxLength);
            Draw("field " + text);
            return text;
        }

        public static bool Button(Rect position, string text)
        {
            Draw("button " + text);
            return Input.click != null && position.Contains(Input.click[0], Input.click[1]);
        }
    }
}
