// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine, not available here):
// the component side of the object model (enabled with OnEnable/OnDisable, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObject_;
        // engine bookkeeping (MonoBehaviours only): Awake sent, Start sent, OnEnable sent and not yet
        // paired with OnDisable, waiting for the end of a Host.Build.
        internal bool awoken, started, live, pendingLoad;

        public GameObject gameObject { get { Alive(); return gameObject_; } }
        public Transform transform { get { Alive(); return gameObject_ == null ? null : gameObject_.tr; } }

        internal override string GetName() { return gameObject_ == null ? "" : gameObject_.name; }
        internal override void SetName(string value) { if (gameObject_ != null) gameObject_.name = value; }

        public string tag
        {
            get { return gameObject_.tag; }
            set { gameObject_.tag = value; }
        }

        public T GetComponent<T>() { return gameObject_.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject_.GetComponentInChildren<T>(); }

        public Renderer renderer { get { return gameObject_.GetComponent<Renderer>(); } }
        public Camera camera { get { return gameObject_.GetComponent<Camera>(); } }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Engine.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// Only the IEnumerator form exists in this stub; Unity also has an overload that starts a
        /// coroutine by method name.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("StartCoroutine: routine is null");
            if (destroyed || gameObject_ == null || !gameObject_.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray()) c.Stop();
        }
    }
}
