// Stand-in for Unity's LayerMask, not the engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's layer name lookups, such as NameToLayer and GetMask, are absent here.
    /// </summary>
    [Serializable]
    public struct LayerMask
    {
        int _mask;

        public int value { get { return _mask; } set { _mask = value; } }

        public static implicit operator int(LayerMask mask) => mask._mask;
        public static implicit operator LayerMask(int i) => new LayerMask { _mask = i };
    }
}
