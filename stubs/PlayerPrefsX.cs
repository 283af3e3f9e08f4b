// Replacement for PlayerPrefsX, the array helper over Unity's PlayerPrefs: as the stand-in of the player
// prefs it keeps copies of the arrays for the life of the program.
using System.Collections.Generic;

public class PlayerPrefsX
{
    internal static readonly Dictionary<string, object> arrays = new Dictionary<string, object>();

    public static bool SetIntArray(string key, int[] intArray) { arrays[key] = intArray.Clone(); return true; }
    public static bool SetStringArray(string key, string[] stringArray) { arrays[key] = stringArray.Clone(); return true; }

    // An empty array for a key never set.
    public static int[] GetIntArray(string key) { return (int[])Get(key, new int[0]); }
    public static string[] GetStringArray(string key) { return (string[])Get(key, new string[0]); }

    static object Get(string key, System.Array none)
    {
        object value;
        return arrays.TryGetValue(key, out value) ? ((System.Array)value).Clone() : none;
    }
}
