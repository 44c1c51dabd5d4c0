// The start of the game: does Unity's part on the engine stand-in (scenes, prefabs and animator states
// from Scenes.Register, the frame loop, input) and nothing more. Commands come one per line from the
// file given as argument, or from standard input; each is echoed ("> ..."), and every Debug log line is
// printed as it happens.
//
// Commands (blank lines and lines starting with # are skipped):
//   load <scene>                  Application.LoadLevel(scene): Game, PropGame, Charge-offline, GameCenter
//   frames <n>                    step n frames (0.02 s each)
//   seconds <s>                   step frames for s real seconds
//   wait <object> [<s>]           step frames until an object of that name is active (at most s real
//                                 seconds, default 60), e.g. wait ReviveAlertPanel
//   down <x> <y>                  mouse/finger down at screen pixel (x, y), origin bottom-left as Input.mousePosition
//   drag <x> <y>                  move the held mouse/finger to (x, y)
//   up <x> <y>                    let go at (x, y)
//   joy <x> <y>                   push the joystick to axis (x, y), each in -1..1, and hold it
//   joyrelease                    let the joystick go
//   key <KeyCode>                 press a key, e.g. key Escape (the Android back button)
//   focus lost|gained             the app loses or regains focus
//   click <button>                a tap on an NGUI button: the OnClick NGUI delivers, which runs the button's
//                                 onClick. <button> is a name or the end of a path (Row/Button); "#n" picks
//                                 the n-th match as "show" numbers them
//   gui <x> <y>                   a tap for IMGUI (GUI.Button), GUI coordinates (origin top-left)
//   ad <message> <type>           the ad SDK's answer, as the device sends it to AdsManager's receiver:
//                                 AdsLoadSuccessMessage|AdsLoadFailMessage|AdsCloseMessage banner|interstitial
//   settle                        step frames until the pending HTTP answers and device messages have arrived
//   installed <package>           the phone has that app installed (the ad SDK's device query reports it)
//   bigad                         as the app does: AdSDK.InitAdSDK, then AdSDK.InitTableScreenAd (fetches the
//                                 full-screen ads and downloads their images; settle to let them arrive)
//   notify <name>                 NotificationCenter.DefaultCenter.SendMessage(name), e.g. notify ShowTableScreenAd
//   seed <n>                      seed UnityEngine.Random, so a run repeats
//   screen <w> <h> [dpi]          the device's screen size in pixels and density (default 1280 720 320); on a
//                                 first start the control mode follows it: joystick up to 750 wide, else drag
//   show                          print the scene: active panels, label texts and sprites, player,
//                                 enemies, props and bullets with their screen positions, the music that
//                                 plays, the sounds played since the last show, the diamonds
//   quit                          stop
// Application.LoadLevel of a scene not built here ("Menu", "Settings") prints "Level requested: <name>".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using DORVARA;
using DORVARA.AdSDK;
using UnityEngine;

namespace Play
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            Host.EchoLogs = true;
            Host.LevelRequested += name => Console.WriteLine("Level requested: " + name);
            Scenes.Register();

            TextReader input = args.Length > 0 ? new StreamReader(args[0], Encoding.UTF8) : Console.In;
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (line == "quit" || line == "exit") break;
                try
                {
                    Run(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("! " + ex.GetType().Name + ": " + ex.Message);
                }
                if (Host.QuitRequested)
                {
                    Console.WriteLine("Application quit.");
                    break;
                }
            }
            // Unity writes PlayerPrefs to disk when the application quits
            PlayerPrefs.Save();
            return 0;
        }

        static void Run(string[] a)
        {
            switch (a[0])
            {
                case "load":
                    Need(a, 2);
                    Application.LoadLevel(a[1]);
                    break;
                case "frames":
                    Need(a, 2);
                    Host.Step(int.Parse(a[1], CultureInfo.InvariantCulture));
                    break;
                case "seconds":
                    Need(a, 2);
                    Host.StepSeconds(F(a[1]));
                    break;
                case "wait":
                    Need(a, 2);
                    Wait(a[1], a.Length > 2 ? F(a[2]) : 60f);
                    break;
                case "down":
                    Need(a, 3);
                    Host.MouseDown(F(a[1]), F(a[2]));
                    break;
                case "drag":
                case "move":
                    Need(a, 3);
                    Host.MouseMove(F(a[1]), F(a[2]));
                    break;
                case "up":
                    Need(a, 3);
                    Host.MouseUp(F(a[1]), F(a[2]));
                    break;
                case "joy":
                    Need(a, 3);
                    EasyJoystick.HostMove(new Vector2(F(a[1]), F(a[2])));
                    break;
                case "joyrelease":
                    EasyJoystick.HostRelease();
                    break;
                case "key":
                    Need(a, 2);
                    Host.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                    break;
                case "focus":
                    Need(a, 2);
                    if (a[1] != "lost" && a[1] != "gained") throw new ArgumentException("focus lost|gained");
                    Host.Focus(a[1] == "gained");
                    break;
                case "click":
                    Need(a, 2);
                    Click(a[1]);
                    break;
                case "gui":
                    Need(a, 3);
                    Host.Click(F(a[1]), F(a[2]));
                    break;
                case "ad":
                    Need(a, 3);
                    if (Array.IndexOf(AdMessages, a[1]) < 0) throw new ArgumentException("ad " + string.Join("|", AdMessages) + " <type>");
                    Host.UnitySendMessage(Android.GDTService.ObjectName, a[1], a[2]);
                    break;
                case "settle":
                    Host.Settle();
                    break;
                case "installed":
                    Need(a, 2);
                    Android.Device.InstalledPackages.Add(a[1]);
                    break;
                case "bigad":
                    AdSDK.Instance.InitAdSDK(Config.GetBundleId(), Config.ShortVersion(), Config.Locale, Config.AdSdkServerName, Config.AdSdkEncryptKey);
                    AdSDK.Instance.InitTableScreenAd(ads => Console.WriteLine("  big ads: " + ads.Count), msg => Console.WriteLine("  big ads failed: " + msg));
                    break;
                case "notify":
                    Need(a, 2);
                    NotificationCenter.DefaultCenter.SendMessage(a[1]);
                    break;
                case "seed":
                    Need(a, 2);
                    UnityEngine.Random.InitState(int.Parse(a[1], CultureInfo.InvariantCulture));
                    break;
                case "screen":
                    Need(a, 3);
                    Screen.SetResolution(int.Parse(a[1], CultureInfo.InvariantCulture), int.Parse(a[2], CultureInfo.InvariantCulture), true);
                    if (a.Length > 3) Screen.dpi = F(a[3]);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    throw new ArgumentException("unknown command '" + a[0] + "'");
            }
        }

        // The messages AdsManager's receiver takes from the device.
        static readonly string[] AdMessages = { "AdsLoadSuccessMessage", "AdsLoadFailMessage", "AdsCloseMessage" };

        static void Need(string[] a, int n)
        {
            if (a.Length < n) throw new ArgumentException("'" + a[0] + "' needs " + (n - 1) + " argument(s)");
        }

        static float F(string s)
        {
            return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        static void Wait(string name, float maxSeconds)
        {
            int frames = 0, max = (int)Math.Ceiling(maxSeconds / Host.FrameTime);
            while (FindActive(name) == null && frames < max)
            {
                Host.Step();
                frames++;
            }
            if (Host.QuitRequested) return;
            if (FindActive(name) == null)
                Console.WriteLine("! no " + name + " after " + maxSeconds.ToString(CultureInfo.InvariantCulture) + " s");
            else
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  ({0} after {1:F2} s)", name, frames * Host.FrameTime));
        }

        static void Click(string name)
        {
            GameObject go = FindActive(name);
            if (go == null)
            {
                Console.WriteLine("! no active object named " + name);
                return;
            }
            UIButton button = go.GetComponent<UIButton>();
            if (button == null)
            {
                Console.WriteLine("! " + name + " is not a button");
                return;
            }
            if (!button.isEnabled) Console.WriteLine("! " + name + " is disabled");
            // NGUI's UICamera delivers a tap as the OnClick message to the object under the finger
            go.SendMessage("OnClick");
        }

        // An active object by name or by the end of its path ("DORVARAAdsItem(Clone)/Button"); "#n" picks
        // the n-th of several matches, in the order "show" lists them.
        static GameObject FindActive(string spec)
        {
            int nth = 1, hash = spec.LastIndexOf('#');
            if (hash > 0 && int.TryParse(spec.Substring(hash + 1), out nth)) spec = spec.Substring(0, hash);
            else nth = 1;
            foreach (GameObject go in AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                string path = FullPath(go);
                if ((path == spec || path.EndsWith("/" + spec)) && --nth == 0) return go;
            }
            return null;
        }

        // Every active object: the untagged ones and those with the tags the game uses.
        static readonly string[] Tags = { "Untagged", "MainCamera", "Player", "Shield", "enemy", "Prop", "GemProp" };

        static List<GameObject> AllObjects()
        {
            var all = new List<GameObject>();
            foreach (string tag in Tags) all.AddRange(GameObject.FindGameObjectsWithTag(tag));
            return all;
        }

        static string FullPath(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        // ---- show ----

        static void Show()
        {
            List<GameObject> all = AllObjects();
            Camera cam = Camera.main;
            var seen = new Dictionary<string, int>();

            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  scene {0}, time {1:F2}s, timeScale {2}",
                Application.loadedLevelName, Time.time, Time.timeScale));

            var panels = new List<string>();
            var texts = new List<string>();
            var things = new List<string>();
            var bullets = new SortedDictionary<string, int>();
            var music = new List<string>();
            foreach (GameObject go in all)
            {
                if (!go.activeInHierarchy) continue;
                string tag = go.tag;
                if (tag == "Player" || tag == "enemy" || tag == "Prop" || tag == "GemProp")
                {
                    things.Add(tag + " " + go.name + " at " + ScreenPos(cam, go));
                    continue;
                }
                if (go.GetComponent<Bullet>() != null)
                {
                    string kind = go.name.Replace("(Clone)", "");
                    int count;
                    bullets.TryGetValue(kind, out count);
                    bullets[kind] = count + 1;
                    continue;
                }
                AudioSource source = go.GetComponent<AudioSource>();
                if (source != null && source.isPlaying)
                    music.Add(string.Format(CultureInfo.InvariantCulture, "{0} ({1}, volume {2})", source.clip.name, Path(go), source.volume));
                string controller = null;
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    string type = mb.GetType().Name;
                    if (type.EndsWith("Controller") || type.EndsWith("Panelcontroller"))
                        controller = controller == null ? type : controller + ", " + type;
                }
                string shown = Path(go);
                int n;
                seen.TryGetValue(FullPath(go), out n);
                seen[FullPath(go)] = ++n;
                if (n > 1) shown += " #" + n;
                if (go.name.EndsWith("Panel") || controller != null)
                    panels.Add(shown + (controller != null ? " (" + controller + ")" : ""));
                UILabel label = go.GetComponent<UILabel>();
                if (label != null) texts.Add(shown + ": \"" + label.text + "\"");
                UISprite sprite = go.GetComponent<UISprite>();
                if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) texts.Add(shown + ": [" + sprite.spriteName + "]");
                UIButton button = go.GetComponent<UIButton>();
                if (button != null && !button.isEnabled) texts.Add(shown + ": (disabled)");
                UITexture texture = go.GetComponent<UITexture>();
                if (texture != null && texture.mainTexture != null)
                    texts.Add(shown + ": [texture " + texture.mainTexture.width + "x" + texture.mainTexture.height + "]");
            }
            Console.WriteLine("  panels: " + (panels.Count == 0 ? "-" : ""));
            foreach (string p in panels) Console.WriteLine("    " + p);
            Console.WriteLine("  labels: " + (texts.Count == 0 ? "-" : ""));
            foreach (string t in texts) Console.WriteLine("    " + t);
            Console.WriteLine("  objects: " + (things.Count == 0 ? "-" : ""));
            foreach (string t in things) Console.WriteLine("    " + t);
            if (bullets.Count > 0)
            {
                var parts = new List<string>();
                foreach (var kv in bullets) parts.Add(kv.Value + " " + kv.Key);
                Console.WriteLine("  bullets: " + string.Join(", ", parts));
            }
            Console.WriteLine("  music: " + (music.Count == 0 ? "-" : string.Join(", ", music)));
            lock (NGUITools.PlayedSounds)
            {
                Console.WriteLine("  sounds: " + (NGUITools.PlayedSounds.Count == 0 ? "-" : string.Join(", ", NGUITools.PlayedSounds)));
                NGUITools.PlayedSounds.Clear();
            }
            Console.WriteLine("  diamonds: " + UserDataManager.Instance.GetDiamonds());
        }

        static string ScreenPos(Camera cam, GameObject go)
        {
            if (cam == null) return "?";
            Vector3 p = cam.WorldToScreenPoint(go.transform.position);
            return string.Format(CultureInfo.InvariantCulture, "({0:F0}, {1:F0})", p.x, p.y);
        }

        static string Path(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                if (t.parent == null && t.name == "UI Root") break;
                path = t.name + "/" + path;
            }
            return path;
        }
    }
}
