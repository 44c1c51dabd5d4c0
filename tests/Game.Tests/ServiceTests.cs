// One test each for buying diamonds, sharing to WeChat, ads, the offer wall, the full-screen ad, the blacklist
// check, QQ, push tag and Twitter, the HTTP service plugins and the other payment services, each driven
// through the game's own code with the server stand-in behind http_proxy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DORVARA;
using DORVARA.AdSDK;
using DORVARA.Payment;
using DORVARA.Payment.Services;
using UnityEngine;
using Xunit;
using Device = Android.Device;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class ServiceTests
    {
        // ---- small helpers: first starts of src singletons, taps, what the device stand-ins kept

        internal static void SetStatic(Type type, string field, object value)
        {
            // Looks the field up by name among static fields, public or not, and writes it with a
            // null target. GetField returns null for a name it cannot find, so a misspelt or
            // renamed field fails here with a NullReferenceException rather than being skipped.
            type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
        }

        // The next PaymentController sets payment up again, as on a fresh start of the app.
        internal static void FirstStartOfPayment()
        {
            // Used before the charge scene loads and again in the finally of the payment services
            // test, so a payment set up in one test does not carry into the next.
            SetStatic(typeof(ApplicationSetup), "isInitialized", false);
        }

        // The ad SDK cache as a fresh start opens it, in this test's persistentDataPath.
        internal static void FreshAdCache()
        {
            // Replaces the static Cache with a new object, so the offer wall and full-screen ad
            // tests start from a cache built within their own test rather than one an earlier test
            // filled.
            SetStatic(typeof(DORVARACache), "Cache", new DORVARACache());
        }

        // AdsManager starts once per process; destroying its kept object lets it start again (its OnDestroy).
        internal static void FirstStartOfAds()
        {
            GameObject kept = GameObject.Find(Android.GDTService.ObjectName);
            // Find gives null when no ads object exists yet, and then there is nothing to tear
            // down.
            if (kept != null) {
                // Destroy only takes effect at the end of the frame, so the step below lets the
                // object actually go before the caller loads a scene that would start ads again.
                Object.Destroy(kept);
                Host.Step();
            }
        }

        // Steps frames while the in-process server answers (real time), until the condition holds.
        internal static bool Await(Func<bool> condition, double seconds = 10)
        {
            // The timeout runs on wall-clock time, not game time, because the answers come from
            // the in-process server and not from frames.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            // The condition is checked before any step, so a condition that already holds returns
            // true at once without stepping a frame.
            while (!condition()) {
                // A timeout returns false instead of throwing, so a caller can assert either
                // outcome. With seconds 0.5, Await(() => answers.Count > 3, 0.5) is false exactly
                // when no fourth answer comes within half a second.
                if (watch.Elapsed.TotalSeconds > seconds) return false;
                Host.Step();
                // A one-millisecond sleep between frames gives the server time to answer instead
                // of spinning.
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        internal static void Tap(GameObject button)
        {
            // SendMessage calls OnClick on every component of the button that has one, as a tap
            // would, but without any input event or hit test.
            button.SendMessage("OnClick");
        }

        internal static List<string> MtaEvents()
        {
            // Copies the list under its own lock, so the assertions read a fixed snapshot even
            // while the list may still grow.
            lock (Android.MtaService.Events) return Android.MtaService.Events.ToList();
        }

        internal static List<string> RecordRequests(Action body)
        {
            var lines = new List<string>();
            // Lines are added under a lock because the server may raise RequestLogged from its own
            // thread.
            Action<string> record = line => { lock (lines) lines.Add(line); };
            // The handler is attached only while body runs, so only the requests sent inside it
            // are recorded.
            World.Server.RequestLogged += record;
            try {
                body();
            } finally {
                // Detaching in finally keeps a failed assertion inside body from leaving the
                // handler on the shared server for later tests.
                World.Server.RequestLogged -= record;
            }
            lock (lines) return lines.ToList();
        }

        // ---- 10. Buy diamonds

        [Fact]
        public void BuyDiamonds_UnpaidReportsErrorAndClosesLoading_TestPaidCreditsThePack()
        {
            World.Fresh();
            // Payment must count as not yet set up before the charge scene loads, so the
            // PaymentController there sets it up again.
            FirstStartOfPayment();
            Application.LoadLevel(Play.Scenes.Charge);
            Host.Step();
            PaymentController pay = World.Get<PaymentController>("ChargePanel");
            GameObject loading = pay.loadingController.gameObject, tip = pay.buySuccessController.gameObject;

            // The first purchase is answered as unpaid. The loading view shows at once, is gone
            // within two frames, no diamonds or charge are recorded, and an error with the unpaid
            // code is reported.
            Tap(World.Find("Item1Button"));
            Assert.True(loading.activeSelf);
            Host.Step(2);
            Assert.False(loading.activeSelf);
            Assert.False(tip.activeSelf);
            Assert.Equal(0, UserDataManager.Instance.GetDiamonds());
            Assert.False(UserDataManager.Instance.HasCharged());
            Assert.Contains("reportError buy diamond error:" + Android.TencentOfflineUnipayService.UnpaidCode, MtaEvents());

            // Only the purchase after this line is answered as paid.
            Android.TencentOfflineUnipayService.AnswerPaidForTest(true);
            Tap(World.Find("Item2Button"));
            // The native pay call carries the offer id, the item code 002 and the pay company,
            // separated by single spaces.
            Assert.True(World.Logged("Unity_tencenterOfflinePay " + ProjectConfig.TencentOfflinePayOfferId + " 002 " + Device.PayCompany));
            Host.Step(2);
            Assert.False(loading.activeSelf);
            // Pack two credits 180 diamonds, and both the description and diamond labels of the
            // success tip show the amount.
            Assert.Equal(180, UserDataManager.Instance.GetDiamonds());
            Assert.True(tip.activeSelf);
            Assert.Equal("获得180宝石", pay.buySuccessController.desscriptLabel.text);
            Assert.Equal("180", pay.buySuccessController.diamondLabel.text);
            Assert.True(UserDataManager.Instance.HasCharged());
            // The tip hides itself within three seconds.
            Assert.True(World.StepUntil(() => !tip.activeSelf, 3));
        }

        // ---- 11. Share to WeChat

        [Fact]
        public void WeChatShare_ResultWithRankLink_FriendAndScreenshot_CallbackOnce()
        {
            World.Fresh();
            // The best score is set before the scene loads so the share link carries time=12.5.
            UserDataManager.Instance.SetBestScore(12.5f);
            Application.LoadLevel(Play.Scenes.SurviveGame);
            Host.Step();
            GameOverPanelController over = GameManager.Instance.gameOverPanelController;
            GameManager.Instance.ShowGameOver();
            // The rank label reads "--" until the server's rank arrives, so the share waits for
            // the real rank.
            Assert.True(Await(() => over.rankLabel.text != "--", 10));

            Tap(World.Find("ShareButton"));
            Assert.Equal("circle", Android.WeixinService.LastTarget);
            // The link must hold the mode, time, rank and rate. The rank group must match the
            // label, and the rate group must reappear in the title.
            Match link = Regex.Match(Android.WeixinService.LastUrl, @"^http://share\.example/biu/\?m=survival&time=12\.5&rank=(\d+)&rate=(\d+)%25$");
            Assert.True(link.Success, Android.WeixinService.LastUrl);
            Assert.Equal(over.rankLabel.text, link.Groups[1].Value);
            Assert.Equal("我在枪林弹雨中撑了12.5s，超越了" + link.Groups[2].Value + "%的战友", Android.WeixinService.LastTitle);
            Host.Step();
            // The success event is tracked only after a frame has passed.
            Assert.Contains("trackCustomEvent ShareToWXSuccess", MtaEvents());

            int succeeded = 0;
            WeiXinService.SendMessageToFriend("Biu", "icon.png", "come play", "3", "http://share.example/biu/", () => succeeded++, e => { });
            Assert.True(World.Logged("sendMessage friend \"Biu\" icon.png \"come play\" level3.png http://share.example/biu/"));
            Host.Step();
            // The friend-share success callback runs once, after one frame.
            Assert.Equal(1, succeeded);
            // A later success message from the native side must not run the same callback a second
            // time.
            Host.UnitySendMessage(Android.WeixinService.ObjectName, "WeixinShareSuccess", "");
            Host.Step();
            Assert.Equal(1, succeeded);

            WeiXinService.SendScreenShotToCircle();
            // The screenshot is written to persistentDataPath first, so the image path is polled
            // for up to two seconds before it reaches the share.
            Assert.True(World.StepUntil(() => Android.WeixinService.LastImage == Path.Combine(Host.PersistentDataPath, "screenshot.png"), 2));
            Assert.Equal("circle", Android.WeixinService.LastTarget);
            Assert.True(File.Exists(Android.WeixinService.LastImage));
        }

        // ---- 12. Ads

        [Fact]
        public void Ads_ServerAnswerTurnsAdsOn_BannerAndInterstitialAtGameOver_Callbacks()
        {
            World.Fresh();
            // Ads start only once per process, so they must be torn down before the scene load
            // starts them again.
            FirstStartOfAds();
            List<string> requests = RecordRequests(() => {
                Application.LoadLevel(Play.Scenes.SurviveGame);
                // the offline pay build starts with ads stopped until the server's answer
                AdsManager.ShowBannerAds();
                // A banner asked for before the server has answered is not shown.
                Assert.False(World.Logged("[GDTService] Unity_showBanner"));
                // A logged line containing "channel" marks the server's answer, and only after it
                // may ads run.
                Assert.True(Await(() => World.Logged("\"channel\":")));
                Host.Step();
            });
            // no interstitial is up (one an earlier round left open is closed by the user)
            Host.UnitySendMessage(Android.GDTService.ObjectName, "AdsCloseMessage", AdsManager.interstitialType);
            Host.Step();
            Assert.False(GameAdsManager.isShowingAds);
            // The ad switch request carries the OS, pay company, bundle id and locale in its
            // query.
            Assert.Contains(requests, l => l.Contains("/adblock/?os_name=android&platform=" + Device.PayCompany + "&app_id=" + Config.GetBundleId() + "&locale=cn"));

            GameManager.Instance.ShowGameOver();
            // Game over shows a banner at position 0,0 and an interstitial. isShowingAds stays
            // true until the close message for the interstitial type arrives.
            Assert.True(World.Logged("[GDTService] Unity_showBannerWithPosition 0,0"));
            Assert.True(World.Logged("[GDTService] Unity_showInterstitialAd"));
            Host.Step();
            Assert.True(GameAdsManager.isShowingAds);
            Host.UnitySendMessage(Android.GDTService.ObjectName, "AdsCloseMessage", AdsManager.interstitialType);
            Host.Step();
            Assert.False(GameAdsManager.isShowingAds);

            // Leaving the result screen closes the banner, and the device side no longer shows
            // one.
            Tap(World.Find("BackButton"));
            Assert.True(World.Logged("[GDTService] Unity_closeBanner"));
            Assert.False(Android.GDTService.BannerShown);
        }

        [Fact]
        public void Ads_ServerChannelOffKeepsAdsStopped()
        {
            World.Fresh();
            FirstStartOfAds();
            // The server answers with gdt set to 0. The finally below sets it back to 1 so later
            // tests still see ads turned on.
            World.Server.Data["channel"] = new System.Text.Json.Nodes.JsonObject { ["gdt"] = 0 };
            try {
                GameAdsManager.Init();
                // Waiting for the logged answer makes sure the banner call below runs after the
                // switch has been read.
                Assert.True(Await(() => World.Logged("\"channel\":{\"gdt\":0}")));
                Host.Step();
                AdsManager.ShowBannerAds();
                Assert.False(World.Logged("[GDTService] Unity_showBanner"));
            } finally {
                World.Server.Data["channel"] = new System.Text.Json.Nodes.JsonObject { ["gdt"] = 1 };
            }
        }

        // ---- 13. Offer wall

        static List<DORVARAAdsItem> Rows()
        {
            var rows = new List<DORVARAAdsItem>();
            // Rows keeps the children order of the list, so index 0 is the first row shown.
            foreach (Transform t in GameCenterPanelController.instance.adsList.transform) rows.Add(t.GetComponent<DORVARAAdsItem>());
            return rows;
        }

        static string Caption(DORVARAAdsItem row)
        {
            // The caption is the first UILabel under the row's button.
            return row.button.GetComponentInChildren<UILabel>().text;
        }

        static void VisitOfferWall()
        {
            Application.LoadLevel(Play.OfferWallScene.SceneName);
            Host.Step();
            // The loading panel is up right after the load and stays until the list and icons are
            // ready.
            Assert.True(GameCenterPanelController.instance.loadingPanel.activeSelf);
            // Waits up to twenty seconds for the panel to hide, exactly two rows, and an icon
            // texture on every row.
            Assert.True(Await(() => !GameCenterPanelController.instance.loadingPanel.activeSelf && Rows().Count == 2
                && Rows().All(r => r.spriteIcon.mainTexture != null), 20));
        }

        [Fact]
        public void OfferWall_MissionRowsWithCachedIcons_DownloadAndClaimGemsOnce()
        {
            World.Fresh();
            FreshAdCache();
            // Marking the second app as installed turns its row from a download into a reward
            // claim.
            Device.InstalledPackages.Add("com.example.tilematch");
            VisitOfferWall();
            DORVARAAdsItem star = Rows()[0], tile = Rows()[1];
            Assert.Equal("Star Hop", star.labelTitle.text);
            Assert.Equal("安装“Star Hop”，奖励:宝石x24", star.labelDesc.text);
            Assert.Equal("立即下载", Caption(star));
            Assert.Equal("领取奖励", Caption(tile));
            // The first row's icon is written to persistentDataPath under a name built from its
            // package.
            Assert.True(File.Exists(Path.Combine(Host.PersistentDataPath, "ad_b_com.example.starhop_icon.png")));

            // Tapping download changes the caption and disables the button, so it cannot start a
            // second download.
            Tap(star.button.gameObject);
            Assert.Equal("下载中", Caption(star));
            Assert.False(star.button.isEnabled);
            Assert.True(World.Logged("[AdDownLoader] startDownload http://ads-center.example/download/starhop.apk"));

            // A claim shows the loading panel until the server answers. It credits 32 diamonds and
            // marks the row as claimed.
            Tap(tile.button.gameObject);
            Assert.True(GameCenterPanelController.instance.loadingPanel.activeSelf);
            Assert.True(Await(() => !GameCenterPanelController.instance.loadingPanel.activeSelf, 10));
            Assert.Equal("已领取", Caption(tile));
            Assert.Equal(32, UserDataManager.Instance.GetDiamonds());
            // Tapping a claimed row sends nothing, so no loading panel appears.
            Tap(tile.button.gameObject);
            Assert.False(GameCenterPanelController.instance.loadingPanel.activeSelf);

            // a second visit: icons come from the cache, and claiming again gives nothing
            List<string> requests = RecordRequests(VisitOfferWall);
            // No request under /static/apps/ shows that both icons came from the cache.
            Assert.DoesNotContain(requests, l => l.Contains("/static/apps/"));
            tile = Rows()[1];
            Tap(tile.button.gameObject);
            Assert.True(Await(() => !GameCenterPanelController.instance.loadingPanel.activeSelf, 10));
            // A second claim for the same app is refused: the button stays enabled, the caption
            // returns to claim, and diamonds stay at 32.
            Assert.True(tile.button.isEnabled);
            Assert.Equal("领取奖励", Caption(tile));
            Assert.Equal(32, UserDataManager.Instance.GetDiamonds());
            // Waits for the download started earlier to report before the test ends.
            Assert.True(Await(() => World.Logged("[AdDownLoader] download")));
        }

        // ---- 14. Full-screen ad

        [Fact]
        public void FullScreenAd_FromServer_ShowOnNotification_TapCloseRotate()
        {
            World.Fresh();
            FreshAdCache();
            Application.LoadLevel(Play.OfferWallScene.SceneName);
            AdShowController view = World.Get<AdShowController>("AdShow");
            Host.Step();
            // The full-screen ad view starts hidden until a notification asks for it.
            Assert.False(view.gameObject.activeSelf);

            Screen.dpi = 100; // 1280x720 at 100 dpi: 14.7 inches, past 6 the tall picture is fetched
            List<BigAdInfo> ads = null;
            List<string> requests = RecordRequests(() => {
                AdSDK.Instance.InitTableScreenAd(list => ads = list, msg => { });
                // Waits until the list has arrived and every ad's image is in the image cache.
                Assert.True(Await(() => ads != null && ads.All(a => DORVARAImageFileService.imgExists(a.AdImageCacheName)), 20));
            });
            // Ads keep the server's order, and that order decides which one a tap downloads.
            Assert.Equal(new[] { "Kart Dash", "Tile Match" }, ads.Select(a => a.AdName));
            Assert.Contains(requests, l => l.Contains("/static/big_ads/1/2.jpg"));

            // Posting the notification shows the view at once with a sprite loaded from the cached
            // image.
            NotificationCenter.DefaultCenter.PostNotification(null, NotificationManager.Notification_ShowTableScreenAd);
            Assert.True(view.gameObject.activeSelf);
            Assert.NotNull(view.adImage.GetComponent<SpriteRenderer>().sprite);

            // A tap in the middle starts the current ad's download and moves the index to 1, while
            // the view stays open.
            Host.Click(Screen.width / 2f, Screen.height / 2f);
            Host.Step();
            Assert.True(World.Logged("[AdDownLoader] startDownload http://ads-center.example/download/kartdash.apk"));
            Assert.Equal(1, BigAdInfoData.Inctance.CurrentAdIndex);
            Assert.True(view.gameObject.activeSelf);

            // A tap near the top-right corner closes the view. With two ads loaded, the index
            // reads 0 afterwards.
            Host.Click(Screen.width - 30, 60);
            Host.Step();
            Assert.False(view.gameObject.activeSelf);
            Assert.Equal(0, BigAdInfoData.Inctance.CurrentAdIndex);
            Assert.True(Await(() => World.Logged("[AdDownLoader] download")));
        }

        // ---- 15. Blacklist check

        [Fact]
        public void BlacklistCheck_ServerSaysNotListed_UnreadableAnswerCountsAsListed()
        {
            World.Fresh();
            // The SDK must be set up with bundle id, version, locale, server name and key before
            // the blacklist check.
            AdSDK.Instance.InitAdSDK(Config.GetBundleId(), Config.ShortVersion(), Config.Locale, Config.AdSdkServerName, Config.AdSdkEncryptKey);
            // A nullable flag tells "no answer yet" apart from an answer of false.
            bool? listed = null;
            List<string> requests = RecordRequests(() => {
                AdSDK.Instance.CheckWhetherInBlackList(b => listed = b, msg => { });
                Assert.True(Await(() => listed.HasValue, 10));
            });
            Assert.False(listed.Value);
            // The check sends the app id, version 1.0.5 and OS in its query.
            Assert.Contains(requests, l => l.Contains("/ad/is_in_blacklist/?current_app_id=" + Config.GetBundleId() + "&current_app_version=1.0.5&os_name=android"));

            // a picture instead of JSON
            listed = null;
            // A service pointed at an image path gets an answer that is not JSON, and such an
            // answer is reported as listed.
            new AdPromotionService(Config.AdSdkServerName + "/static/x.png?", Config.AdSdkEncryptKey)
                .WhetherInBlackList(b => listed = b, msg => { }, Config.GetBundleId(), "1.0.5", "android");
            Assert.True(Await(() => listed.HasValue, 10));
            Assert.True(listed.Value);
        }

        // ---- 16. QQ

        [Fact]
        public void QQ_LoginFriendRankAndQZoneScreenshotShare()
        {
            World.Fresh();
            QQRank rank = null;
            QQService.GetFriendRank("uuid-qq", "1234", r => rank = r, msg => { });
            Assert.True(Await(() => rank != null, 10));
            // Asking for the friend rank logs in on the way.
            Assert.True(QQService.HasLogin());
            QQRankItem me = rank.myRankItem;
            List<QQRankItem> all = rank.rankList.Cast<QQRankItem>().ToList();
            Assert.True(me.IsMe);
            Assert.Equal("TEST_OPENID", me.openId);
            Assert.Equal(1234m, me.golds);
            Assert.Equal("QQ player TEST_O", me.nickName);
            Assert.Contains(me, all);
            // My rank is one more than the number of friends with more golds. For example, two
            // friends above 1234 give rank 3.
            Assert.Equal(1 + all.Count(i => i.golds > me.golds), me.rank);

            int shared = 0;
            QQService.ShareScreenShotToQZone("My best", "12.5s", msg => shared++, msg => { });
            // The QZone share callback arrives within two seconds, after the screenshot path,
            // title, text and link are passed to the native call.
            Assert.True(World.StepUntil(() => shared == 1, 2));
            Assert.True(World.Logged("Unity_shareToQzone " + Path.Combine(Host.PersistentDataPath, "screenshot.png")
                + " \"My best\" \"12.5s\" http://share.example/biu/?a=qzone"));
            // A later success message from the native side does not call the share callback again.
            Host.UnitySendMessage(Android.TencentService.ObjectName, "ShareToZoneSuccess", "{\"ret\":0}");
            Host.Step();
            Assert.Equal(1, shared);
        }

        // ---- 17. Push tag and Twitter share

        [Fact]
        public void PushTagAndTwitterShare_PendingShareSentAfterLogin_ResultCallbacks()
        {
            World.Fresh();
            DORVARA.XinGeService.SetTag("level_3");
            // The tag reaches the device side as the only tag.
            Assert.Equal(new[] { "level_3" }, Android.XinGeService.Tags);

            int posted = 0;
            string failed = null;
            DORVARA.TwitterService.SendShare("I made 12.5s", "icon.png", () => posted++, e => failed = e);
            // Sending while signed out stores the share as pending, with its title, until sign-in.
            Assert.Equal(DORVARA.TwitterService.ShareType.Normal, DORVARA.TwitterService.shareType);
            Assert.Equal("I made 12.5s", DORVARA.TwitterService.postScreenShotOnLoginTitle);
            Assert.True(World.StepUntil(() => posted == 1, 1));
            Assert.True(Device.TwitterSignedIn);
            // After sign-in the pending share is posted once, and both its type and its image name
            // are cleared.
            Assert.Equal(DORVARA.TwitterService.ShareType.None, DORVARA.TwitterService.shareType);
            Assert.Null(DORVARA.TwitterService.postNormalImageName);
            Assert.True(World.Logged("Unity_postImage \"I made 12.5s\" icon.png"));

            string missing = Path.Combine(Host.PersistentDataPath, "missing.png");
            // A path to a file that does not exist ends in the failure callback with the path in
            // its message, and posted stays at 1.
            DORVARA.TwitterService.SendShare("again", missing, () => posted++, e => failed = e);
            Assert.True(World.StepUntil(() => failed != null, 1));
            Assert.Equal("image not found: " + missing, failed);
            Assert.Equal(1, posted);
        }

        // ---- 18. HTTP service plugins

        [Fact]
        public void HttpPlugins_RequestLogAndMockAnsweringFromItsConfig()
        {
            World.Fresh();
            // the mock plugin reads the shipped <dataPath>/DorvaraLib/XCMockConfig.mockjson once per process
            SetStatic(typeof(HttpMockPlugin).GetNestedType("Mocker", BindingFlags.NonPublic), "instance", null);
            var query = new Dictionary<string, string> { { "os_name", "android" } };

            string mocked = null;
            var service = new HttpService();
            service.RegisterPlugin(new HttpMockPlugin());
            service.Request("http://ads-center.example/adblock/", query, r => mocked = r.Text);
            // A mocked answer is delivered within the Request call itself, with no frame stepped.
            Assert.Equal("{\"code\":0,\"channel\":{\"gdt\":1}}", mocked);
            Assert.True(World.Logged("Mocking:http://ads-center.example/adblock/?os_name=android"));
            Assert.True(World.Logged("[Log] GET http://ads-center.example/adblock/?os_name=android"));
            Assert.True(World.Logged("[Log] params:{\"os_name\":\"android\"}"));

            string live = null;
            service = new HttpService();
            service.RegisterPlugin(new HttpMockPlugin());
            service.Request("http://ads-center.example/app/list/", query, r => live = r.Text);
            // A URL the config does not list gets no answer within the call; it goes out through
            // the HTTP loader and arrives later.
            Assert.Null(live);
            Assert.True(Await(() => live != null, 10));
            Assert.Contains("com.example.starhop", live);
            Assert.True(World.Logged("[Log] HttpLoader:DORVARA.UniWebHttpLoader"));
            Assert.True(World.Logged("[Log] " + live));

            // one service, a mocked request then two at once: each caller gets its own answer, once
            var answers = new List<string>();
            service.Request("http://ads-center.example/adblock/", query, r => answers.Add("mock " + r.Text));
            service.Request("http://ads-center.example/app/list/", query, r => answers.Add("list " + r.Text));
            service.Request("http://ads-center.example/ad/is_in_blacklist/", query, r => answers.Add("black " + r.Text));
            // Three requests on one service each answer once. Answers arrive in no fixed order, so
            // their prefixes are sorted before comparing.
            Assert.True(Await(() => answers.Count >= 3, 10));
            Assert.False(Await(() => answers.Count > 3, 0.5));
            Assert.Equal(new[] { "black", "list", "mock" }, answers.Select(a => a.Split(' ')[0]).OrderBy(a => a));
            Assert.Contains("com.example.starhop", answers.Single(a => a.StartsWith("list")));

            // without a mock config the plugin mocks nothing and the request is sent
            Host.DataPath = Host.PersistentDataPath;
            SetStatic(typeof(HttpMockPlugin).GetNestedType("Mocker", BindingFlags.NonPublic), "instance", null);
            live = null;
            service.Request("http://ads-center.example/adblock/", query, r => live = r.Text);
            Assert.Null(live);
            Assert.True(Await(() => live != null, 10));
            // Cleared again so the next reader builds the mocker anew.
            SetStatic(typeof(HttpMockPlugin).GetNestedType("Mocker", BindingFlags.NonPublic), "instance", null);
        }

        // ---- 23. Config facade and the other payment services

        [Fact]
        public void OtherPaymentServices_ConfigValuesReachTheBilling_TestPaidAnswers()
        {
            World.Fresh();
            try {
                // online Tencent pay, set up as PaymentController does when offline pay is off
                PaymentManager.Initialize(new PaymentConfig(), new TencentPayService(Config.GetChannel(), UserDataManager.Instance.UUID, Config.ShortVersion()));
                Item bought = null;
                Android.TencentUnipayService.AnswerPaidForTest(true);
                PaymentManager.Instance.BuyItem(PaymentConfig.ItemId2, it => bought = it, e => { });
                // The logged call carries the item text, code 2, price 30, amount 550, pay
                // company, UUID and version in that order.
                Assert.True(World.Logged("Unity_tencenterPay 宝石x550套餐*购买550宝石 2 30 550 " + Device.PayCompany + " "
                    + UserDataManager.Instance.UUID + " 1.0.5"));
                Host.Step();
                Assert.Equal(550, bought.Amount);

                // the app store on the Soomla store
                PaymentManager.Initialize(new PaymentConfig(), new AppStorePayService());
                Host.Step();
                int before = Soomla.StoreInventory.GetItemBalance("currency_diamond");
                Soomla.StoreController.AnswerPaidForTest(true);
                bought = null;
                PaymentManager.Instance.BuyItem(PaymentConfig.ItemId3, it => bought = it, e => { });
                Assert.True(World.StepUntil(() => bought != null, 1));
                Assert.Equal(1500, bought.Amount);
                // A paid store purchase adds 1500 to the diamond currency balance.
                Assert.Equal(before + 1500, Soomla.StoreInventory.GetItemBalance("currency_diamond"));

                // the store's own handlers outlive a purchase: a later unpaid one reaches them and its caller once
                Soomla.StoreController.AnswerPaidForTest(false);
                var failures = new List<string>();
                PaymentManager.Instance.BuyItem(PaymentConfig.ItemId3, it => { }, failures.Add);
                Assert.True(World.StepUntil(() => failures.Count > 0, 1));
                // The extra frame checks that the cancel reaches the caller once and is not
                // repeated.
                Host.Step();
                Assert.Equal(new[] { "MarketPurchaseCancelled" }, failures);
                Assert.True(World.Logged("onMarketPurchaseCancelled"));
            } finally {
                // Resetting the paid answer and the payment setup in finally keeps them from
                // reaching later tests even when an assertion fails.
                Soomla.StoreController.AnswerPaidForTest(false);
                FirstStartOfPayment();
            }
        }
    }
}
