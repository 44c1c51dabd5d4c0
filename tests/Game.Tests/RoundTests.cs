// One test each for the survive round with drag control, the joystick, enemies and weapons, death and revive,
// survive game over, the prop round, prop game over, pause and continue, and the bomb's camera shake: rounds of
// the example's Game and PropGame scenes played through frames and input, checked by what the player sees
// (panels, labels, objects) and what was stored.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Small helpers of these rounds (a fresh start with stored settings, taps, reads).
    internal static class RoundPlay
    {
        public const string AdsObject = "External<AdsManager>";

        // A fresh start of the scene with the player's stored settings; the control guide already seen.
        public static void Load(string scene, bool joy, int diamonds = 0, int seed = 1, bool guideSeen = true)
        {
            World.Fresh();
            // src keeps the prop items (and their levels) in a static cache: read them from this world's data
            typeof(UserDataManager).GetField("propItems", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(UserDataManager.Instance, null);
            // an interstitial left open by an earlier run is closed by the user first
            if (GameAdsManager.isShowingAds)
            {
                Host.UnitySendMessage(AdsObject, "AdsCloseMessage", "interstitial");
                Host.Step();
            }
            UnityEngine.Random.InitState(seed);
            PlayerPrefs.SetInt("USE_GAME_DRAG_KEY", joy ? 0 : 1);
            PlayerPrefs.SetInt(joy ? "guide_for_joy_mode" : "guide_for_drag_mode", guideSeen ? 1 : 0);
            PlayerPrefs.SetInt("User_Diamonds", diamonds);
            PlayerPrefs.Save();
            Application.LoadLevel(scene);
            Host.Step();
        }

        // Loads and plays until the round runs (prop mode waits for its start button).
        public static void Start(string scene, bool joy, int diamonds = 0, int seed = 1)
        {
            Load(scene, joy, diamonds, seed);
            if (scene == "PropGame") Tap("StartButton");
            Assert.True(World.StepUntil(() => GameManager.Instance.isPlaying, 5), "round did not start");
        }

        // An NGUI tap (OnClick).
        public static void Tap(string name)
        {
            GameObject go = World.Find(name);
            Assert.True(go != null, name + " is not shown");
            go.SendMessage("OnClick");
        }

        public static bool Shown(string name)
        {
            return World.Find(name) != null;
        }

        public static string Text(string name)
        {
            return World.Get<UILabel>(name).text;
        }

        public static GameObject Player
        {
            get { return GameManager.Instance.player; }
        }

        public static Vector3 ScreenPos(GameObject go)
        {
            return Camera.main.WorldToScreenPoint(go.transform.position);
        }

        public static IEnumerable<GameObject> Tagged(params string[] tags)
        {
            return tags.SelectMany(GameObject.FindGameObjectsWithTag);
        }

        public static string Kind(GameObject go)
        {
            return go.name.Replace("(Clone)", "");
        }

        // Plays on until the revive prompt (or the results) show.
        public static void PlayUntilDeath(float seconds = 120)
        {
            Assert.True(World.StepUntil(() => Shown("ReviveAlertPanel") || Shown("GameOverPanel"), seconds), "the player never died");
        }

        // A player on the joystick: walks onto the nearest pickup; holding a gun or bomb it aims at the nearest enemy.
        public static void SteerFrame()
        {
            Vector3 me = Player.transform.position;
            PropItem item = Player.GetComponent<PropEffectController>().UsingPropItem();
            bool armed = item != null && (item.Type == PropTypes.GUN || item.Type == PropTypes.BOMB);
            GameObject target = (armed ? Tagged("enemy") : Tagged("Prop", "GemProp"))
                .OrderBy(g => (g.transform.position - me).sqrMagnitude).FirstOrDefault();
            if (target == null)
            {
                EasyJoystick.HostRelease();
                return;
            }
            Vector3 d = target.transform.position - me;
            EasyJoystick.HostMove(new Vector2(d.x, d.y).normalized);
        }

        public static float Seconds(string label)
        {
            return float.Parse(label.TrimEnd('s'), CultureInfo.InvariantCulture);
        }

        // The round time the game reported with the revive prompt (an analytics event on the device).
        public static float LastReviveTime()
        {
            string e;
            lock (Android.MtaService.Events) e = Android.MtaService.Events.Last(x => x.StartsWith("trackCustomKVEvent ShowRevive"));
            string t = e.Substring(e.IndexOf("\"time\":\"") + 8).TrimEnd('"', '}');
            return float.Parse(t, CultureInfo.InvariantCulture);
        }

        public static int LogCount(string text)
        {
            lock (Host.Logs) return Host.Logs.Count(l => l.Contains(text));
        }
    }

    public class RoundTests
    {
        // Job 1: first-play guide, Close, 3-2-1 in real time, the round starts, drag moves the player inside the edges.
        [Fact]
        public void SurviveRoundWithDragControl()
        {
            RoundPlay.Load("Game", joy: false, guideSeen: false);
            Assert.True(RoundPlay.Shown("GuideForDrag"));
            Assert.False(RoundPlay.Shown("GuideForJoy"));
            Assert.False(RoundPlay.Shown("ContinueTip"));
            Assert.Equal(1, PlayerPrefs.GetInt("guide_for_drag_mode"));
            Host.StepSeconds(1.1f);
            Assert.True(RoundPlay.Shown("ContinueTip"));
            Assert.Equal(0f, Time.timeScale);

            RoundPlay.Tap("GuideCloseButton");
            Host.Step();
            Assert.False(RoundPlay.Shown("GuidePanel"));
            Assert.True(RoundPlay.Shown("Number3"));
            Host.StepSeconds(1f);
            Assert.True(RoundPlay.Shown("Number2"));
            Host.StepSeconds(1f);
            Assert.True(RoundPlay.Shown("Number1"));
            Assert.Equal("0.00s", RoundPlay.Text("SecondsLabel"));
            Assert.True(World.StepUntil(() => GameManager.Instance.isPlaying, 1.1f));
            Assert.Equal(new[] { "countdown_3", "countdown_2", "countdown_1" }, NGUITools.PlayedSounds.Where(s => s.StartsWith("countdown")));
            Assert.False(RoundPlay.Shown("PrepareCountdownPanel"));
            AudioSource music = World.Get<AudioSource>("BackgroundMusic");
            Assert.True(music.isPlaying);
            Assert.StartsWith("game_music_", music.clip.name);
            Assert.Equal(2, RoundPlay.Tagged("enemy").Count());

            Host.StepSeconds(1f);
            Assert.InRange(RoundPlay.Seconds(RoundPlay.Text("SecondsLabel")), 0.85f, 0.95f); // 1280x720 at 320 dpi: 0.9 speed

            // drag from the player up and to the left; the player follows the finger
            GameObject player = RoundPlay.Player;
            Host.MouseDown(640, 360);
            Host.MouseMove(440, 560);
            Host.StepSeconds(1.5f);
            Vector3 p = RoundPlay.ScreenPos(player);
            Assert.InRange(p.x, 435, 445); // it stops within one step (4.6 px) of the finger
            Assert.InRange(p.y, 555, 565);
            // far past the top-left corner: stopped 16 px inside the left edge, under the title bar
            Host.MouseMove(-3000, 3000);
            Host.StepSeconds(3f);
            Host.MouseUp(-3000, 3000);
            Host.Step();
            p = RoundPlay.ScreenPos(player);
            Assert.InRange(p.x, 15.5f, 16.5f);
            Assert.InRange(p.y, 630.5f, 631.5f); // 720 - 116*720/1136 - 16
            Assert.True(player.activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        // Job 2: with joystick control stored, the joystick moves the player and letting go stands it up.
        [Fact]
        public void JoystickMovesThePlayer()
        {
            RoundPlay.Start("Game", joy: true);
            GameObject player = RoundPlay.Player;
            Animator anim = player.GetComponent<Animator>();
            float x0 = player.transform.position.x;

            EasyJoystick.HostMove(new Vector2(1, 0));
            Host.StepSeconds(0.5f);
            Assert.InRange(player.transform.position.x - x0, 1.6f, 2.0f); // 4 units/s at 0.9 speed
            Assert.Equal("a@Runright", anim.currentState);

            EasyJoystick.HostRelease();
            Host.Step(2);
            Assert.Equal("a@Right", anim.currentState);
            float x1 = player.transform.position.x;
            Host.StepSeconds(0.3f);
            Assert.Equal(x1, player.transform.position.x);

            // a drag does nothing under joystick control
            Host.MouseDown(640, 360);
            Host.MouseMove(100, 100);
            Host.StepSeconds(0.3f);
            Host.MouseUp(100, 100);
            Assert.Equal(x1, player.transform.position.x);
        }

        // Job 3: every enemy kind comes, walks, and fires every bullet kind; bombs warn and explode; bullets hurt.
        [Fact]
        public void EnemiesWalkAndFireEveryBulletKind()
        {
            // a bomb's warning lasts its 2 s throw; a seeker whose target is gone still ends after its 4 s
            World.Fresh();
            var bomb = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Bullets/BombBullet"));
            bomb.GetComponent<Bullet>().Target = new GameObject("Target");
            var seeker = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Bullets/SeekerBullet"));
            Host.StepSeconds(1.5f);
            Assert.True(RoundPlay.Shown("WarningArea(Clone)"), "the warning is gone before the bomb lands");
            Host.StepSeconds(3f);
            Assert.True(seeker == null, "the seeker without a target is still there");

            RoundPlay.Start("Game", joy: false);
            GameManager.Instance.generateInterval = 1; // waves every second instead of every ten
            Player player = RoundPlay.Player.GetComponent<Player>();
            player.noHurtTime = 20;
            player.EnterInvincibleMode(); // the revive's shield, for 20 s, so the whole cast can be seen

            var firstPos = new Dictionary<GameObject, Vector3>();
            var walked = new HashSet<string>();
            var seen = new HashSet<string>();
            for (int f = 0; f < 4000 && !RoundPlay.Shown("ReviveAlertPanel"); f++)
            {
                foreach (GameObject e in RoundPlay.Tagged("enemy"))
                {
                    if (!firstPos.ContainsKey(e)) firstPos[e] = e.transform.position;
                    else if ((e.transform.position - firstPos[e]).magnitude > 0.3f) walked.Add(RoundPlay.Kind(e));
                }
                foreach (GameObject go in RoundPlay.Tagged("Untagged"))
                    if (go.GetComponent<Bullet>() != null || go.GetComponent<WarningArea>() != null || go.name == "Explosion(Clone)")
                        seen.Add(RoundPlay.Kind(go));
                Host.Step();
            }
            Assert.Equal(Play.Scenes.EnemyKinds.OrderBy(k => k), walked.OrderBy(k => k));
            string[] enemyBullets = { "InstantBullet", "SeekerBullet", "CircleBullet", "TwoPhasesBullet", "TwoPhasesChildBullet",
                "GrenadeBullet", "BombBullet", "LaserBullet", "LaserBulletV2", "TimedBombBullet", "Bullet", "DamageOverTimeBullet" };
            Assert.Empty(enemyBullets.Except(seen));
            Assert.Contains("WarningArea", seen);
            Assert.Contains("Explosion", seen);
            // once the shield is gone a bullet hits: the player dies and the revive prompt shows
            Assert.True(RoundPlay.Shown("ReviveAlertPanel"));
            Assert.InRange(RoundPlay.LastReviveTime(), 20f, 60f);
            Assert.Empty(Host.Exceptions);
        }

        // Job 4: die, revive for 20 and 50 diamonds with 3 s of invincibility; 100 is too much: charge confirm, Cancel, game over.
        [Fact]
        public void DeathAndRevive()
        {
            RoundPlay.Start("Game", joy: false, diamonds: 70);
            GameObject go = RoundPlay.Player;
            Player player = go.GetComponent<Player>();
            Animator anim = go.GetComponent<Animator>();

            string[] costs = { "20", "50" };
            string[] left = { "50", "0" };
            for (int i = 0; i < 2; i++)
            {
                Assert.True(World.StepUntil(() => anim.currentState == "player@Die" && !go.GetComponent<Collider2D>().enabled, 120), "no hit");
                Assert.False(RoundPlay.Shown("ReviveAlertPanel")); // the die animation plays first
                Assert.True(World.StepUntil(() => RoundPlay.Shown("ReviveAlertPanel"), 2));
                Assert.False(go.activeSelf);
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal(costs[i], RoundPlay.Text("CostLabel"));

                RoundPlay.Tap("ReviveButton");
                Assert.True(go.activeSelf);
                Assert.Equal(left[i], RoundPlay.Text("DiamondsLabel"));
                Assert.Equal(int.Parse(left[i]), PlayerPrefs.GetInt("User_Diamonds"));
                float revivedAt = Time.time;
                bool blinked = false;
                for (int f = 0; f < 200 && Time.time - revivedAt < 2.9f; f++)
                {
                    Assert.False(player.CanBeHurt());
                    blinked |= !go.GetComponent<Renderer>().enabled;
                    Host.Step();
                }
                Assert.True(blinked);
                World.StepUntil(() => Time.time - revivedAt > 3.05f, 1);
                Assert.True(player.CanBeHurt());
                Assert.True(go.GetComponent<Renderer>().enabled);
            }

            RoundPlay.PlayUntilDeath();
            Assert.Equal("100", RoundPlay.Text("CostLabel"));
            RoundPlay.Tap("ReviveButton");
            Assert.False(RoundPlay.Shown("ReviveAlertPanel"));
            Assert.True(RoundPlay.Shown("ChargeConfirmPanel"));
            Assert.False(go.activeSelf);
            Assert.Equal("0", RoundPlay.Text("DiamondsLabel"));
            RoundPlay.Tap("CancelButton");
            Assert.False(RoundPlay.Shown("ChargeConfirmPanel"));
            Assert.True(RoundPlay.Shown("GameOverPanel"));
            player.Reset(); // a restart through Reset makes the player hittable again
            Assert.True(go.GetComponent<Collider2D>().enabled, "the collider stays off after Reset");
        }

        // Job 5: results of a survive round, stored records, rank, unlock past 30 s in all, banner, Retry; charged: no banner.
        [Fact]
        public void SurviveGameOver()
        {
            World.Fresh();
            GameObject ads = World.Find(RoundPlay.AdsObject);
            if (ads != null)
            {
                UnityEngine.Object.Destroy(ads); // a fresh process: the ad service starts with this round
                Host.Step();
            }
            RoundPlay.Load("Game", joy: false);
            PlayerPrefs.SetFloat("TotalPlayTimeSurviveMode", 20f); // rounds played before
            Assert.True(World.StepUntil(() => GameManager.Instance.isPlaying, 5));
            Host.Settle(); // the ad config answer
            RoundPlay.PlayUntilDeath();
            float score = RoundPlay.LastReviveTime();
            string hud = RoundPlay.Text("SecondsLabel");
            RoundPlay.Tap("GiveUpButton");
            Assert.False(RoundPlay.Shown("NewRecord")); // the badge comes 0.7 s later
            Host.Settle();

            Assert.True(RoundPlay.Shown("GameOverPanel"));
            Assert.True(RoundPlay.Shown("SurviveModeWrapper"));
            Assert.False(RoundPlay.Shown("ItemModeWrapper"));
            Assert.Equal(hud, RoundPlay.Text("ScoreLabel"));
            Assert.Equal(hud, RoundPlay.Text("BestLabel"));
            Assert.Equal(score, PlayerPrefs.GetFloat("Best_Score"));
            Assert.True(long.Parse(RoundPlay.Text("RankLabel")) >= 1); // the server's rank
            Assert.Equal(20f + score, PlayerPrefs.GetFloat("TotalPlayTimeSurviveMode"), 3);
            Assert.True(score < 30 && 20f + score > 30);
            Assert.Equal(1, PlayerPrefs.GetInt("Item_Mode_Unlocked"));
            Assert.True(RoundPlay.Shown("ItemModeUnlockTipPanel"));
            Assert.True(RoundPlay.Shown("ControlModeTip"));
            Assert.Equal(1, RoundPlay.LogCount("Unity_showBannerWithPosition"));
            Host.StepSeconds(0.8f);
            Assert.True(RoundPlay.Shown("NewRecord"));
            Assert.Contains("new_record", NGUITools.PlayedSounds);
            RoundPlay.Tap("CloseButton");
            Assert.False(RoundPlay.Shown("ItemModeUnlockTipPanel"));

            Host.UnitySendMessage(RoundPlay.AdsObject, "AdsCloseMessage", "interstitial");
            RoundPlay.Tap("RetryButton");
            Host.Step(2);
            Assert.Equal("Game", Application.loadedLevelName);
            Assert.False(RoundPlay.Shown("GameOverPanel"));
            Assert.Equal("0.00s", RoundPlay.Text("SecondsLabel"));
            Assert.True(RoundPlay.Shown("PrepareCountdownPanel"));

            // a player who bought diamonds sees no banner
            UserDataManager.Instance.SetCharged();
            int banners = RoundPlay.LogCount("Unity_showBannerWithPosition");
            RoundPlay.PlayUntilDeath();
            RoundPlay.Tap("GiveUpButton");
            Host.Settle();
            Assert.True(RoundPlay.Shown("GameOverPanel"));
            Assert.Equal(banners, RoundPlay.LogCount("Unity_showBannerWithPosition"));
            Assert.False(RoundPlay.Shown("ItemModeUnlockTipPanel")); // unlocked once only
            Host.UnitySendMessage(RoundPlay.AdsObject, "AdsCloseMessage", "interstitial");
            Host.Step();
        }

        // Job 5's other ways out of the results: Escape goes to the menu (as Back does), Settings to the settings.
        [Theory]
        [InlineData("SettingButton", "Settings")]
        [InlineData(null, "Menu")]
        public void GameOverExits(string button, string level)
        {
            RoundPlay.Start("Game", joy: false);
            RoundPlay.PlayUntilDeath();
            RoundPlay.Tap("GiveUpButton");
            Host.UnitySendMessage(RoundPlay.AdsObject, "AdsCloseMessage", "interstitial");
            Host.Step();
            if (button != null) RoundPlay.Tap(button);
            else Host.KeyDown(KeyCode.Escape);
            Host.Step(2);
            Assert.True(World.Logged("LoadLevel: " + level));
            Assert.Null(World.Find("GameManager"));
        }

        // Job 6: start, the first timed drop (a gun at 11 s), pickup with its timer, fire and warning blink, then the
        // next drops from the config; a gem adds diamonds and the label follows.
        [Fact]
        public void PropRoundWithPickups()
        {
            RoundPlay.Load("PropGame", joy: true, diamonds: 1000, seed: 2);
            Host.StepSeconds(1f);
            Assert.Equal(0f, Time.timeScale);
            Assert.False(RoundPlay.Shown("PrepareCountdownPanel")); // waits for the start button
            RoundPlay.Tap("StartButton");
            Assert.True(World.StepUntil(() => GameManager.Instance.isPlaying, 4));
            float start = GameManager.Instance.startTime;

            Assert.True(World.StepUntil(() => RoundPlay.Tagged("Prop", "GemProp").Any(), 13));
            GameObject first = RoundPlay.Tagged("Prop", "GemProp").Single();
            Assert.Equal("PropPrefab_gun(Clone)", first.name);
            Assert.InRange(Time.time - start, 10.95f, 11.1f);

            var timerTexts = new List<string>();
            var items = new HashSet<string>();
            var drops = new List<float>();
            var known = new HashSet<GameObject> { first };
            bool gunFired = false, warned = false, gemLabel = false;
            int kills = 0, revives = 0;
            GameObject player = RoundPlay.Player;
            GameObject current = GameObject.Find("UI Root/Hud").transform.Find("CurrentItem").gameObject;
            for (int f = 0; f < 4000 && !RoundPlay.Shown("GameOverPanel") && !(items.Count >= 3 && gemLabel && kills > 0); f++)
            {
                if (RoundPlay.Shown("ReviveAlertPanel"))
                {
                    Assert.True(revives++ < 3);
                    RoundPlay.Tap("ReviveButton");
                }
                RoundPlay.SteerFrame();
                int diamonds = PlayerPrefs.GetInt("User_Diamonds");
                Host.Step();
                foreach (GameObject g in RoundPlay.Tagged("Prop", "GemProp"))
                    if (known.Add(g)) drops.Add(Time.time - start);
                if (current.activeSelf)
                {
                    string icon = current.transform.Find("Icon").GetComponent<UISprite>().spriteName;
                    items.Add(icon);
                    if (icon == "item_gun")
                    {
                        timerTexts.Add(RoundPlay.Text("TimeLeftLabel"));
                        gunFired |= RoundPlay.Tagged("Untagged").Any(g => g.name == "PlayerBullet(Clone)");
                        warned |= !player.GetComponent<Renderer>().enabled;
                    }
                }
                if (PlayerPrefs.GetInt("User_Diamonds") > diamonds && !RoundPlay.Shown("ReviveAlertPanel"))
                    gemLabel = RoundPlay.Text("DiamondsLabel") == PlayerPrefs.GetInt("User_Diamonds").ToString();
                kills = GameManager.Instance.GetKillCount();
            }
            // the gun: 3.5 s at level 0, counted down on the HUD, firing, blinking for its last 2 s
            Assert.Equal(new[] { "3s", "2s", "1s", "0s" }, timerTexts.Where(t => t != "").Distinct());
            Assert.True(gunFired);
            Assert.True(warned);
            Assert.True(kills > 0);
            Assert.Contains("item_gun", items);
            Assert.True(items.Count >= 3, string.Join(",", items));
            // the later timed drops come every 10 s
            Assert.Contains(drops, t => Math.Abs(t - 21f) < 0.1f);
            Assert.True(gemLabel); // a gem raised the diamonds and the HUD label with them
            Assert.Empty(Host.Exceptions);
        }

        // Job 7: prop results: floor(time x 100) + kills x 100, best, kill and time records, rank.
        [Fact]
        public void PropGameOver()
        {
            RoundPlay.Start("PropGame", joy: true, seed: 2);
            for (int f = 0; f < 6000 && !RoundPlay.Shown("ReviveAlertPanel"); f++)
            {
                RoundPlay.SteerFrame();
                Host.Step();
            }
            EasyJoystick.HostRelease();
            int kills = GameManager.Instance.GetKillCount();
            Assert.True(kills > 0);
            float time = RoundPlay.LastReviveTime();
            int total = Mathf.FloorToInt(time * 100) + kills * 100;
            RoundPlay.Tap("GiveUpButton");
            Host.Settle();

            Assert.True(RoundPlay.Shown("ItemModeWrapper"));
            Assert.False(RoundPlay.Shown("SurviveModeWrapper"));
            Assert.Equal(time.ToString("F", CultureInfo.CurrentCulture), RoundPlay.Text("TimeScoreLabel"));
            Assert.Equal(kills.ToString(), RoundPlay.Text("KillScoreLabel"));
            Assert.Equal(total.ToString(), RoundPlay.Text("TotalScoreLabel"));
            Assert.Equal(total.ToString(), RoundPlay.Text("OldBestLabel"));
            Assert.Equal(total, PlayerPrefs.GetInt("Best_Score_Item_Mode"));
            Assert.Equal(kills, PlayerPrefs.GetInt("item_mode_kill_rec"));
            Assert.Equal(time, PlayerPrefs.GetFloat("item_mode_time_rec"));
            Assert.True(long.Parse(RoundPlay.Text("RankLabel")) >= 1);
            Host.StepSeconds(0.8f);
            Assert.True(RoundPlay.Shown("NewRecord"));
            Host.UnitySendMessage(RoundPlay.AdsObject, "AdsCloseMessage", "interstitial");
            Host.Step();
        }

        // Job 8: losing focus, or an interstitial shown, pauses; Continue counts 3-2-1 and play resumes.
        [Fact]
        public void PauseAndContinue()
        {
            RoundPlay.Start("Game", joy: false);
            Host.StepSeconds(0.5f);

            Host.Focus(false);
            Assert.True(RoundPlay.Shown("PausePanel"));
            Assert.Equal(0f, Time.timeScale);
            string frozen = RoundPlay.Text("SecondsLabel");
            Host.StepSeconds(1f);
            Assert.Equal(frozen, RoundPlay.Text("SecondsLabel"));

            RoundPlay.Tap("ContinueButton");
            Assert.False(RoundPlay.Shown("PausePanel"));
            Assert.True(RoundPlay.Shown("Number3"));
            Host.StepSeconds(2.9f);
            Assert.Equal(frozen, RoundPlay.Text("SecondsLabel"));
            Assert.True(World.StepUntil(() => GameManager.Instance.isPlaying, 0.3f));
            Host.StepSeconds(0.5f);
            Assert.NotEqual(frozen, RoundPlay.Text("SecondsLabel"));
            Assert.True(World.Get<AudioSource>("BackgroundMusic").isPlaying);

            // an interstitial comes up during play
            Host.UnitySendMessage(RoundPlay.AdsObject, "AdsLoadSuccessMessage", "interstitial");
            Host.Step(2);
            Assert.True(RoundPlay.Shown("PausePanel"));
            Assert.Equal(0f, Time.timeScale);
            Host.UnitySendMessage(RoundPlay.AdsObject, "AdsCloseMessage", "interstitial");
            Host.Step();
            RoundPlay.Tap("ContinueButton");
            Assert.True(World.StepUntil(() => GameManager.Instance.isPlaying, 3.2f));
            Host.StepSeconds(0.5f);
            Assert.True(GameManager.Instance.isPlaying);
            Assert.False(RoundPlay.Shown("PausePanel"));
        }

        // Job 9: a human bomb next to the player lays a timed bomb: warning, explosion, the camera shakes 0.25 s.
        [Fact]
        public void TimedBombShakesTheCamera()
        {
            RoundPlay.Start("Game", joy: false);
            RoundPlay.Player.GetComponent<Player>().EnterInvincibleMode(); // the first wave's bullets can't end the round meanwhile
            GameObject enemy = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Enemies/HumanBomb"));
            enemy.transform.position = RoundPlay.Player.transform.position + new Vector3(1.5f, 0, 0);
            Transform cam = Camera.main.transform;
            Vector3 home = new Vector3(0, 0, -10);

            bool warned = false;
            Assert.True(World.StepUntil(() =>
            {
                warned |= RoundPlay.Tagged("Untagged").Any(g => g.name == "WarningArea(Clone)");
                return cam.position != home;
            }, 10), "no shake");
            Assert.True(warned);
            Assert.Contains(RoundPlay.Tagged("Untagged"), g => g.name == "TimedBombBullet(Clone)");
            float shakeStart = Time.time;
            Assert.InRange(Math.Abs(cam.position.x), 0f, 0.1f);
            Assert.InRange(Math.Abs(cam.position.y), 0f, 0.1f);
            Assert.Equal(-10f, cam.position.z);
            Assert.True(World.StepUntil(() => cam.position == home, 1));
            Assert.InRange(Time.time - shakeStart, 0.24f, 0.3f);
        }
    }
}
