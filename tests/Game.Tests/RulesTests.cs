// The rules and branches the rounds rest on: revive prices, records and unlocks, prop drops, pickups, prop
// item levels, the control default, the login streak and the gem's disappear blink.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DORVARA;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RulesTests
    {
        static GameObject Spawn(string prefab, Vector3 position)
        {
            GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab));
            go.transform.position = position;
            return go;
        }

        // 20, 50, 100 diamonds, exactly the price is enough, one short is not; after three revives death ends the round.
        [Fact]
        public void ReviveCostsAndTheLimitOfThree()
        {
            RoundPlay.Start("Game", joy: false, diamonds: 19);
            GameManager gm = GameManager.Instance;
            Assert.True(gm.CanRevive());
            Assert.Equal(20, gm.GetReviveCost());
            Assert.False(gm.CanAffordRevive());
            gm.RevivePlayer();
            Assert.Equal(19, UserDataManager.Instance.GetDiamonds());

            UserDataManager.Instance.AddDiamonds(170 - 19);
            int[] costs = { 20, 50, 100 };
            int left = 170;
            foreach (int cost in costs)
            {
                Assert.Equal(cost, gm.GetReviveCost());
                Assert.True(gm.CanAffordRevive());
                gm.RevivePlayer();
                left -= cost;
                Assert.Equal(left, UserDataManager.Instance.GetDiamonds());
                Assert.Equal(left.ToString(), RoundPlay.Text("DiamondsLabel"));
                if (cost == 50)
                {
                    Assert.True(gm.CanAffordDiamonds(100)); // 100 held, 100 asked
                    Assert.False(gm.CanAffordDiamonds(101));
                    Assert.True(UserDataManager.Instance.CanAffordDiamond(100));
                    Assert.False(UserDataManager.Instance.CanAffordDiamond(101));
                }
            }
            UserDataManager.Instance.AddDiamonds(500);
            Assert.False(gm.CanRevive());
            Assert.Equal(0, gm.GetReviveCost());
            Assert.False(gm.CanAffordRevive());
            gm.RevivePlayer();
            Assert.Equal(500, UserDataManager.Instance.GetDiamonds());

            // the fourth death shows the results, not the revive prompt
            RoundPlay.PlayUntilDeath();
            Assert.True(RoundPlay.Shown("GameOverPanel"));
            Assert.False(RoundPlay.Shown("ReviveAlertPanel"));
            Host.UnitySendMessage(RoundPlay.AdsObject, "AdsCloseMessage", "interstitial");
            Host.Step();
        }

        // Survive: a new record only when strictly greater; play time adds up and unlocks item mode only past 30 s.
        [Fact]
        public void SurviveRecordsAndItemModeUnlock()
        {
            RoundPlay.Load("Game", joy: false);
            GameOverPanelController over = GameManager.Instance.gameOverPanelController;
            var rounds = new[] {
                // time, score label, best label, new record, unlocked
                Tuple.Create(15f, "15.00s", "15.00s", true, false),
                Tuple.Create(15f, "15.00s", "15.00s", false, false),   // equal to the best; 30 s in all is not past 30
                Tuple.Create(14.99f, "14.99s", "15.00s", false, true), // 44.99 s in all
            };
            foreach (var r in rounds)
            {
                over.ShowPanel(GameMode.Survive, r.Item1);
                Host.StepSeconds(0.8f);
                Assert.Equal(r.Item2, RoundPlay.Text("ScoreLabel"));
                Assert.Equal(r.Item3, RoundPlay.Text("BestLabel"));
                Assert.Equal(r.Item4, RoundPlay.Shown("NewRecord"));
                Assert.Equal(r.Item5, RoundPlay.Shown("ItemModeUnlockTipPanel"));
                Assert.Equal(r.Item5, UserDataManager.Instance.IsItemModeUnlocked);
            }
            Assert.Equal(15f, UserDataManager.Instance.GetBestScore());
            Assert.Equal(44.99f, UserDataManager.Instance.TotalPlayingTimeForSurviveMode, 3);
        }

        // Prop: floor(time x 100) + kills x 100; the stored best reads back (a lower round is no record and shows the
        // old best); kill and time records rise on their own.
        [Fact]
        public void PropScoringAndRecords()
        {
            RoundPlay.Load("PropGame", joy: true);
            GameManager gm = GameManager.Instance;
            for (int i = 0; i < 7; i++) gm.IncreaseKillCount();
            var rounds = new[] {
                // time, kills before, total, best shown, new record
                Tuple.Create(12.349f, 7, "1934", "1934", true), // floor(1234.9) + 700
                Tuple.Create(12.349f, 7, "1934", "1934", false), // equal
                Tuple.Create(3f, 8, "1100", "1934", false),      // lower; the kill record still rises
            };
            foreach (var r in rounds)
            {
                while (gm.GetKillCount() < r.Item2) gm.IncreaseKillCount();
                gm.gameOverPanelController.ShowPanel(GameMode.Prop, r.Item1);
                Host.StepSeconds(0.8f);
                Assert.Equal(r.Item3, RoundPlay.Text("TotalScoreLabel"));
                Assert.Equal(r.Item4, RoundPlay.Text("OldBestLabel"));
                Assert.Equal(r.Item5, RoundPlay.Shown("NewRecord"));
            }
            Assert.Equal("3.00", RoundPlay.Text("TimeScoreLabel"));
            Assert.Equal("8", RoundPlay.Text("KillScoreLabel"));
            Assert.Equal(1934, UserDataManager.Instance.GetBestScoreForItemMode());
            Assert.Equal(8, UserDataManager.Instance.KillRecordForItemMode);
            Assert.Equal(12.349f, UserDataManager.Instance.TimeRecordForItemMode);
        }

        // Kill drops: 30% of kills drop, at the kill; in the first 30 s of play never a gem and the four props
        // weigh the same; later the config's rates apply and gems come.
        [Fact]
        public void KillDropsByRateAndTheFirst30Seconds()
        {
            RoundPlay.Load("PropGame", joy: true, seed: 5);
            PropGenerateManager drops = PropGenerateManager.shareInstance;
            Transform dynamic = DynamicObjectManager.shareInstance.transform;
            Func<int, Dictionary<string, int>> kill = n =>
            {
                var counts = new Dictionary<string, int>();
                for (int i = 0; i < n; i++)
                {
                    var at = new Vector3(i % 7, i % 5, 0);
                    drops.DropPropOnKillEnemy(at);
                    foreach (Transform t in dynamic)
                    {
                        if (!t.gameObject.activeSelf) continue;
                        string kind = RoundPlay.Kind(t.gameObject);
                        counts[kind] = counts.TryGetValue(kind, out int c) ? c + 1 : 1;
                        Assert.Equal(at, t.position);
                        t.gameObject.SetActive(false);
                    }
                }
                return counts;
            };

            Dictionary<string, int> early = kill(1000);
            Assert.InRange(early.Values.Sum(), 250, 350);
            Assert.False(early.ContainsKey("GemPropPrefab"));
            foreach (string type in Play.Scenes.PropTypeNames)
                Assert.InRange(early["PropPrefab_" + type], 45, 110);

            Time.timeScale = 1;
            Host.StepSeconds(30.5f); // the prop clock runs from the scene's start
            Dictionary<string, int> later = kill(1000);
            Assert.InRange(later.Values.Sum(), 250, 350);
            Assert.InRange(later["GemPropPrefab"], 35, 90);
        }

        // What each pickup does: the bomb is thrown after the attack animation, the shield blocks hits, speed-up
        // moves 1.2 times as fast, a gem adds its diamonds and the HUD follows.
        [Theory]
        [InlineData("bomb")]
        [InlineData("shield")]
        [InlineData("speedup")]
        [InlineData("gem")]
        public void Pickups(string type)
        {
            RoundPlay.Start("PropGame", joy: true, diamonds: 10);
            GameObject go = RoundPlay.Player;
            Player player = go.GetComponent<Player>();
            Vector3 at = go.transform.position;
            if (type == "gem")
            {
                Spawn("Props/GemPropPrefab", at).GetComponent<GemPropController>().gemCount = 5;
                Host.Step();
                Assert.Empty(RoundPlay.Tagged("GemProp"));
                Assert.Equal(15, PlayerPrefs.GetInt("User_Diamonds"));
                Assert.Equal("15", RoundPlay.Text("DiamondsLabel"));
                return;
            }
            PropItem item = UserDataManager.Instance.GetPropItem(type);
            Spawn("Props/PropPrefab_" + type, at).GetComponent<PropController>().CurrentPropItem = item;
            Host.Step();
            Assert.Empty(RoundPlay.Tagged("Prop"));
            Assert.True(RoundPlay.Shown("CurrentItem"));
            Assert.Equal(item.Icon, World.Find("CurrentItem").transform.Find("Icon").GetComponent<UISprite>().spriteName);
            switch (type)
            {
                case "bomb":
                    Assert.True(World.StepUntil(() => (go.GetComponent<Animator>().currentState ?? "").StartsWith("hb@Attack"), 0.2f));
                    Assert.DoesNotContain(RoundPlay.Tagged("Untagged"), g => g.name == "PlayerBomb(Clone)");
                    Assert.True(World.StepUntil(() => RoundPlay.Tagged("Untagged").Any(g => g.name == "PlayerBomb(Clone)"), 1));
                    break;
                case "shield":
                    Assert.True(RoundPlay.Shown("Shield"));
                    Assert.False(player.CanBeHurt());
                    break;
                case "speedup":
                    float x0 = go.transform.position.x;
                    EasyJoystick.HostMove(new Vector2(1, 0));
                    Host.Step(20);
                    EasyJoystick.HostRelease();
                    Assert.InRange(go.transform.position.x - x0, 4 * 1.2f * 0.018f * 19, 4 * 1.2f * 0.018f * 20 + 0.01f);
                    break;
            }
            // gone after its 3.5 s at level 0
            Assert.True(World.StepUntil(() => !RoundPlay.Shown("CurrentItem"), 5));
            Assert.False(RoundPlay.Shown("Shield"));
            Assert.Equal(1f, player.currentSpeedUpRate);
        }

        // Live time and upgrade price by level; an upgrade is refused when the diamonds are short.
        [Fact]
        public void PropItemLevelsAndUpgrades()
        {
            RoundPlay.Load("Game", joy: false, diamonds: 90);
            try
            {
                UserDataManager data = UserDataManager.Instance;
                PropItem gun = data.GetPropItem("gun");
                float[] live = { 3.5f, 4.0f, 4.5f };
                int[] cost = { 20, 50, 100 };
                for (int level = 0; level < 3; level++)
                {
                    Assert.Equal(level, gun.Level);
                    Assert.Equal(live[level], gun.LiveTime);
                    Assert.Equal(cost[level], gun.CostToUpgrade());
                    data.UpgradePropItem(gun);
                }
                // 90 - 20 - 50 = 20 left, 100 asked: refused
                Assert.Equal(2, gun.Level);
                Assert.Equal(20, data.GetDiamonds());
                Assert.Equal(2, PlayerPrefs.GetInt("item_GUN"));
                Assert.Equal(0, data.GetPropItem("bomb").Level);
            }
            finally
            {
                typeof(UserDataManager).GetField("propItems", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(UserDataManager.Instance, null);
            }
        }

        // The first start picks the control by screen width: wider than 750 px drags, narrower uses the joystick.
        [Theory]
        [InlineData(751, false)]
        [InlineData(750, true)]
        public void ControlDefaultByScreenWidth(int width, bool joy)
        {
            World.Fresh();
            Screen.SetResolution(width, 1334, true);
            Application.LoadLevel("Game");
            Host.Step();
            Assert.Equal(joy, GameManager.Instance.isJoyControl);
            Assert.Equal(joy ? 0 : 1, PlayerPrefs.GetInt("USE_GAME_DRAG_KEY"));
            Assert.Equal(joy, RoundPlay.Shown("GuideForJoy"));
            Assert.Equal(!joy, RoundPlay.Shown("GuideForDrag"));
        }

        // The login streak grows on the next day, restarts after a gap and holds on the same day.
        [Fact]
        public void LoginStreakAcrossDays()
        {
            World.Fresh();
            UserDataManager data = UserDataManager.Instance;
            Action<int> lastLoginDaysAgo = days => ObscuredUserDefaults.Instance.SetLong("LOGIN_DAYS_DATE_KEY",
                DORVARAUtils.ConvertToTimestamp(DateTime.Now.AddDays(-days)));
            Assert.Equal(1, data.TotalLoginDays);
            lastLoginDaysAgo(1);
            Assert.Equal(2, data.TotalLoginDays);
            Assert.Equal(2, data.TotalLoginDays); // same day
            lastLoginDaysAgo(1);
            Assert.Equal(3, data.TotalLoginDays);
            lastLoginDaysAgo(2);
            Assert.Equal(1, data.TotalLoginDays);
        }

        // A gem starts blinking when its last 3 s begin and keeps blinking until it is gone after 10 s.
        [Fact]
        public void GemBlinksBeforeItDisappears()
        {
            World.Fresh();
            GameObject gem = Spawn("Props/GemPropPrefab", Vector3.zero);
            Renderer r = gem.GetComponent<Renderer>();
            var shown = new List<bool>();
            for (int f = 0; f < 600 && gem; f++)
            {
                Host.Step();
                if (gem) shown.Add(r.enabled);
                if (gem && Time.time < 6.9f) Assert.True(r.enabled);
            }
            Assert.False(gem);
            Assert.InRange(Time.time, 9.95f, 10.1f);
            List<bool> last = shown.Skip(shown.Count - 140).ToList(); // the last 2.8 s
            int switches = last.Zip(last.Skip(1), (a, b) => a != b).Count(s => s);
            Assert.InRange(switches, 20, 35); // every 0.1 s
        }
    }
}
