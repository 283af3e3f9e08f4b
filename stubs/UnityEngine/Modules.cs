// Stand-in for Unity's engine modules UnityEngine.Audio, UnityEngine.UI and UnityEngine.SceneManagement.
using System.Linq;

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object { }

    public class AudioMixer : Object
    {
        readonly AudioMixerSnapshot[] snapshots;

        public AudioMixer(string name, params string[] snapshotNames)
        {
            this.name = name;
            snapshots = snapshotNames.Select(n => new AudioMixerSnapshot { name = n }).ToArray();
        }

        public AudioMixerSnapshot FindSnapshot(string name) { return snapshots.FirstOrDefault(s => s.name == name); }

        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            Show("mix", string.Join(", ", snapshots.Select((s, i) => s.name + " " + weights[i])) + " over " + timeToReach + " s");
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        string shownText = "";
        public string text
        {
            get { return shownText; }
            set { shownText = value; Show("text", value); }
        }
    }

    // Typing goes into the focused field, at the start of each frame.
    public class InputField : Text
    {
        internal static InputField focused;
        internal bool selected;
        public bool interactable = true;

        public void Select() { }

        // Focuses the field with its text selected, so that typing replaces it.
        public void ActivateInputField()
        {
            focused = this;
            selected = true;
            Player.Print(this, "focused");
        }

        internal void Type()
        {
            if (Input.typed == "") return;
            text = Input.Type(text, selected);
            selected = false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Scene 0 is built again at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) { Player.loading = true; }
    }
}
