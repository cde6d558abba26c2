// Stand-in for the Unity engine: Animation, whose states are looked up by clip name (no clip is played).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!m_States.TryGetValue(name, out state)) m_States[name] = state = new AnimationState { name = name };
                return state;
            }
        }
    }

    public class AnimationState
    {
        public string name { get; set; }
    }
}
