// Stand-in for UnityEngine.Animator and RuntimeAnimatorController (Unity engine, not available here):
// Play(state) runs a state the host defined with Host.RegisterAnimatorState(state, length, endEvent);
// when it has played for `length` seconds of scaled time, the end event (an animation event: a
// method name) is sent to the animator's GameObject. Nothing is drawn.
// Deactivating the GameObject or assigning a controller resets the animator to no state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController() { }
        public RuntimeAnimatorController(string name) { this.name = name; }
    }

    public class Animator : Behaviour
    {
        internal struct StateDef { public float length; public string endEvent; }
        internal static readonly Dictionary<string, StateDef> states = new Dictionary<string, StateDef>();

        RuntimeAnimatorController controller;

        [NonSerialized] string state;
        [NonSerialized] float stateTime;
        [NonSerialized] bool ended;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                ResetState();
            }
        }

        // as Unity's: a new controller, or deactivating the object, puts the animator back to its start
        internal void ResetState()
        {
            state = null;
            stateTime = 0f;
            ended = false;
        }

        // host-facing: the state last started by Play (null before any), and how long it has played
        public string currentState { get { return state; } }
        public float currentStateTime { get { return stateTime; } }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            // the state playing keeps playing; one that has played to its end starts again
            if (stateName == state && !ended && float.IsNegativeInfinity(normalizedTime)) return;
            state = stateName;
            ended = false;
            StateDef def;
            stateTime = Find(out def) && !float.IsNegativeInfinity(normalizedTime) ? def.length * normalizedTime : 0f;
        }

        bool Find(out StateDef def)
        {
            def = default(StateDef);
            if (state == null) return false;
            if (controller != null && states.TryGetValue(controller.name + "/" + state, out def)) return true;
            return states.TryGetValue(state, out def);
        }

        internal void Tick(float scaledDelta)
        {
            if (state == null || ended) return;
            stateTime += scaledDelta;
            StateDef def;
            if (!Find(out def) || stateTime + 1e-5f < def.length) return;
            ended = true;
            if (!string.IsNullOrEmpty(def.endEvent))
                gameObject.SendMessage(def.endEvent, SendMessageOptions.DontRequireReceiver);
        }
    }
}
