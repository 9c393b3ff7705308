// Stand-in for Unity's Animator, not the engine: it remembers the triggers set on it; no animation plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        /// <summary>Every trigger set, in order.</summary>
        public List<string> Triggers { get; } = new List<string>();

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
        }
    }
}
