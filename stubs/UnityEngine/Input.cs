// Stand-in for Unity's Input and KeyCode, not the engine: the host holds and releases keys through Engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> _Held = new HashSet<KeyCode>();
        static HashSet<KeyCode> _FrameHeld = new HashSet<KeyCode>();
        static HashSet<KeyCode> _LastHeld = new HashSet<KeyCode>();

        internal static void NextFrame()
        {
            _LastHeld = _FrameHeld;
            _FrameHeld = new HashSet<KeyCode>(_Held);
        }

        public static bool GetKey(KeyCode key)
        {
            return _FrameHeld.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _FrameHeld.Contains(key) && !_LastHeld.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !_FrameHeld.Contains(key) && _LastHeld.Contains(key);
        }
    }

    /// <summary>
    /// Only some of Unity's key codes are defined here, with no arrows, keypad or mouse buttons;
    /// the values that are given match Unity's.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }
}
