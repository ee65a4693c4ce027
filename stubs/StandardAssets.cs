// Stand-in for Unity's Standard Assets (cross-platform input, first-person controller): not the assets themselves.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        // Unset axes read 0; the host sets the joystick's axes.
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;

        public static void SetAxis(string name, float value) { axes[name] = value; }
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    // Holds the two fields the game touches; the host walks the player.
    public class FirstPersonController : MonoBehaviour
    {
        public bool m_UseHeadBob = true;
        public CharacterController m_CharacterController;

        void Awake() { m_CharacterController = GetComponent<CharacterController>(); }
    }
}
