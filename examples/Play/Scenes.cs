// What Unity's scene and asset files would hold, built on the engine stand-in: the scenes (objects with
// the fields the scripts read wired as the scene sets them), the prefabs that Resources.Load finds and
// the animator states with their lengths and end events. Art is a blank placeholder: sprites are
// empty, audio clips are empty clips with a name. Everything here is deterministic (no Random).
using System;
using UnityEngine;

namespace Play
{
    /// <summary>
    /// Scenes keeps one piece of mutable state, the cached touchSound. Everything else is constants
    /// and builder methods that Register hands to the host as delegates. Program calls Register
    /// once, before it reads any command, so every scene and prefab can be found by name before the
    /// first load.
    /// </summary>
    public static class Scenes
    {
        // Scene names, registered in this order (Application.LoadLevel(index) counts in it).
        public const string SurviveGame = "Game";
        /// <summary>
        /// With the order Register uses, LoadLevel indices run Game 0, PropGame 1, Charge-offline 2
        /// and GameCenter 3.
        /// </summary>
        public const string PropGame = "PropGame";
        public const string Charge = "Charge-offline";

        // Resources paths the scripts load (EnemyGeneratorManager, Weapon, PropGenerateManager, ...).
        public const string EnemiesPath = "Enemies/";
        /// <summary>
        /// A prefix: each entry of BulletNames is appended to it, e.g. "Bullets/LaserBulletV2".
        /// TwoPhasesBullet also loads its child bullet through this prefix.
        /// </summary>
        public const string BulletsPath = "Bullets/";
        /// <summary>
        /// Also a prefix: the prop type is appended, giving "Props/PropPrefab_bomb" and so on.
        /// BuildProp names its object with the same "PropPrefab_" plus type.
        /// </summary>
        public const string PropPrefabPath = "Props/PropPrefab_";
        public const string GemPropPath = "Props/GemPropPrefab";
        /// <summary>
        /// BuildBullet loads WarningArea and Explosion for every bullet kind, so both paths are
        /// needed whenever any bullet prefab is built.
        /// </summary>
        public const string WarningAreaPath = "Effects/WarningArea";
        public const string ExplosionPath = "Effects/Explosion";
        /// <summary>
        /// Only BuildCharge loads this path, handing the result to BgMusicController.
        /// </summary>
        public const string MusicPath = "Music/BgMusic";

        /// <summary>
        /// Each kind becomes a prefab path under EnemiesPath and an animator controller named
        /// "enemy_" plus kind. "Foolly" has no case of its own in BuildEnemy, so it takes the
        /// default branch.
        /// </summary>
        public static readonly string[] EnemyKinds = { "Foolly", "Bomer", "Enemy10", "HumanBomb", "Gunner", "Laser" };
        /// <summary>
        /// Each type becomes both a prefab path suffix and the suffix of the built object's name.
        /// </summary>
        public static readonly string[] PropTypeNames = { "bomb", "gun", "shield", "speedup" };

        // Animator state names and lengths (seconds of scaled time) the host defines below.
        public const float AttackLength = 0.667f;
        /// <summary>
        /// Length of the Dead state; after it the player receives PlayerDeadAnimationFinished.
        /// </summary>
        public const float DieLength = 1f;
        /// <summary>
        /// These two names must match the ones in AnimatorStates.states for LaserBulletV2.
        /// AnimatorStates advances only while the animator's currentState equals its own entry, so
        /// a mismatch would leave the laser stuck in the charge state.
        /// </summary>
        public const string LaserV2Charge = "laserV2@Charge";
        public const string LaserV2Shoot = "laserV2@Shoot";
        /// <summary>
        /// Traced: BeganHurt comes 0.5 s after the laser starts, and ShootFinish comes 1 s later,
        /// 1.5 s after the start in scaled time.
        /// </summary>
        public const float LaserV2ChargeLength = 0.5f;
        public const float LaserV2ShootLength = 1f;

        /// <summary>
        /// Only registers builders; nothing is built until a scene is loaded or a prefab path is
        /// loaded. The offer-wall row prefab is registered inside OfferWallScene.Build, so it
        /// exists only once GameCenter has been built.
        /// </summary>
        public static void Register()
        {
            // The registration order here fixes the index that LoadLevel(int) uses.
            Host.RegisterScene(SurviveGame, BuildSurviveGame);
            Host.RegisterScene(PropGame, BuildPropGame);
            Host.RegisterScene(Charge, BuildCharge);
            Host.RegisterScene(OfferWallScene.SceneName, OfferWallScene.Build);
            RegisterPrefabs();
            RegisterAnimatorStates();
        }

        /// <summary>
        /// Every state gets a length in seconds. The optional third argument names the event sent
        /// when the state has played that long.
        /// </summary>
        public static void RegisterAnimatorStates()
        {
            // standing and moving (Player, enemies): loops without events
            foreach (string s in new[] {
                BaseMovingBehaviour.CharacterAnimationConstStruct.Down, BaseMovingBehaviour.CharacterAnimationConstStruct.Left,
                BaseMovingBehaviour.CharacterAnimationConstStruct.Up, BaseMovingBehaviour.CharacterAnimationConstStruct.Right,
                BaseMovingBehaviour.CharacterAnimationConstStruct.MoveDown, BaseMovingBehaviour.CharacterAnimationConstStruct.MoveLeft,
                BaseMovingBehaviour.CharacterAnimationConstStruct.MoveUp, BaseMovingBehaviour.CharacterAnimationConstStruct.MoveRight })
                Host.RegisterAnimatorState(s, 1f);
            // attacks (player bomb, thrower, human bomb): the clip's last frame calls AttackAnimationFinished
            foreach (string s in new[] {
                BaseMovingBehaviour.CharacterAnimationConstStruct.AttackDown, BaseMovingBehaviour.CharacterAnimationConstStruct.AttackLeft,
                BaseMovingBehaviour.CharacterAnimationConstStruct.AttackUp, BaseMovingBehaviour.CharacterAnimationConstStruct.AttackRight })
                Host.RegisterAnimatorState(s, AttackLength, "AttackAnimationFinished");
            // Dead is not grouped with the attacks because it ends with a different event,
            // PlayerDeadAnimationFinished.
            Host.RegisterAnimatorState(BaseMovingBehaviour.CharacterAnimationConstStruct.Dead, DieLength, "PlayerDeadAnimationFinished");
            // LaserBulletV2's controller: charge, then the beam hurts, then it is gone
            Host.RegisterAnimatorState(LaserV2Charge, LaserV2ChargeLength, "BeganHurt");
            // Charge and Shoot are registered separately from the character states.
            // LaserBulletV2's AnimatorStates component moves from one to the other.
            Host.RegisterAnimatorState(LaserV2Shoot, LaserV2ShootLength, "ShootFinish");
        }

        /// <summary>
        /// Each path maps to a builder delegate. The delegates run later, when the path is loaded,
        /// long after these loops have finished.
        /// </summary>
        public static void RegisterPrefabs()
        {
            foreach (string kind in EnemyKinds)
            {
                // The local copy gives each lambda its own value to capture, e.g. the delegate for
                // "Enemies/Gunner" calls BuildEnemy("Gunner").
                string k = kind;
                Host.RegisterPrefab(EnemiesPath + k, () => BuildEnemy(k));
            }
            // BulletNames is declared further down, but as a static readonly field it is
            // initialised before any static method of Scenes runs, so it is filled here.
            foreach (string bullet in BulletNames)
            {
                string b = bullet;
                Host.RegisterPrefab(BulletsPath + b, () => BuildBullet(b));
            }
            foreach (string type in PropTypeNames)
            {
                string t = type;
                Host.RegisterPrefab(PropPrefabPath + t, () => BuildProp(t));
            }
            // GemPropPath is one fixed path, not a prefix, so it has a single builder.
            Host.RegisterPrefab(GemPropPath, BuildGemProp);
            Host.RegisterPrefab(WarningAreaPath, BuildWarningArea);
            Host.RegisterPrefab(ExplosionPath, BuildExplosion);
            Host.RegisterPrefab(MusicPath, BuildMusic);
        }

        // ------------------------------------------------------------------ scenes

        public static void BuildSurviveGame() { BuildGame(true); }

        /// <summary>
        /// Prop mode is the same scene with survive false. That adds the CurrentItem HUD, the
        /// player's weapon system, bomb controller, shield and prop effects, and the StartButton.
        /// </summary>
        public static void BuildPropGame() { BuildGame(false); }

        // The game scene: camera, music, player, joystick, the HUD and every panel GameManager and the
        // panels reach, then GameManager with its fields. Inactive objects are those the scene keeps hidden.
        public static void BuildGame(bool survive)
        {
            // A null parent makes a root object. The camera sits at z = -10 in front of the
            // world-space sprites.
            GameObject camObj = Obj("Main Camera", null);
            // The MainCamera tag makes Camera.main return this camera; Show relies on it to print
            // screen positions.
            camObj.tag = "MainCamera";
            camObj.transform.position = new Vector3(0, 0, -10);
            Camera cam = camObj.AddComponent<Camera>();
            cam.orthographic = true;
            // orthographicSize is half the view height in world units, so the view is 11.36 units
            // tall.
            cam.orthographicSize = 5.68f;
            camObj.AddComponent<AudioListener>();
            // This CameraShake is the one GameManager receives as cameraShake.
            CameraShake shake = camObj.AddComponent<CameraShake>();

            GameObject musicObj = Obj("BackgroundMusic", null);
            AudioSource musicSource = musicObj.AddComponent<AudioSource>();
            // With playOnAwake off, the looping source stays silent until code plays one of
            // VolumeController's two clips.
            musicSource.playOnAwake = false;
            musicSource.loop = true;
            VolumeController music = musicObj.AddComponent<VolumeController>();
            music.audioClilps = new[] { Clip("game_music_1"), Clip("game_music_2") };

            // The exact name "UI Root" matters. Program.Path drops a root with this name from the
            // paths that Show prints, while FullPath, used by click, keeps it.
            GameObject uiRoot = Obj("UI Root", null);

            // HUD
            GameObject hud = Obj("Hud", uiRoot);
            // The initial text is what the scene file holds. GameManager gets this label as
            // secondsLabel.
            UILabel seconds = Label(hud, "SecondsLabel", "0.00s");
            Sprite(hud, "DiamondIcon", "diamond");
            UILabel diamonds = Label(hud, "DiamondsLabel", "0");
            // In survive mode this stays null. BuildPlayer reads it only in its prop-mode branch,
            // so the null is never stored there.
            CurrentItemDisplayer itemDisplayer = null;
            if (!survive)
            {
                // Built inactive, so Show and click skip it until it is activated.
                GameObject current = Obj("CurrentItem", hud, false);
                itemDisplayer = current.AddComponent<CurrentItemDisplayer>();
                itemDisplayer.icon = Sprite(current, "Icon", "");
                itemDisplayer.timeLeftLabel = Label(current, "TimeLeftLabel", "");
            }

            // guide
            GameObject guideObj = Obj("GuidePanel", uiRoot, false);
            // Both control guides and the continue tip start inactive beneath the already inactive
            // panel, so activating the panel alone shows none of them.
            GuidePanelController guide = guideObj.AddComponent<GuidePanelController>();
            guide.guideForJoy = Obj("GuideForJoy", guideObj, false);
            Label(guide.guideForJoy, "Label", "Push the joystick to move and dodge the bullets");
            guide.guideForDrag = Obj("GuideForDrag", guideObj, false);
            Label(guide.guideForDrag, "Label", "Drag anywhere to move and dodge the bullets");
            guide.continueTip = Obj("ContinueTip", guideObj, false);
            Label(guide.continueTip, "Label", "Tap to continue");
            // A null caption gives the button no Label child.
            Button(guideObj, "GuideCloseButton", null, guide, "Close");

            // 3-2-1 countdown: sprite i stands for number i+1
            GameObject prepareObj = Obj("PrepareCountdownPanel", uiRoot, false);
            // countDownAudioClips and countDownSprites run in the same order: index 0 pairs clip
            // countdown_1 with sprite Number1.
            PrepareCountdownPanelController prepare = prepareObj.AddComponent<PrepareCountdownPanelController>();
            prepare.countDownAudioClips = new[] { Clip("countdown_1"), Clip("countdown_2"), Clip("countdown_3") };
            prepare.countDownSprites = new UISprite[3];
            // Traced for i = 1: the object is "Number2", with sprite "countdown_2", stored at
            // index 1. Each number is inactive and scales from 2 to 1 over 0.3 s once its tween is
            // played.
            for (int i = 0; i < 3; i++)
            {
                UISprite number = Sprite(prepareObj, "Number" + (i + 1), "countdown_" + (i + 1));
                number.gameObject.SetActive(false);
                Tween(number.gameObject, new Vector3(2, 2, 1), Vector3.one, 0.3f);
                prepare.countDownSprites[i] = number;
            }

            // pause
            GameObject pauseObj = Obj("PausePanel", uiRoot, false);
            PausePanelController pause = pauseObj.AddComponent<PausePanelController>();
            Label(pauseObj, "Title", "Paused");
            Button(pauseObj, "ContinueButton", "Continue", pause, "ClickContinue");

            // revive prompt
            GameObject reviveObj = Obj("ReviveAlertPanel", uiRoot, false);
            // The type name ends in "Panelcontroller" with a lowercase c. Show checks for that
            // ending separately, because it does not end with "Controller".
            ReviveAlertPanelcontroller revive = reviveObj.AddComponent<ReviveAlertPanelcontroller>();
            Label(reviveObj, "Title", "Revive?");
            Sprite(reviveObj, "DiamondIcon", "diamond");
            // Starts with empty text; at this point costLabel is the only reference the controller
            // has to it.
            revive.costLabel = Label(reviveObj, "CostLabel", "");
            Button(reviveObj, "ReviveButton", "Revive", revive, "ClickRevive");
            // Both answers call methods on the same controller: ClickRevive and ClickCancel.
            Button(reviveObj, "GiveUpButton", "Give up", revive, "ClickCancel");

            // charge confirm (too few diamonds)
            GameObject chargeObj = Obj("ChargeConfirmPanel", uiRoot, false);
            // Its two buttons call ClickCharge and ClickCancel on this controller.
            ChargeConfirmPanelController chargeConfirm = chargeObj.AddComponent<ChargeConfirmPanelController>();
            Label(chargeObj, "Title", "Not enough diamonds. Buy some?");
            Button(chargeObj, "ChargeButton", "Buy", chargeConfirm, "ClickCharge");
            Button(chargeObj, "CancelButton", "Cancel", chargeConfirm, "ClickCancel");

            // item mode unlocked tip
            GameObject unlockObj = Obj("ItemModeUnlockTipPanel", uiRoot, false);
            ItemModeUnlockTipPanelController unlock = unlockObj.AddComponent<ItemModeUnlockTipPanelController>();
            // The clip is named "unlock", like the other placeholder clips built by Clip.
            unlock.unlockAudioClip = Clip("unlock");
            Label(unlockObj, "Title", "Item mode unlocked!");
            Button(unlockObj, "HaveALookButton", "Have a look", unlock, "HaveALookClick");
            Button(unlockObj, "CloseButton", "Close", unlock, "Close");

            // game over
            GameObject overObj = Obj("GameOverPanel", uiRoot, false);
            // The panel holds its own clips for failure and new record; the Container child
            // carries the pop-in tween.
            GameOverPanelController over = overObj.AddComponent<GameOverPanelController>();
            over.failAudioClip = Clip("fail");
            over.newRecordAudioClip = Clip("new_record");
            GameObject container = Obj("Container", overObj);
            // The Container scales from 0.1 to full size over 0.3 s, and only once PlayForward
            // starts it.
            over.containerAnimation = Tween(container, new Vector3(0.1f, 0.1f, 1), Vector3.one, 0.3f);
            // The sprite starts as the survive label even in prop mode. Both mode wrappers below
            // are built active.
            over.modeTitle = Sprite(container, "ModeTitle", "survive_mode_label");
            over.surviveModeWrapper = Obj("SurviveModeWrapper", container);
            Label(over.surviveModeWrapper, "ScoreTitle", "Score");
            over.scoreLabel = Label(over.surviveModeWrapper, "ScoreLabel", "");
            Label(over.surviveModeWrapper, "BestTitle", "Best");
            over.bestLabel = Label(over.surviveModeWrapper, "BestLabel", "");
            over.itemModeWrapper = Obj("ItemModeWrapper", container);
            Label(over.itemModeWrapper, "TimeTitle", "Time");
            over.timeScoreLabel = Label(over.itemModeWrapper, "TimeScoreLabel", "");
            Label(over.itemModeWrapper, "KillTitle", "Kills");
            over.killScoreLabel = Label(over.itemModeWrapper, "KillScoreLabel", "");
            Label(over.itemModeWrapper, "TotalTitle", "Score");
            over.totalScoreLabel = Label(over.itemModeWrapper, "TotalScoreLabel", "");
            Label(over.itemModeWrapper, "OldBestTitle", "Best");
            over.oldbestLabel = Label(over.itemModeWrapper, "OldBestLabel", "");
            Label(container, "RankTitle", "Rank");
            over.rankLabel = Label(container, "RankLabel", "--");
            over.newRecordObject = Obj("NewRecord", container, false);
            Label(over.newRecordObject, "Label", "New record!");
            Tween(over.newRecordObject, new Vector3(3, 3, 1), Vector3.one, 0.3f);
            over.controlModeTip = Obj("ControlModeTip", container, false);
            Label(over.controlModeTip, "Label", "Try the other control mode in Settings");
            // Button returns the button's GameObject, so the tween is added to the button itself.
            GameObject retry = Button(overObj, "RetryButton", "Retry", over, "Retry");
            // Retry, Share and Back grow from zero scale over 0.3, 0.4 and 0.5 s, so they finish
            // one after another when started together.
            over.button1Animation = Tween(retry, Vector3.zero, Vector3.one, 0.3f);
            GameObject share = Button(overObj, "ShareButton", "Share", over, "ShareToWeiXin");
            over.button2Animation = Tween(share, Vector3.zero, Vector3.one, 0.4f);
            GameObject back = Button(overObj, "BackButton", "Back", over, "GoBack");
            over.button3Animation = Tween(back, Vector3.zero, Vector3.one, 0.5f);
            // Besides its tween, the back button is stored on its own in backButton.
            over.backButton = back;
            Button(overObj, "SettingButton", "Settings", over, "GotoSetting");
            // This links the game-over panel to the unlock tip built above, which is not otherwise
            // referenced from the panel's hierarchy.
            over.itemModeUnlockTipController = unlock;

            // warning tip, upgrade success, loading
            GameObject warnObj = Obj("WarningTip", uiRoot, false);
            WarningTipController warning = warnObj.AddComponent<WarningTipController>();
            Label(warnObj, "Label", "Watch out!");
            GameObject upgradeObj = Obj("PropItemUpgradeSuccessPanel", uiRoot, false);
            PropItemUpgradeSuccessPanelController upgrade = upgradeObj.AddComponent<PropItemUpgradeSuccessPanelController>();
            Label(upgradeObj, "Label", "Upgrade succeeded");
            Button(upgradeObj, "OkButton", "OK", upgrade, "Hide");
            // The name ends in "Panel", so Show lists it among the panels whenever it is active.
            GameObject loading = Obj("LoadingPanel", uiRoot, false);
            loading.AddComponent<LoadingPanelController>();
            Label(loading, "Label", "Loading...");

            // joystick (takes input only when the stored setting chose it)
            GameObject joyObj = Obj("MoveJoystick", null);
            // Both components sit on a root object. Program's joy command drives EasyJoystick
            // through its static HostMove and HostRelease.
            joyObj.AddComponent<EasyJoystick>();
            joyObj.AddComponent<JoyStickController>();

            // The player is built after the HUD because prop mode needs the CurrentItemDisplayer
            // created there.
            GameObject player = BuildPlayer(survive, itemDisplayer);

            // GameManager comes last, so every object its fields point to already exists when they
            // are assigned.
            GameObject gmObj = Obj("GameManager", null);
            GameManager gm = gmObj.AddComponent<GameManager>();
            gm.isSurviveModel = survive;
            gm.guidePanelController = guide;
            gm.upradeSuccessPanelController = upgrade;
            gm.chargeConfirmPanelController = chargeConfirm;
            gm.backgrounMusicController = music;
            gm.player = player;
            gm.moveJoystick = joyObj;
            gm.warningTip = warning;
            gm.preparePanelController = prepare;
            gm.gameOverPanelController = over;
            gm.reviveAlertPanelController = revive;
            gm.pausePanelController = pause;
            gm.secondsLabel = seconds;
            gm.diamondsLabel = diamonds;
            gm.loadingPanel = loading;
            gm.cameraShake = shake;

            // prop mode: the round waits for the player's start button
            if (!survive) Button(uiRoot, "StartButton", "Start", gm, "StartCountDown");
        }

        // The player: tag "Player", trigger collider, animator, blink animations; in prop mode also the
        // prop effects, the weapon system with its fire ports (weapons 101/102 go to FirePort1), the bomb
        // attack end event and the hidden shield.
        public static GameObject BuildPlayer(bool survive, CurrentItemDisplayer itemDisplayer)
        {
            // A root object tagged "Player". Show reports it as an object with a screen position
            // rather than as a panel.
            GameObject go = Obj("Player", null);
            go.tag = "Player";
            go.AddComponent<SpriteRenderer>();
            CircleCollider2D col = go.AddComponent<CircleCollider2D>();
            // Trigger radii used in this file: player 0.25, enemy 0.3, shield 0.6.
            col.radius = 0.25f;
            col.isTrigger = true;
            Animator anim = go.AddComponent<Animator>();
            // The base controller is named "player". The bomb, gun and speed-up controllers are
            // stored on Player separately.
            anim.runtimeAnimatorController = new RuntimeAnimatorController("player");
            Player p = go.AddComponent<Player>();
            p.reviveAudioClip = Clip("revive");
            p.deadAudioClip = Clip("dead");
            p.bombAnimatorController = new RuntimeAnimatorController("player_bomb");
            p.gunAnimatorController = new RuntimeAnimatorController("player_gun");
            p.speedupAnimatorController = new RuntimeAnimatorController("player_speedup");
            go.AddComponent<PlayerNoHurtModeAnimation>();
            WillDisappearAnimation blink = go.AddComponent<WillDisappearAnimation>();
            // liveTime 2 s here, against 3 s for props and gems.
            blink.liveTime = 2f;
            if (!survive)
            {
                // An empty id list gives all five fire ports weapon id 0, because AddFirePorts
                // copies no ids into its zero-filled array.
                AddFirePorts(go, go.AddComponent<WeaponSystem>(), new int[0]);
                go.AddComponent<PlayerBombController>();
                // The shield is an inactive child, so it follows the player's transform. The
                // "Shield" tag is one of the tags Program's object search covers.
                GameObject shield = Obj("Shield", go, false);
                shield.tag = "Shield";
                shield.AddComponent<SpriteRenderer>();
                CircleCollider2D sc = shield.AddComponent<CircleCollider2D>();
                sc.radius = 0.6f;
                sc.isTrigger = true;
                shield.AddComponent<ShieldController>();
                // PropEffectController and Player reference each other: effects.player is set
                // here, and p.propEffectController a few lines below.
                PropEffectController effects = go.AddComponent<PropEffectController>();
                effects.player = p;
                effects.shield = shield;
                effects.currentItemDisplayer = itemDisplayer;
                p.propEffectController = effects;
            }
            return go;
        }

        // The charge scene: the pay buttons on PaymentController, its loading panel, the success tip
        // whose container tweens in and out, and the menu music object that lives across scenes.
        public static void BuildCharge()
        {
            // Each scene builds its own "UI Root"; the name does not carry over between scenes.
            GameObject uiRoot = Obj("UI Root", null);
            GameObject panel = Obj("ChargePanel", uiRoot);
            PaymentController pay = panel.AddComponent<PaymentController>();
            Label(panel, "Title", "Buy diamonds");
            // packs[i - 1] pairs with button i. Traced for i = 2: "Item2Button", caption "180
            // diamonds, 10 yuan", calling PayForItem2.
            string[] packs = { "30 diamonds, 2 yuan", "180 diamonds, 10 yuan", "380 diamonds, 20 yuan", "600 diamonds, 30 yuan" };
            for (int i = 1; i <= 4; i++)
                Button(panel, "Item" + i + "Button", packs[i - 1], pay, "PayForItem" + i);

            GameObject loading = Obj("LoadingPanel", uiRoot, false);
            // The loading panel starts inactive; only PaymentController holds its controller.
            pay.loadingController = loading.AddComponent<LoadingPanelController>();
            Label(loading, "Label", "Loading...");

            GameObject success = Obj("BuySuccessPanel", uiRoot, false);
            BuySuccessPanelController tip = success.AddComponent<BuySuccessPanelController>();
            GameObject container = Obj("Container", success);
            tip.container = container;
            tip.desscriptLabel = Label(container, "DescriptLabel", "");
            Sprite(container, "DiamondIcon", "diamond");
            tip.diamondLabel = Label(container, "DiamondLabel", "");
            // Appear and disappear are two TweenScale components on the same Container, both
            // disabled. Each onFinished calls a different method, so the tip can tell which tween
            // ended.
            TweenScale appear = Tween(container, new Vector3(0.1f, 0.1f, 1), Vector3.one, 0.3f);
            appear.onFinished.Add(new EventDelegate(tip, "OnAppearAnimationFinish"));
            TweenScale disappear = Tween(container, Vector3.one, new Vector3(0.1f, 0.1f, 1), 0.3f);
            disappear.onFinished.Add(new EventDelegate(tip, "OnDisappearAnimationFinish"));
            pay.buySuccessController = tip;

            GameObject bgm = Obj("BgMusic", null);
            // The prefab is loaded once here and handed over as a prefab field; it is not placed
            // in the scene by this line.
            bgm.AddComponent<BgMusicController>().bgMusicPrefab = Resources.Load(MusicPath) as GameObject;
        }

        // ------------------------------------------------------------------ prefabs

        // Each kind: collider tagged "enemy", Enemy, its walk behaviour, WeaponSystem with five fire ports
        // under "Weapons" (ids from the weapon table on the first ports), and "Character" with the Animator
        // and the attack end-event receiver the walk behaviours expect.
        public static GameObject BuildEnemy(string kind)
        {
            // A root tagged "enemy". Its trigger collider and Enemy component are on the root,
            // while the visuals are on the Character child.
            GameObject go = Obj(kind, null);
            go.tag = "enemy";
            CircleCollider2D col = go.AddComponent<CircleCollider2D>();
            col.radius = 0.3f;
            col.isTrigger = true;
            go.AddComponent<Enemy>();

            GameObject character = Obj("Character", go);
            character.AddComponent<SpriteRenderer>();
            // The controller name follows the kind, e.g. "enemy_Gunner".
            character.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("enemy_" + kind);

            // Ids fill the fire ports in order. Gunner's {202, 204, 205} go to ports 1 to 3, and
            // ports 4 and 5 get 0.
            int[] weapons;
            switch (kind)
            {
                case "Bomer":
                    go.AddComponent<BomerWalkBehaviour>(); // walks across, never fires
                    weapons = new int[0];
                    break;
                case "HumanBomb":
                    go.AddComponent<HumanBombWalkBehaviour>();
                    character.AddComponent<HumanBombCharacter>();
                    weapons = new[] { 210, 211, 212 };
                    break;
                case "Enemy10":
                    go.AddComponent<FoollyWalkBehaviour>();
                    character.AddComponent<ThrowCharacter>();
                    weapons = new[] { 206, 207 };
                    break;
                case "Gunner":
                    // Gunner and Laser set bulletsCount to 2 and Foolly to 5. Enemy10 keeps
                    // FoollyWalkBehaviour's own default.
                    go.AddComponent<FoollyWalkBehaviour>().bulletsCount = 2;
                    character.AddComponent<ThrowCharacter>();
                    weapons = new[] { 202, 204, 205 };
                    break;
                case "Laser":
                    go.AddComponent<FoollyWalkBehaviour>().bulletsCount = 2;
                    character.AddComponent<ThrowCharacter>();
                    weapons = new[] { 208, 209 };
                    break;
                default: // Foolly
                    go.AddComponent<FoollyWalkBehaviour>().bulletsCount = 5;
                    character.AddComponent<ThrowCharacter>();
                    weapons = new[] { 201, 203 };
                    break;
            }
            // WeaponSystem is added after the walk behaviour, so it is the last component on the
            // enemy root.
            AddFirePorts(go, go.AddComponent<WeaponSystem>(), weapons);
            return go;
        }

        // Five fire ports under a "Weapons" child, all wired (RemoveAllWeapons walks every port).
        static void AddFirePorts(GameObject owner, WeaponSystem ws, int[] weaponIds)
        {
            // All five ports sit beneath one "Weapons" child, so the hierarchy paths are
            // Weapons/FirePort1 to Weapons/FirePort5.
            GameObject weapons = Obj("Weapons", owner);
            FirePort[] ports = new FirePort[5];
            for (int i = 0; i < 5; i++)
            {
                GameObject portObj = Obj("FirePort" + (i + 1), weapons);
                ports[i] = portObj.AddComponent<FirePort>();
                // Port index i gets position value i + 1, so FirePort1 carries value 1.
                ports[i].position = (WeaponSystem.FirePortPosition)(i + 1);
            }
            ws.firePort1 = ports[0];
            ws.firePort2 = ports[1];
            ws.firePort3 = ports[2];
            ws.firePort4 = ports[3];
            ws.firePort5 = ports[4];
            // Array.Copy copies at most five ids, and the array is zero-filled otherwise.
            // HumanBomb's three ids leave ports 4 and 5 at 0, an empty list leaves all five at 0,
            // and ids past the fifth are dropped.
            int[] ids = new int[5];
            Array.Copy(weaponIds, ids, Math.Min(5, weaponIds.Length));
            ws.weaponIdAtFirePort1 = ids[0];
            ws.weaponIdAtFirePort2 = ids[1];
            ws.weaponIdAtFirePort3 = ids[2];
            ws.weaponIdAtFirePort4 = ids[3];
            ws.weaponIdAtFirePort5 = ids[4];
        }

        // Every BulletName of the weapon table, plus the second phase of TwoPhasesBullet.
        public static readonly string[] BulletNames = {
            "PlayerBullet", "PlayerBomb", "InstantBullet", "SeekerBullet", "CircleBullet", "TwoPhasesBullet",
            "TwoPhasesChildBullet", "GrenadeBullet", "BombBullet", "LaserBullet", "LaserBulletV2", "TimedBombBullet",
            "Bullet", "DamageOverTimeBullet" };

        /// <summary>
        /// Every case assigns bullet, so the two shared prefab loads at the end apply to all kinds.
        /// An unknown name falls to the default case, the mine.
        /// </summary>
        public static GameObject BuildBullet(string name)
        {
            GameObject go = Obj(name, null);
            go.AddComponent<SpriteRenderer>();
            Bullet bullet;
            switch (name)
            {
                // The player's shot reuses InstantBullet at speed 10 with isFromEnemy false. The
                // other kinds leave isFromEnemy as the component sets it.
                case "PlayerBullet":
                    bullet = go.AddComponent<InstantBullet>();
                    bullet.speed = 10f;
                    bullet.isFromEnemy = false;
                    Trigger(go, 0.1f);
                    break;
                case "PlayerBomb":
                {
                    // The player's bomb is thrown for 0.5 s, up to 2 units from the player, then
                    // explodes for 0.5 s with radius 1.5. The enemy BombBullet below sets only a
                    // radius of 1.
                    BombBullet b = go.AddComponent<BombBullet>();
                    b.isFromEnemy = false;
                    b.throwDuration = 0.5f;
                    b.bombDuration = 0.5f;
                    b.bombRadius = 1.5f;
                    b.fromPlayerThrowDistence = 2f;
                    bullet = b;
                    break;
                }
                case "InstantBullet":
                // The second phase of TwoPhasesBullet is built exactly like an enemy InstantBullet
                // at speed 4.
                case "TwoPhasesChildBullet":
                    bullet = go.AddComponent<InstantBullet>();
                    bullet.speed = 4f;
                    Trigger(go, 0.1f);
                    break;
                case "SeekerBullet":
                    bullet = go.AddComponent<SeekerBullet>();
                    bullet.speed = 3f;
                    Trigger(go, 0.1f);
                    break;
                case "CircleBullet":
                    bullet = go.AddComponent<CircleBullet>();
                    bullet.speed = 1.5f;
                    Trigger(go, 0.1f);
                    break;
                case "TwoPhasesBullet":
                {
                    TwoPhasesBullet b = go.AddComponent<TwoPhasesBullet>();
                    b.speed = 4f;
                    // This load runs inside the builder, so it relies on "TwoPhasesChildBullet"
                    // being in BulletNames and registered under BulletsPath.
                    b.phase2BulletPrefab = Resources.Load(BulletsPath + "TwoPhasesChildBullet") as GameObject;
                    b.fireExplodePrefab = Resources.Load(ExplosionPath) as GameObject;
                    Trigger(go, 0.12f);
                    bullet = b;
                    break;
                }
                case "GrenadeBullet":
                {
                    // GrenadeBullet and BombBullet get no trigger collider here, only a bomb
                    // radius of 1.
                    GrenadeBullet b = go.AddComponent<GrenadeBullet>();
                    b.bombRadius = 1f;
                    bullet = b;
                    break;
                }
                case "BombBullet":
                {
                    BombBullet b = go.AddComponent<BombBullet>();
                    b.bombRadius = 1f;
                    bullet = b;
                    break;
                }
                case "LaserBullet":
                {
                    // The LineRenderer is added before LaserBullet. The prepare colour is red at
                    // 0.3 alpha, and the full beam is opaque red.
                    go.AddComponent<LineRenderer>();
                    LaserBullet b = go.AddComponent<LaserBullet>();
                    b.prepareColor = new Color(1f, 0f, 0f, 0.3f);
                    b.color = Color.red;
                    b.minWidth = 0.1f;
                    bullet = b;
                    break;
                }
                case "LaserBulletV2":
                {
                    // The Animator and AnimatorStates are added before LaserBulletV2. Their states
                    // run charge first, then shoot, with the lengths at the same indices.
                    go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("laser_v2");
                    AnimatorStates states = go.AddComponent<AnimatorStates>();
                    states.states = new[] { LaserV2Charge, LaserV2Shoot };
                    states.lengths = new[] { LaserV2ChargeLength, LaserV2ShootLength };
                    bullet = go.AddComponent<LaserBulletV2>();
                    break;
                }
                case "TimedBombBullet":
                {
                    // Explodes 1.5 s after it is placed, with radius 1.2, and asks for a camera
                    // shake.
                    TimedBombBullet b = go.AddComponent<TimedBombBullet>();
                    b.radius = 1.2f;
                    b.delayTime = 1.5f;
                    b.needShakeCamera = true;
                    bullet = b;
                    break;
                }
                case "DamageOverTimeBullet":
                    bullet = go.AddComponent<DamageOverTimeBullet>();
                    Trigger(go, 0.4f);
                    // Removed by EffectLifetime 6 s after Start, with a 0.4 trigger.
                    go.AddComponent<EffectLifetime>().lifeTime = 6f;
                    break;
                default: // "Bullet": a mine that stays where it was laid
                    bullet = go.AddComponent<Bullet>();
                    Trigger(go, 0.2f);
                    go.AddComponent<EffectLifetime>().lifeTime = 6f;
                    break;
            }
            // Each bullet kind gets both effect prefabs, loaded each time a bullet prefab is
            // built.
            bullet.warningAreaPrefab = Resources.Load(WarningAreaPath) as GameObject;
            bullet.explotionPrefab = Resources.Load(ExplosionPath) as GameObject;
            return go;
        }

        /// <summary>
        /// The object is named after the type, e.g. "PropPrefab_shield", and tagged "Prop" so Show
        /// lists it as an object.
        /// </summary>
        public static GameObject BuildProp(string type)
        {
            GameObject go = Obj("PropPrefab_" + type, null);
            go.tag = "Prop";
            go.AddComponent<SpriteRenderer>();
            Trigger(go, 0.4f);
            PropController prop = go.AddComponent<PropController>();
            // lifeTime 10 on the controller, next to a blink component with liveTime 3.
            prop.lifeTime = 10f;
            prop.pickAudioClip = Clip("pick_prop");
            go.AddComponent<WillDisappearAnimation>().liveTime = 3f;
            return go;
        }

        /// <summary>
        /// Built like BuildProp, but with the "GemProp" tag, GemPropController and its own pick
        /// clip.
        /// </summary>
        public static GameObject BuildGemProp()
        {
            GameObject go = Obj("GemPropPrefab", null);
            go.tag = "GemProp";
            go.AddComponent<SpriteRenderer>();
            Trigger(go, 0.4f);
            GemPropController gem = go.AddComponent<GemPropController>();
            gem.lifeTime = 10f;
            gem.pickAudioClip = Clip("pick_gem");
            go.AddComponent<WillDisappearAnimation>().liveTime = 3f;
            return go;
        }

        public static GameObject BuildWarningArea()
        {
            GameObject go = Obj("WarningArea", null);
            go.AddComponent<SpriteRenderer>();
            // The warning marker's lifeTime is 1 s.
            go.AddComponent<WarningArea>().lifeTime = 1f;
            return go;
        }

        public static GameObject BuildExplosion()
        {
            GameObject go = Obj("Explosion", null);
            go.AddComponent<SpriteRenderer>();
            // Destroyed 0.5 s after its Start.
            go.AddComponent<EffectLifetime>().lifeTime = 0.5f;
            return go;
        }

        public static GameObject BuildMusic()
        {
            GameObject go = Obj("BgMusic", null);
            AudioSource source = go.AddComponent<AudioSource>();
            // The looping menu music clip, named "menu_music".
            source.clip = Clip("menu_music");
            source.loop = true;
            return go;
        }

        // ------------------------------------------------------------------ helpers

        static GameObject Obj(string name, GameObject parent, bool active = true)
        {
            // A null parent leaves the object at the root. Deactivating it also makes every child
            // inactive in the hierarchy, so FindActive and Show skip the whole subtree.
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.parent = parent.transform;
            if (!active) go.SetActive(false);
            return go;
        }

        static UILabel Label(GameObject parent, string name, string text)
        {
            // Labels are always created active; whether they show depends on their parent.
            UILabel label = Obj(name, parent).AddComponent<UILabel>();
            label.text = text;
            return label;
        }

        static UISprite Sprite(GameObject parent, string name, string spriteName)
        {
            // Show prints a sprite only when spriteName is non-empty, so an empty name like the
            // CurrentItem icon's stays out of its output.
            UISprite sprite = Obj(name, parent).AddComponent<UISprite>();
            sprite.spriteName = spriteName;
            return sprite;
        }

        // An NGUI button: its onClick plays the touch sound and calls target.method, as set in the inspector.
        static GameObject Button(GameObject parent, string name, string caption, MonoBehaviour target, string method)
        {
            GameObject go = Obj(name, parent);
            UIButton button = go.AddComponent<UIButton>();
            // The touch sound is added first, so it plays before the target method runs on each
            // click.
            button.onClick.Add(new EventDelegate(TouchSound(), "Play"));
            button.onClick.Add(new EventDelegate(target, method));
            if (caption != null) Label(go, "Label", caption);
            return go;
        }

        /// <summary>
        /// A static cache, kept across scene builds within one run.
        /// </summary>
        static GlobalAudioService touchSound;

        // The touch sound the first scene holds: its Awake keeps it across loads (DontDestroyOnLoad), so it
        // is built once and the buttons of every later scene reach the same one.
        public static GlobalAudioService TouchSound()
        {
            if (touchSound == null)
            {
                // Built as a root object, so no scene's hierarchy owns it.
                touchSound = Obj("GlobalAudioService", null).AddComponent<GlobalAudioService>();
                touchSound.uiTouchClip = Clip("ui_touch");
            }
            return touchSound;
        }

        // A scale tween that waits for PlayForward (scene tweens are saved disabled).
        static TweenScale Tween(GameObject go, Vector3 from, Vector3 to, float duration)
        {
            TweenScale tween = go.AddComponent<TweenScale>();
            tween.from = from;
            tween.to = to;
            tween.duration = duration;
            // Disabled so that adding the tween does not start it; it waits until code plays it.
            tween.enabled = false;
            return tween;
        }

        static void Trigger(GameObject go, float radius)
        {
            CircleCollider2D col = go.AddComponent<CircleCollider2D>();
            col.radius = radius;
            // Every prefab's trigger collider comes through here; the radius is the only value
            // that differs.
            col.isTrigger = true;
        }

        static AudioClip Clip(string name)
        {
            // Only the name varies; every clip here is built with the same 1f argument.
            return new AudioClip(name, 1f);
        }
    }

    // Unity's animator controller part that the engine stand-in leaves to the host: plays the
    // controller's entry state when enabled and moves on to the next state when one has played
    // (as the controller's exit-time transitions do).
    public class AnimatorStates : MonoBehaviour
    {
        /// <summary>
        /// states and lengths are parallel arrays: lengths[i] is how long states[i] plays before
        /// the next state.
        /// </summary>
        public string[] states = new string[0];
        public float[] lengths = new float[0];
        /// <summary>
        /// The position in states of the state expected to be playing.
        /// </summary>
        int index;

        /// <summary>
        /// Every enable restarts the sequence at the first state.
        /// </summary>
        void OnEnable()
        {
            index = 0;
            Animator anim = GetComponent<Animator>();
            if (anim != null && states.Length > 0) anim.Play(states[0]);
        }

        void Update()
        {
            Animator anim = GetComponent<Animator>();
            // Nothing happens without an Animator, once the last state is reached (index + 1
            // equals Length, so the last state is never left), or while the animator plays a state
            // other than the expected one.
            if (anim == null || index + 1 >= states.Length || anim.currentState != states[index]) return;
            // The 1e-5 margin covers float sums. Twenty-five steps of 0.02 s can add up to just
            // under 0.5, and the margin still lets the charge state end on that frame.
            if (anim.currentStateTime + 1e-5f >= lengths[index])
            {
                index++;
                // The index is raised before Play, so the next Update checks the new state against
                // its own length.
                anim.Play(states[index]);
            }
        }
    }

    // A one-shot effect (a particle system with its stop action "Destroy" in Unity): gone after lifeTime.
    public class EffectLifetime : MonoBehaviour
    {
        /// <summary>
        /// Defaults to 1 s; the prefab builders set 0.5 or 6.
        /// </summary>
        public float lifeTime = 1f;

        void Start()
        {
            // The delay runs from Start, not from when the component was added.
            Destroy(gameObject, lifeTime);
        }
    }
}
