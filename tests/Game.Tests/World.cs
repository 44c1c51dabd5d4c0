// Test helper: one world per test, as a fresh start of the game on the device would give. The server
// stand-in runs in-process on a free port behind http_proxy (read once per process by HttpClient, so one
// server serves the whole run); each test gets a fresh persistentDataPath and the example's scenes.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Game.Tests
{
    public static class World
    {
        public static readonly AdsCenter.Server Server;
        public static readonly string RepoRoot;

        static World()
        {
            Server = AdsCenter.Server.Start(0);
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Server.Port);
            string dir = Environment.GetEnvironmentVariable("GAME_REPO_ROOT") ?? AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Game.csproj"))) dir = Path.GetDirectoryName(dir);
            RepoRoot = dir;
        }

        /// <summary>A fresh world with nothing loaded; the example's scenes and prefabs registered.</summary>
        public static void Fresh()
        {
            Host.EchoLogs = false;
            Host.DataPath = RepoRoot;
            Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Host.PersistentDataPath);
            Host.Reset();
            Android.Device.Reset();
            EasyJoystick.HostRelease();
            NGUITools.PlayedSounds.Clear();
            Play.Scenes.Register();
        }

        /// <summary>A fresh world with the given scene loaded and its first frame stepped.</summary>
        public static void Load(string scene)
        {
            Fresh();
            Application.LoadLevel(scene);
            Host.Step();
        }

        public static GameObject Find(string name)
        {
            return GameObject.Find(name);
        }

        public static T Get<T>(string objectName) where T : Component
        {
            return GameObject.Find(objectName).GetComponent<T>();
        }

        /// <summary>Steps frames until the condition holds, at most the given real seconds.</summary>
        public static bool StepUntil(Func<bool> condition, float seconds = 60)
        {
            for (int i = 0; i < seconds / Host.FrameTime; i++)
            {
                if (condition()) return true;
                Host.Step();
            }
            return condition();
        }

        public static bool Logged(string text)
        {
            lock (Host.Logs) return Host.Logs.Any(l => l.Contains(text));
        }
    }
}
