/*
 * Singleton, set in Awake, reporting whether the turbo key, LeftShift unless changed in the
 * Inspector, is held this frame.
 */
using UnityEngine;

namespace Martian
{
    public class InputManager : MonoBehaviour
    {
        public static InputManager s;

        public KeyCode turboKey = KeyCode.LeftShift;

        void Awake()
        {
            s = this;
        }

        public bool GetTurbo()
        {
            return Input.GetKey(turboKey);
        }
    }
}
