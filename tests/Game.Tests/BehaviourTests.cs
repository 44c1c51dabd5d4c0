// Jobs 19-22: player data, music and sounds, the inventory demo scripts and the small behaviours, each
// driven through the scenes the example builds (or objects built as a scene would hold them).
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BehaviourTests
    {
        // UserDataManager caches the prop items (with their levels) in its static instance for the
        // process; a fresh instance is what a new start of the game has.
        static void NewUserData()
        {
            // The private static field must be named "instance". If it is renamed, GetField
            // returns null and every test calling this fails with a NullReferenceException.
            SetStatic(typeof(UserDataManager), "instance", new UserDataManager());
        }

        static void SetStatic(System.Type type, string field, object value)
        {
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        // The game started again on the same device: the objects go, PlayerPrefs are read back from disk.
        static void Restart(int screenWidth)
        {
            // Host.Reset comes first so the old objects are gone before the user data, device and
            // scenes are set up again. Every LoadLevel after this needs the scenes registered.
            Host.Reset();
            NewUserData();
            Android.Device.Reset();
            Play.Scenes.Register();
            Screen.width = screenWidth;
        }

        static bool Shown(string name)
        {
            return GameObject.Find(name) != null;
        }

        static T W<T>(string name) where T : Component
        {
            return World.Get<T>(name);
        }

        static T Make<T>(string name) where T : Component
        {
            return new GameObject(name).AddComponent<T>();
        }

        // Loads a round of the given scene with drag control and its guide already seen, and starts it.
        static void PlayingRound(string scene)
        {
            NewUserData();
            // Both keys are set before the load so the scene reads drag control and an
            // already-seen guide when it starts.
            PlayerPrefs.SetInt("USE_GAME_DRAG_KEY", 1);
            PlayerPrefs.SetInt("guide_for_drag_mode", 1);
            Application.LoadLevel(scene);
            Host.Step();
            // Fails the test if the round is still not playing when the limit of 5 runs out.
            Assert.True(World.StepUntil(() => GameManager.Instance.isPlaying, 5));
        }

        // ---------------------------------------------------------------- job 19: player data

        [Fact]
        public void PlayerData_FirstStartStoresChoicesAndUpgrade_ARestartKeepsThem()
        {
            World.Fresh();
            NewUserData();
            // Worked numbers: 100 diamonds, minus 20 for the first bomb upgrade, leaves 80. The
            // level goes from 0 to 1, and the next upgrade costs 50.
            PlayerPrefs.SetInt("User_Diamonds", 100);
            Application.LoadLevel(Play.Scenes.SurviveGame);
            Host.Step();
            // first start on a wide screen: drag control, its guide shows
            Assert.True(Shown("GuideForDrag"));
            Assert.False(W<EasyJoystick>("MoveJoystick").enable);
            string uuid = UserDataManager.Instance.UUID;
            PropItem bomb = UserDataManager.Instance.UpgradePropItem(UserDataManager.Instance.GetPropItem("bomb"));
            Assert.Equal(1, bomb.Level);
            Assert.Equal(80, UserDataManager.Instance.GetDiamonds());

            // next start, now on a narrow screen: the stored drag choice stays, the guide is not shown again
            Restart(600);
            Application.LoadLevel(Play.Scenes.SurviveGame);
            Host.Step();
            Assert.False(Shown("GuidePanel"));
            Assert.True(Shown("PrepareCountdownPanel"));
            Assert.False(W<EasyJoystick>("MoveJoystick").enable);
            Assert.Equal("80", W<UILabel>("DiamondsLabel").text);
            Assert.Equal(uuid, UserDataManager.Instance.UUID);
            Assert.Equal(1, UserDataManager.Instance.GetPropItem("bomb").Level);
            Assert.Equal(50, UserDataManager.Instance.GetPropItem("bomb").CostToUpgrade());
        }

        // ---------------------------------------------------------------- job 20: music and sounds

        [Fact]
        public void Music_MenuMusicIsOneObjectThroughSceneLoads_AtTheSoundVolume()
        {
            World.Fresh();
            NGUITools.soundVolume = 0.4f;
            Application.LoadLevel(Play.Scenes.Charge);
            Host.Step();
            // The kept music object carries the "(Clone)" suffix of an instantiated prefab, so it
            // is found by that name.
            GameObject music = GameObject.Find("BgMusic(Clone)");
            AudioSource source = music.GetComponent<AudioSource>();
            Assert.True(source.isPlaying);
            Assert.Equal(0.4f, source.volume);
            Assert.Same(source, SettingPanelController.boundleAudioSource);

            Application.LoadLevel(Play.Scenes.SurviveGame);
            Host.Step();
            Application.LoadLevel(Play.Scenes.Charge);
            Host.Step();
            // After a round scene and a second menu load, the music is still the first object
            // rather than a new one. It is never duplicated or restarted.
            Assert.Same(music, GameObject.Find("BgMusic(Clone)"));
            Assert.Same(source, SettingPanelController.boundleAudioSource);
            Assert.True(source.isPlaying);
        }

        [Fact]
        public void Music_RoundPlaysAGameClipAtTheVolume_TouchSoundPlaysInAnyScene()
        {
            World.Fresh();
            NGUITools.soundVolume = 0.5f;
            PlayingRound(Play.Scenes.SurviveGame);
            AudioSource game = W<AudioSource>("BackgroundMusic");
            Assert.True(game.isPlaying);
            Assert.Contains(game.clip.name, new[] { "game_music_1", "game_music_2" });
            Assert.Equal(0.5f, game.volume);

            // a button tap after the scene changed still reaches the kept touch sound
            Application.LoadLevel(Play.Scenes.Charge);
            Host.Step();
            // Cleared after the load so that only the sound of this tap is compared.
            NGUITools.PlayedSounds.Clear();
            ServiceTests.Tap(World.Find("Item1Button"));
            Assert.Equal(new[] { "ui_touch" }, NGUITools.PlayedSounds);
        }

        [Fact]
        public void Music_ClipIsPickedAtRandomOnce()
        {
            World.Fresh();
            var picked = new System.Collections.Generic.HashSet<string>();
            // Twenty seeds over three clips. Reaching all three names shows the pick depends on
            // Random rather than being fixed.
            for (int seed = 0; seed < 20; seed++)
            {
                Random.InitState(seed);
                VolumeController music = null;
                Host.Build(() => {
                    GameObject go = new GameObject("Music" + seed);
                    go.AddComponent<AudioSource>();
                    music = go.AddComponent<VolumeController>();
                    music.audioClilps = new[] { new AudioClip("a", 1), new AudioClip("b", 1), new AudioClip("c", 1) };
                });
                music.StartPlay();
                AudioClip first = music.GetComponent<AudioSource>().clip;
                // Stopping and starting again must keep the clip from the first StartPlay, so the
                // pick happens only once per object.
                music.StopPlay();
                music.StartPlay();
                Assert.Same(first, music.GetComponent<AudioSource>().clip);
                picked.Add(first.name);
            }
            Assert.Equal(3, picked.Count);
        }

        // ---------------------------------------------------------------- job 21: inventory demo

        [Fact]
        public void Inventory_ItemsEquippedOnStart_SlotsShowAndSwap_RandomButtonEquips()
        {
            World.Fresh();
            // heldItem is static and outlives a test, so an item left in hand by another test
            // would change what the slot clicks do.
            UIItemSlot.heldItem = null;
            InvEquipment eq = null;
            UIEquipmentSlot weapon = null, shield = null;
            UIStorageSlot bag0 = null;
            EquipRandomItem random = null;
            Host.Build(() => {
                InvDatabase db = Make<InvDatabase>("DemoInventory");
                db.databaseID = 1;
                db.items.Add(new InvBaseItem { id16 = 0, name = "Sword", slot = InvBaseItem.Slot.Weapon, iconName = "sword", minItemLevel = 5, maxItemLevel = 9 });
                db.items.Add(new InvBaseItem { id16 = 1, name = "Buckler", slot = InvBaseItem.Slot.Shield, iconName = "buckler" });
                eq = Make<InvEquipment>("Character");
                // An item ID is databaseID << 16 | id16. (1 << 16) | 0 = 65536 is the Sword. 65543
                // asks for id16 7, which the database lacks, so it is logged as unresolved.
                eq.gameObject.AddComponent<EquipItems>().itemIDs = new[] { (1 << 16) | 0, (1 << 16) | 7 };
                weapon = Make<UIEquipmentSlot>("WeaponSlot");
                weapon.equipment = eq;
                weapon.slot = InvBaseItem.Slot.Weapon;
                weapon.label = Make<UILabel>("WeaponLabel");
                weapon.icon = Make<UISprite>("WeaponIcon");
                shield = Make<UIEquipmentSlot>("ShieldSlot");
                shield.equipment = eq;
                shield.slot = InvBaseItem.Slot.Shield;
                shield.label = Make<UILabel>("ShieldLabel");
                UIItemStorage storage = Make<UIItemStorage>("Bag");
                bag0 = Make<UIStorageSlot>("BagSlot0");
                bag0.storage = storage;
                bag0.label = Make<UILabel>("BagLabel0");
                random = Make<EquipRandomItem>("RandomButton");
                random.equipment = eq;
            });
            // Two steps let EquipItems equip on start and then remove itself.
            Host.Step(2);
            Assert.True(eq.GetComponent<EquipItems>() == null);
            Assert.True(World.Logged("Can't resolve the item ID of " + ((1 << 16) | 7)));
            InvGameItem sword = eq.GetItem(InvBaseItem.Slot.Weapon);
            Assert.EndsWith(" Sword", weapon.label.text);
            Assert.Equal("sword", weapon.icon.spriteName);
            Assert.InRange(sword.itemLevel, 5, 9);
            Assert.InRange((int)sword.quality, 0, 11);
            // The Buckler is in the database but not listed in itemIDs, so the shield slot stays
            // empty.
            Assert.Equal("", shield.label.text);

            // take the sword off into the bag
            weapon.gameObject.SendMessage("OnClick");
            bag0.gameObject.SendMessage("OnClick");
            Host.Step();
            Assert.Equal("", weapon.label.text);
            Assert.Same(sword, bag0.shownItem);
            Assert.Equal(sword.name, bag0.label.text);

            random.gameObject.SendMessage("OnClick");
            Host.Step();
            // The random item may land in either slot, so both labels are joined. The joined text
            // is the failure message.
            string shown = weapon.label.text + shield.label.text;
            Assert.True(shown.EndsWith(" Sword") || shown.EndsWith(" Buckler"), shown);
        }

        // ---------------------------------------------------------------- job 22: small behaviours

        [Fact]
        public void ActRotator_TurnsSpeedDegreesASecondOnEachAxis()
        {
            World.Fresh();
            ActRotatorExample rot = null;
            Host.Build(() => { rot = Make<ActRotatorExample>("Rotator"); rot.speed = 10f; });
            // One second at speed 10 gives about 10 degrees per axis. The range allows for the
            // frame step.
            Host.StepSeconds(1f);
            Vector3 e = rot.transform.eulerAngles;
            Assert.InRange(e.x, 9f, 11f);
            Assert.InRange(e.y, 9f, 11f);
            Assert.InRange(e.z, 9f, 11f);
        }

        [Fact]
        public void RepeatSpriteBoundary_TilesTheBackgroundAndHidesTheOriginal()
        {
            World.Fresh();
            SpriteRenderer bg = null;
            Host.Build(() => {
                GameObject cam = new GameObject("Main Camera");
                cam.tag = "MainCamera";
                cam.transform.position = new Vector3(0, 0, -10);
                Camera c = cam.AddComponent<Camera>();
                c.orthographic = true;
                c.orthographicSize = 5f;
                GameObject go = new GameObject("Background");
                bg = go.AddComponent<SpriteRenderer>();
                bg.sprite = Sprite.Create(new Texture2D(120, 120), new Rect(0, 0, 120, 120), new Vector2(0.5f, 0.5f), 100f);
                go.AddComponent<RepeatSpriteBoundary>();
            });
            // 150 px above the top of a 720 px screen is y = 7.08; scale 7.08 / 1.2 + 0.5 = 6.4 -> 6 x 6 tiles
            Transform t = bg.transform;
            Assert.False(bg.enabled);
            Assert.Equal(36, t.childCount);
            Vector3 origin = t.position;
            // The tiled area starts at the top left, mirrored about the camera centre, with x = -y
            // to 3 decimals.
            Assert.Equal(-origin.x, origin.y, 3);
            Assert.InRange(origin.y, 7.0f, 7.2f);
            var tiles = Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<SpriteRenderer>()).ToList();
            Assert.All(tiles, s => { Assert.True(s.enabled && s.gameObject.activeInHierarchy); Assert.Equal("bg", s.sortingLayerName); });
            // one tile per native sprite size (1.2 units), rows going down and columns going right
            Assert.Contains(tiles, s => Near(s.transform.position, origin + new Vector3(1.2f * 5, -1.2f * 5, 0)));
            // 120 px at 100 pixels per unit is 1.2 units.
            Assert.Equal(1.2f, tiles[0].bounds.size.x, 3);
        }

        static bool Near(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude < 0.01f;
        }

        [Fact]
        public void TestBehaviour_LetsItsChildrenGoAndMovesFromMinimumToMaximum()
        {
            World.Fresh();
            Test test = null;
            GameObject child = null;
            Host.Build(() => {
                test = Make<Test>("Test");
                child = new GameObject("Child");
                child.transform.parent = test.transform;
                child.transform.position = new Vector3(1, 2, 0);
            });
            Host.Step(2);
            Assert.Null(child.transform.parent);
            // The child leaves its parent but keeps its world position, even though the parent has
            // moved.
            Assert.Equal(new Vector3(1, 2, 0), child.transform.position);
            Assert.InRange(test.transform.position.x, 10f, 10.5f);
            Host.StepSeconds(1);
            // Exactly 20 after another second, so the movement stops at the maximum instead of
            // overshooting.
            Assert.Equal(new Vector3(20, 0, 0), test.transform.position);
        }

        [Fact]
        public void WarcraftWalk_MovesAlongItsDirectionUntilItsLifeTimeThenIsGone()
        {
            World.Fresh();
            GameObject walker = null;
            Host.Build(() => {
                var w = Make<WarcraftWalkBehaviour>("Walker");
                w.moveDirection = new Vector3(0, -1, 0);
                w.moveSpeed = 2f;
                w.lifeTime = 1f;
                walker = w.gameObject;
            });
            Host.StepSeconds(0.5f);
            // 0.5 s at speed 2 along -y gives y = -1, within 0.05.
            Assert.InRange(walker.transform.position.y, -1.05f, -0.95f);
            // Comparing with null uses the engine's check, which turns true once the object is
            // destroyed.
            Assert.True(walker != null);
            // The lifetime is 1 s and 0.5 s has passed, so removal must come within another 0.6 s.
            Assert.True(World.StepUntil(() => walker == null, 0.6f));
        }

        [Fact]
        public void LevelDisplayerAndUpgradeSuccessPanel_ShowAnUpgradedItem()
        {
            World.Load(Play.Scenes.SurviveGame);
            NewUserData();
            // 70 diamonds is exactly enough for two bomb upgrades, 20 then 50, leaving level 2
            // with two flags on.
            PlayerPrefs.SetInt("User_Diamonds", 70);
            LevelDisplayer levels = null;
            Host.Build(() => {
                levels = Make<LevelDisplayer>("BombLevel");
                levels.levelFlags = Enumerable.Range(0, 5).Select(i => Make<UISprite>("Flag" + i)).ToArray();
            });
            PropItem bomb = UserDataManager.Instance.GetPropItem("bomb");
            UserDataManager.Instance.UpgradePropItem(bomb);
            UserDataManager.Instance.UpgradePropItem(bomb);
            levels.ShowLevel(bomb.Level);
            GameManager.Instance.ShowUpgradeSuccess();
            Host.Step();
            Assert.Equal(new[] { "item_level_on", "item_level_on", "item_level_off", "item_level_off", "item_level_off" },
                levels.levelFlags.Select(f => f.spriteName));
            Assert.True(Shown("PropItemUpgradeSuccessPanel"));
            GameObject.Find("OkButton").SendMessage("OnClick");
            Assert.False(Shown("PropItemUpgradeSuccessPanel"));
            // Hiding straight after showing, with no step between, must leave the panel hidden.
            GameManager.Instance.ShowUpgradeSuccess();
            GameManager.Instance.HideUpgradeSuccess();
            Assert.False(Shown("PropItemUpgradeSuccessPanel"));

            levels.ShowLevel(0);
            Assert.All(levels.levelFlags, f => Assert.Equal("item_level_off", f.spriteName));
        }

        [Fact]
        public void WarningTip_ShowsForItsTimeInRealSecondsEvenWhilePaused()
        {
            World.Load(Play.Scenes.SurviveGame);
            // The scene loads paused. The tip counts real seconds, so it stays at 1.8 s and is
            // gone before 2.3 s.
            Assert.Equal(0f, Time.timeScale);
            GameManager.Instance.ShowWarningTip();
            Host.Step();
            Assert.Equal("Watch out!", W<UILabel>("UI Root/WarningTip/Label").text);
            Host.StepSeconds(1.8f);
            Assert.True(Shown("WarningTip"));
            Assert.True(World.StepUntil(() => !Shown("WarningTip"), 0.5f));
        }
    }
}
