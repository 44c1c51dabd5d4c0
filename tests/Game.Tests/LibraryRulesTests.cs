// The rules and branches the service jobs rest on: notification delivery, URL escaping, the cipher, a mission
// missing a key, the ad cache on disk and payment with an unknown id.
using System;
using System.Collections.Generic;
using System.IO;
using DORVARA;
using DORVARA.AdSDK;
using DORVARA.Payment;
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
            // The hidden observer is deactivated before it is registered, and the test still
            // expects it to get the notification.
            hidden.gameObject.SetActive(false);
            NotificationCenter center = NotificationCenter.DefaultCenter;
            center.AddObserver(active, "RulesPing");
            // The active observer is registered twice under the same name, yet it is expected to
            // count exactly one ping per post, so a duplicate registration must not cause a
            // duplicate delivery.
            center.AddObserver(active, "RulesPing");
            center.AddObserver(hidden, "RulesPing");
            center.AddObserver(gone, "RulesPing");
            center.AddObserver(other, "RulesPong");
            // Unity's Destroy takes effect at the end of the frame, so the Host.Step below is what
            // removes the object before the post, letting the test check that a destroyed observer
            // is skipped.
            Object.Destroy(gone.gameObject);
            Host.Step();

            center.PostNotification(null, "RulesPing");
            Assert.Equal(1, active.pings);
            Assert.Equal(1, hidden.pings);
            Assert.Equal(0, gone.pings);
            // The other observer listens only for RulesPong and the active one never registered
            // for it, so this sum stays 0 only if a post reaches observers of that one name alone.
            Assert.Equal(0, other.pings + other.pongs + active.pongs);
            // There is no assertion after this post; the test passes only if posting a name that
            // no one observes does not throw.
            center.PostNotification(null, "RulesNobodyListens");
        }

        [Fact]
        public void HttpRequest_FinalUrl_EscapesGetParametersOnly()
        {
            // The expected URL shows the escaping for both keys and values: a space becomes %20
            // rather than +, and &, =, / and + are percent-encoded. The ü is sent as its two UTF-8
            // bytes, %C3%BC.
            var parameters = new Dictionary<string, string> { { "a b", "1 2" }, { "q", "x&y=z/ü+" } };
            // The method is given in lower case, and the query string is still appended.
            var request = new HttpRequest { Url = "http://ads-center.example/x/", Paramters = parameters, Method = "get" };
            Assert.Equal("http://ads-center.example/x/?a%20b=1%202&q=x%26y%3Dz%2F%C3%BC%2B", request.FinalUrl);
            // Under POST the parameters are left out of the URL entirely.
            request.Method = HttpRequest.POST;
            Assert.Equal("http://ads-center.example/x/", request.FinalUrl);
            request.Method = HttpRequest.GET;
            // With no parameters, a GET gives the bare URL without a trailing question mark.
            request.Paramters = null;
            Assert.Equal("http://ads-center.example/x/", request.FinalUrl);
        }

        [Theory]
        [InlineData("YOUR_AD_SDK_ENCRYPT_KEY")]
        [InlineData("")]
        public void Cipher_RoundTripsAndTakesRandomIv_WrongKeyFails(string key)
        {
            string text = "{\"device_id\":\"d\",\"installed_app_ids\":\"a,b\",\"desc\":\"宝石x24\"}";
            // Encrypting the same text twice with the same key gives different output, yet both
            // results decrypt to the text. Non-ASCII characters in the text check that the round
            // trip keeps them.
            string once = DORVARAUtils.EncryptToBase64(text, key), twice = DORVARAUtils.EncryptToBase64(text, key);
            Assert.NotEqual(once, twice);
            Assert.Equal(text, DORVARAUtils.DecryptFromBase64(once, key));
            Assert.Equal(text, DORVARAUtils.DecryptFromBase64(twice, key));
            string wrong;
            // With the wrong key, decryption may throw on bad padding or return garbage; either
            // outcome counts, as long as the result is not the original text.
            try {
                wrong = DORVARAUtils.DecryptFromBase64(once, key + "x");
            } catch (System.Security.Cryptography.CryptographicException) {
                wrong = null;
            }
            Assert.NotEqual(text, wrong);
        }

        [Fact]
        public void AdMission_MissingKeyThrows()
        {
            string json = "{\"app_id\":\"com.example.starhop\",\"app_name\":\"Star Hop\",\"pic_url_prefix\":\"/static/apps/starhop/\","
                + "\"download_url\":\"http://ads-center.example/d.apk\","
                + "\"reward\":{\"desc\":\"Install\",\"silver\":3,\"gold\":1.5,\"additional_data\":{\"k\":\"v\"}}}";
            // MiniJSON turns a JSON object into a Dictionary<string, object>, which AdMission
            // reads. The KeyNotFoundException means the constructor indexes that dictionary
            // directly.
            var data = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
            Assert.Throws<KeyNotFoundException>(() => new AdMission(data, ""));
        }

        [Fact]
        public void DORVARACache_SynchronizedValuesSurviveANewStart_UnsavedOnesDoNot()
        {
            World.Fresh();
            ServiceTests.FreshAdCache();
            // The assertion needs a non-null, empty list when nothing is stored.
            Assert.Empty(new AdPromotionService("", "").FetchAdMissionsFromLocal());
            DORVARACache cache = DORVARACache.CreateCache;
            cache.SetKeyValue("icon_url", "http://ads-center.example/static/a/0.png");
            cache.SetKeyValue("count", 5);
            // The second set overwrites the first, so only 6 should be written.
            cache.SetKeyValue("count", 6);
            cache.Synchronize();
            // This value is set after Synchronize, so it lives only in memory and is lost on the
            // next start.
            cache.SetKeyValue("unsaved", "x");

            Host.Reset();
            var reopened = new DORVARACache();
            Assert.Equal("http://ads-center.example/static/a/0.png", reopened.GetKeyValue<string>("icon_url"));
            // Numbers read back from the file come out as long, so the int 6 is asked for as 6L.
            Assert.Equal(6L, reopened.GetKeyValue<long>("count"));
            Assert.Null(reopened.GetKeyValue<string>("unsaved"));
            string value;
            Assert.False(reopened.TryGetKeyValue("missing", out value));
            Assert.True(File.Exists(Path.Combine(Host.PersistentDataPath, "AD_SDK_JSON")));

            // a file cut off mid-write reads as empty, and the next save writes it whole again
            File.WriteAllText(Path.Combine(Host.PersistentDataPath, "AD_SDK_JSON"), "{\"icon_url\":\"http://ads-cen");
            var cut = new DORVARACache();
            cut.SetKeyValue("count", 7);
            cut.Synchronize();
            // A fresh instance reading 7 shows that Synchronize replaced the cut-off file with
            // valid JSON.
            Assert.Equal(7L, new DORVARACache().GetKeyValue<long>("count"));
        }

        [Fact]
        public void PaymentManager_UnknownId_SellsNothing()
        {
            World.Fresh();
            // This is called again in the finally block, so payment state is reset even if an
            // assertion fails.
            ServiceTests.FirstStartOfPayment();
            Application.LoadLevel(Play.Scenes.Charge);
            // The step lets the loaded Charge scene's objects start before the tap.
            Host.Step();
            try {
                // the store ids are active while the buttons ask for the offline codes
                var service = new RecordingPayService();
                PaymentManager.Initialize(new PaymentConfig(), service);
                ServiceTests.Tap(World.Find("Item1Button"));
                // A failed lookup leaves the loading indicator hidden.
                Assert.False(World.Get<PaymentController>("ChargePanel").loadingController.gameObject.activeSelf);
                Assert.True(World.Logged("[Error] no item with id:" + OfflinePaymentConfig.ItemId1));

                bool answered = false;
                // For an unknown id, neither callback runs and only an error is logged.
                PaymentManager.Instance.BuyItem("no-such-pack", it => answered = true, e => answered = true);
                Assert.True(World.Logged("[Error] no item found with id:no-such-pack"));
                Assert.Null(PaymentManager.Instance.GetItem("no-such-pack"));
                // A known id is passed on to the service. RecordingPayService never calls back, so
                // answered stays false, which also confirms the unknown id above answered nothing.
                PaymentManager.Instance.BuyItem(PaymentConfig.ItemId1, it => answered = true, e => answered = true);
                Assert.Equal(new[] { PaymentConfig.ItemId1 }, service.Bought);
                Assert.False(answered);
            } finally {
                ServiceTests.FirstStartOfPayment();
            }
        }
    }
}
