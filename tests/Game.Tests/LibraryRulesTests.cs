// The rules and branches the service jobs rest on: notification delivery, URL escaping, the cipher and MD5,
// the ad SDK's parsing of server-shaped JSON, the adblock answer, the full-screen ad rotation, the ad cache
// on disk, payment with an unknown id and the billing stand-ins answering unpaid (the purchase rule).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DORVARA;
using DORVARA.AdSDK;
using DORVARA.Payment;
using DORVARA.Payment.Services;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // An observer that counts the notifications named after its methods.
    public class RulesObserver : MonoBehaviour
    {
        public int pings, pongs;
        void RulesPing() { pings++; }
        void RulesPong() { pongs++; }
    }

    // A payment service that only records what it was asked to sell.
    class RecordingPayService : IPaymentService
    {
        public readonly List<string> Bought = new List<string>();
        public void Initialize(IItemConfig config) { }
        public void BuyItem(Item item, Action<Item> succ, Action<string> fail) { Bought.Add(item.ItemId); }
    }

    public class LibraryRulesTests
    {
        [Fact]
        public void NotificationCenter_DeliversToObserversOfThatName_InactiveToo_DestroyedSkipped()
        {
            World.Fresh();
            RulesObserver active = new GameObject("a").AddComponent<RulesObserver>();
            RulesObserver hidden = new GameObject("b").AddComponent<RulesObserver>();
            RulesObserver other = new GameObject("c").AddComponent<RulesObserver>();
            RulesObserver gone = new GameObject("d").AddComponent<RulesObserver>();
            hidden.gameObject.SetActive(false);
            NotificationCenter center = NotificationCenter.DefaultCenter;
            center.AddObserver(active, "RulesPing");
            center.AddObserver(active, "RulesPing");
            center.AddObserver(hidden, "RulesPing");
            center.AddObserver(gone, "RulesPing");
            center.AddObserver(other, "RulesPong");
            Object.Destroy(gone.gameObject);
            Host.Step();

            center.PostNotification(null, "RulesPing");
            Assert.Equal(1, active.pings);
            Assert.Equal(1, hidden.pings);
            Assert.Equal(0, gone.pings);
            Assert.Equal(0, other.pings + other.pongs + active.pongs);
            center.PostNotification(null, "RulesNobodyListens");
        }

        [Fact]
        public void HttpRequest_FinalUrl_EscapesGetParametersOnly()
        {
            var parameters = new Dictionary<string, string> { { "a b", "1 2" }, { "q", "x&y=z/ü+" } };
            var request = new HttpRequest { Url = "http://ads-center.example/x/", Paramters = parameters, Method = "get" };
            Assert.Equal("http://ads-center.example/x/?a%20b=1%202&q=x%26y%3Dz%2F%C3%BC%2B", request.FinalUrl);
            request.Method = HttpRequest.POST;
            Assert.Equal("http://ads-center.example/x/", request.FinalUrl);
            request.Method = HttpRequest.GET;
            request.Paramters = null;
            Assert.Equal("http://ads-center.example/x/", request.FinalUrl);
        }

        [Theory]
        [InlineData("YOUR_AD_SDK_ENCRYPT_KEY")]
        [InlineData("")]
        public void Cipher_RoundTripsAndTakesRandomIv_WrongKeyFails(string key)
        {
            string text = "{\"device_id\":\"d\",\"installed_app_ids\":\"a,b\",\"desc\":\"宝石x24\"}";
            string once = DORVARAUtils.EncryptToBase64(text, key), twice = DORVARAUtils.EncryptToBase64(text, key);
            Assert.NotEqual(once, twice);
            Assert.Equal(text, DORVARAUtils.DecryptFromBase64(once, key));
            Assert.Equal(text, DORVARAUtils.DecryptFromBase64(twice, key));
            string wrong;
            try {
                wrong = DORVARAUtils.DecryptFromBase64(once, key + "x");
            } catch (System.Security.Cryptography.CryptographicException) {
                wrong = null;
            }
            Assert.NotEqual(text, wrong);
        }

        [Fact]
        public void Md5_KnownVectors()
        {
            Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", DORVARAUtils.GetMD5(""));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", DORVARAUtils.GetMD5("abc"));
            Assert.Equal("9e107d9d372bb6826bd81d3542a419d6", DORVARAUtils.GetMD5("The quick brown fox jumps over the lazy dog"));
        }

        [Fact]
        public void AdMissionAndReward_ParseServerShapedJson_MissingKeyThrows()
        {
            string json = "{\"app_id\":\"com.example.starhop\",\"app_name\":\"Star Hop\",\"pic_url_prefix\":\"/static/apps/starhop/\","
                + "\"download_url\":\"http://ads-center.example/d.apk\",\"draw_status\":1,"
                + "\"reward\":{\"desc\":\"Install\",\"silver\":3,\"gold\":1.5,\"additional_data\":{\"k\":\"v\"}}}";
            var data = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
            var mission = new AdMission(data, "http://ads-center.example");
            Assert.Equal("com.example.starhop", mission.appId);
            Assert.Equal("ad_b_com.example.starhop_icon.png", mission.appIcon);
            Assert.Equal("http://ads-center.example/static/apps/starhop/0.png", mission.appIconUrl);
            Assert.Equal("http://ads-center.example/d.apk", mission.downLoadURL);
            Assert.Equal(1, mission.drawStatus);
            Assert.Equal("Install", mission.reward.description);
            Assert.Equal(3f, mission.reward.silver);
            Assert.Equal(1.5f, mission.reward.gold);
            Assert.Equal("v", ((Dictionary<string, object>)mission.reward.additionalData)["k"]);

            data.Remove("draw_status");
            Assert.Throws<KeyNotFoundException>(() => new AdMission(data, ""));
            ((Dictionary<string, object>)data["reward"]).Remove("gold");
            Assert.Throws<KeyNotFoundException>(() => new AdReward((Dictionary<string, object>)data["reward"]));
        }

        [Fact]
        public void BigAdService_ReadsEveryField_BigScreenFetchesTheTallPicture()
        {
            World.Fresh();
            ServiceTests.FreshAdCache();
            Screen.dpi = 100; // 1280x720 at 100 dpi: 14.7 inches
            AdSDK.Instance.InitAdSDK(Config.GetBundleId(), Config.ShortVersion(), Config.Locale, Config.AdSdkServerName, Config.AdSdkEncryptKey);
            List<BigAdInfo> ads = null;
            List<string> requests = ServiceTests.RecordRequests(() => {
                AdSDK.Instance.InitTableScreenAd(list => ads = list, msg => { });
                Assert.True(ServiceTests.Await(() => ads != null && DORVARAImageFileService.imgExists(ads[1].AdImageCacheName)));
            });
            BigAdInfo first = ads[0];
            Assert.Equal(new[] { "1", "2" }, ads.Select(a => a.Identifier));
            Assert.Equal("Kart Dash", first.AdName);
            Assert.Equal("Race your friends", first.AdDesc);
            Assert.Equal("/static/big_ads/1/", first.AdImageUrl);
            Assert.Equal("http://ads-center.example/download/kartdash.apk", first.ADJumpUrl);
            Assert.Equal("2.jpg", first.AdImageName);
            Assert.Equal(DORVARAUtils.GetMD5("big_ad_image_name_2.jpg1") + ".jpg", first.AdImageCacheName);
            Assert.Contains(requests, l => l.Contains("/static/big_ads/1/2.jpg"));
            Assert.Same(ads, BigAdInfoData.Inctance.BigAsInfoList);
        }

        // AdsManager reads the /adblock/ answer in its request callback; the server stand-in always answers
        // gdt 1, so the other answers are handed to that callback directly (found by its HttpResponse parameter).
        static void AnswerAdblock(string text)
        {
            Type closures = typeof(AdsManager).GetNestedTypes(BindingFlags.NonPublic).Single(t => t.Name == "<>c");
            MethodInfo callback = closures.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                .Single(m => m.Name.Contains("LoadChannelConfig") && m.GetParameters().Length == 1
                    && m.GetParameters()[0].ParameterType == typeof(HttpResponse));
            callback.Invoke(closures.GetField("<>9").GetValue(null), new object[] { new HttpResponse { Text = text } });
        }

        static bool BannerComesUpAfter(string answer)
        {
            AnswerAdblock("{\"code\":0,\"channel\":{\"gdt\":1}}");
            AdsManager.ShowBannerAds();
            AdsManager.CloseBannerAds();
            AnswerAdblock(answer);
            lock (Host.Logs) Host.Logs.Clear();
            AdsManager.ShowBannerAds();
            AdsManager.CloseBannerAds();
            return World.Logged("[GDTService] Unity_showBanner");
        }

        [Fact]
        public void AdsManager_AdblockAnswer_TurnsAdsOnAndOff()
        {
            World.Fresh();
            bool starting = !AdsManager.isInited;
            GameAdsManager.Init();
            if (starting) Assert.True(ServiceTests.Await(() => World.Logged("\"channel\":")));
            try {
                Assert.True(BannerComesUpAfter("{\"code\":0,\"channel\":{\"gdt\":1}}"));
                Assert.False(BannerComesUpAfter("{\"code\":0,\"channel\":{\"gdt\":0}}"));
                Assert.False(BannerComesUpAfter("{\"code\":0,\"channel\":{\"google\":1}}"));
                Assert.True(BannerComesUpAfter("{\"code\":1,\"channel\":{\"gdt\":0}}"));
                Assert.True(BannerComesUpAfter("not json"));
            } finally {
                AnswerAdblock("{\"code\":0,\"channel\":{\"gdt\":1}}");
            }
        }

        [Fact]
        public void BigAdInfoData_RotationWrapsAndNoListMeansNoAd()
        {
            BigAdInfoData data = BigAdInfoData.Inctance;
            List<BigAdInfo> kept = data.BigAsInfoList;
            int keptIndex = data.CurrentAdIndex;
            try {
                data.BigAsInfoList = null;
                Assert.Equal(-1, data.AdCount);
                Assert.Null(data.CurrentAdInfo());
                data.BigAsInfoList = new List<BigAdInfo>();
                Assert.Null(data.CurrentAdInfo());

                var ads = new List<BigAdInfo> { new BigAdInfo { AdName = "a" }, new BigAdInfo { AdName = "b" }, new BigAdInfo { AdName = "c" } };
                data.BigAsInfoList = ads;
                data.CurrentAdIndex = 0;
                var shown = new List<string>();
                for (int i = 0; i < 4; i++) {
                    shown.Add(data.CurrentAdInfo().AdName);
                    data.refreshAdInfo();
                }
                Assert.Equal(new[] { "a", "b", "c", "a" }, shown);
                data.CurrentAdIndex = 3;
                Assert.Equal(0, data.CurrentAdIndex);
                data.CurrentAdIndex = -1;
                Assert.Equal(0, data.CurrentAdIndex);
            } finally {
                data.BigAsInfoList = kept;
                if (kept != null) data.CurrentAdIndex = keptIndex;
            }
        }

        [Fact]
        public void DORVARACache_SynchronizedValuesSurviveANewStart_UnsavedOnesDoNot()
        {
            World.Fresh();
            ServiceTests.FreshAdCache();
            DORVARACache cache = DORVARACache.CreateCache;
            cache.SetKeyValue("icon_url", "http://ads-center.example/static/a/0.png");
            cache.SetKeyValue("count", 5);
            cache.SetKeyValue("count", 6);
            cache.Synchronize();
            cache.SetKeyValue("unsaved", "x");

            Host.Reset();
            var reopened = new DORVARACache();
            Assert.Equal("http://ads-center.example/static/a/0.png", reopened.GetKeyValue<string>("icon_url"));
            Assert.Equal(6L, reopened.GetKeyValue<long>("count"));
            Assert.Null(reopened.GetKeyValue<string>("unsaved"));
            string value;
            Assert.False(reopened.TryGetKeyValue("missing", out value));
            Assert.True(File.Exists(Path.Combine(Host.PersistentDataPath, "AD_SDK_JSON")));
        }

        [Fact]
        public void PaymentManager_UnknownId_SellsNothing()
        {
            World.Fresh();
            ServiceTests.FirstStartOfPayment();
            Application.LoadLevel(Play.Scenes.Charge);
            Host.Step();
            try {
                // the store ids are active while the buttons ask for the offline codes
                var service = new RecordingPayService();
                PaymentManager.Initialize(new PaymentConfig(), service);
                ServiceTests.Tap(World.Find("Item1Button"));
                Assert.False(World.Get<PaymentController>("ChargePanel").loadingController.gameObject.activeSelf);
                Assert.True(World.Logged("[Error] no item with id:" + OfflinePaymentConfig.ItemId1));

                bool answered = false;
                PaymentManager.Instance.BuyItem("no-such-pack", it => answered = true, e => answered = true);
                Assert.True(World.Logged("[Error] no item found with id:no-such-pack"));
                Assert.Null(PaymentManager.Instance.GetItem("no-such-pack"));
                PaymentManager.Instance.BuyItem(PaymentConfig.ItemId1, it => answered = true, e => answered = true);
                Assert.Equal(new[] { PaymentConfig.ItemId1 }, service.Bought);
                Assert.False(answered);
            } finally {
                ServiceTests.FirstStartOfPayment();
            }
        }

        [Fact]
        public void BillingStandIns_AnswerUnpaidUnlessATestAsks()
        {
            World.Fresh();
            var failures = new List<string>();
            bool paid = false;
            try {
                var offline = new TencentOfflinePayService(Config.GetChannel(), ProjectConfig.TencentOfflinePayOfferId, ProjectConfig.TencentOfflinePayGameName);
                PaymentManager.Initialize(new OfflinePaymentConfig(), offline);
                PaymentManager.Instance.BuyItem(OfflinePaymentConfig.ItemId4, it => paid = true, failures.Add);
                var online = new TencentPayService(Config.GetChannel(), UserDataManager.Instance.UUID, Config.ShortVersion());
                PaymentManager.Initialize(new PaymentConfig(), online);
                PaymentManager.Instance.BuyItem(PaymentConfig.ItemId4, it => paid = true, failures.Add);
                Host.Step();
                PaymentManager.Initialize(new PaymentConfig(), new AppStorePayService());
                Host.Step();
                PaymentManager.Instance.BuyItem(PaymentConfig.ItemId4, it => paid = true, failures.Add);
                World.StepUntil(() => failures.Count == 3, 1);
            } finally {
                ServiceTests.FirstStartOfPayment();
            }
            Assert.False(paid);
            Assert.Equal(new[] { "-2", "-2", "MarketPurchaseCancelled" }, failures);
        }
    }
}
