// Replacement for the Standard Assets' CrossPlatformInputManager in its standalone mode: it reads Unity's Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }
        public static bool GetButtonUp(string name) { return Input.GetButtonUp(name); }
        public static float GetAxis(string name) { return Input.GetAxis(name); }
    }
}
