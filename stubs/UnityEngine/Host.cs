// Stand-in for the Unity player itself (Unity engine, not available here): the entry points through
// which the host (the example and the tests) does Unity's part - settings, scene and prefab
// registration, animator states, the frame step, input, focus, cross-thread calls and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        public static string DataPath = DefaultDataPath();
        public static string PersistentDataPath = DefaultPersistentDataPath();
        public static float FrameTime = 0.02f;
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool EchoLogs = true;
        public static bool QuitRequested;
        public static event Action<string> LevelRequested;

        static string DefaultDataPath()
        {
            string env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
            return string.IsNullOrEmpty(env) ? Directory.GetCurrentDirectory() : env;
        }

        static string DefaultPersistentDataPath()
        {
            string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
            if (!string.IsNullOrEmpty(env)) return env;
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Game");
        }

        public static void Reset()
        {
            Engine.ResetAll();
            Animator.states.Clear();
            Time.Reset();
            Screen.Reset();
            Input.Reset();
            GUI.Reset();
            PlayerPrefs.Load();
            lock (Logs) Logs.Clear();
            lock (Exceptions) Exceptions.Clear();
            QuitRequested = false;
        }

        public static void Build(Action build) { Engine.Load(build); }

        public static void RegisterScene(string name, Action build)
        {
            int i = Engine.scenes.FindIndex(s => s.Key == name);
            if (i >= 0) Engine.scenes[i] = new KeyValuePair<string, Action>(name, build);
            else Engine.scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            Engine.prefabBuilders[path] = build;
            Engine.prefabs.Remove(path);
        }

        internal static GameObject Prefab(string path)
        {
            GameObject p;
            if (Engine.prefabs.TryGetValue(path, out p) && p != null) return p;
            Func<GameObject> build;
            if (!Engine.prefabBuilders.TryGetValue(path, out build)) return null;
            p = Engine.BuildPrefab(build);
            Engine.prefabs[path] = p;
            return p;
        }

        public static void RegisterAnimatorState(string state, float length, string endEvent = null)
        {
            Animator.states[state] = new Animator.StateDef { length = length, endEvent = endEvent };
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        public static void StepSeconds(float realSeconds)
        {
            int frames = (int)Math.Ceiling(realSeconds / FrameTime - 1e-4);
            Step(Math.Max(frames, 0));
        }

        public static void Settle(int timeoutMs = 10000)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (true)
            {
                Step();
                if (QuitRequested || Volatile.Read(ref Engine.workCount) == 0 && Engine.mainThreadQueue.IsEmpty) return;
                if (DateTime.UtcNow > end)
                {
                    Debug.LogWarning("Host.Settle: background work still pending after " + timeoutMs + " ms");
                    return;
                }
                Thread.Sleep(5);
            }
        }

        public static void BeginWork() { Interlocked.Increment(ref Engine.workCount); }
        public static void EndWork() { Interlocked.Decrement(ref Engine.workCount); }

        public static void RunOnMainThread(Action action)
        {
            if (action != null) Engine.mainThreadQueue.Enqueue(action);
        }

        public static void UnitySendMessage(string objectName, string method, string arg)
        {
            Engine.mainThreadQueue.Enqueue(() =>
            {
                GameObject go = GameObject.Find(objectName);
                if (go == null)
                {
                    Debug.LogWarning("UnitySendMessage: object " + objectName + " not found (" + method + ")");
                    return;
                }
                go.SendMessage(method, arg);
            });
        }

        public static void MouseDown(float x, float y) { Input.Enqueue(new Input.Event { kind = Input.Kind.Down, x = x, y = y }); }
        public static void MouseMove(float x, float y) { Input.Enqueue(new Input.Event { kind = Input.Kind.Move, x = x, y = y }); }
        public static void MouseUp(float x, float y) { Input.Enqueue(new Input.Event { kind = Input.Kind.Up, x = x, y = y }); }
        public static void KeyDown(KeyCode key) { Input.Enqueue(new Input.Event { kind = Input.Kind.Key, key = key }); }
        public static void Click(float x, float y) { GUI.SetClick(x, y); }

        public static void Focus(bool focused) { Engine.Focus(focused); }

        internal static void RaiseLevelRequested(string name)
        {
            Action<string> h = LevelRequested;
            if (h != null) h(name);
        }

        internal static void AddLog(string line)
        {
            lock (Logs) Logs.Add(line);
            if (EchoLogs) Console.WriteLine(line);
        }

        internal static void AddException(Exception ex)
        {
            lock (Exceptions) Exceptions.Add(ex);
        }
    }
}
