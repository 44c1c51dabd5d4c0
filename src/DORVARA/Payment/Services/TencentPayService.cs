/*
 * Implements the payment service through another Android Java class, passing the channel, user id
 * and app version given at construction with each purchase. Results come back to a component on a
 * GameObject that survives scene loads, which calls the success or failure callback stored in
 * static fields by the latest BuyItem. On device, Initialize must run before BuyItem, since it
 * loads the Java class.
 */
using System;
using UnityEngine;

namespace DORVARA.Payment.Services
{
    public class TencentPayService : IPaymentService
    {
        /// <summary>
        /// Static so the component can reach it; each BuyItem replaces it, so only the latest
        /// purchase is answered.
        /// </summary>
        private static Action callback = null;

        private TencentPayServiceCommunicateObject co;

        private class TencentPayServiceCommunicateObject: MonoBehaviour 
        {
            private void TencentPaySuccess(string msg) {
                Debug.Log("Pay success.");
                if (TencentPayService.callback != null) {
                    TencentPayService.callback();
                }
            }

            private void TencentPayFail(string errmsg) {
                Debug.LogWarning("purchase fail width code:" + errmsg);
                if (TencentPayService.failCallback != null) {
                    TencentPayService.failCallback(errmsg);
                }
            }
        }

        private static AndroidJavaClass jc;
        private static Action<string> failCallback;

        public TencentPayService(string channel, string uuid, string appVersion)
        {
            Channel = channel;
            UUID = uuid;
            AppVersion = appVersion;
        }

        public string Channel { get; set; }

        public string UUID { get; set; }

        public string AppVersion { get; set; }

        public void BuyItem(Item item, Action<Item> succ, Action<string> fail) {
            if (Application.platform != RuntimePlatform.WindowsEditor) {
                callback = () => { succ(item); };
                failCallback = fail;
                string title;
                // A null or empty Title falls back to a fixed-text name that embeds Amount in both
                // parts around the "*"; Amount 100 puts "100" into each part.
                if (String.IsNullOrEmpty(item.Title)) {
                    title = "宝石x" + item.Amount.ToString() + "套餐*购买" + item.Amount.ToString() + "宝石";
                } else {
                    // name*desription
                    title = item.Title + "*" + item.Title;
                }
                // Every numeric field travels as a string, with Price formatted by ToString in the
                // current culture.
                jc.CallStatic("Unity_tencenterPay", title, item.ItemIntId.ToString(), item.Price.ToString(), item.Amount.ToString(), Channel, UUID, AppVersion);

            } else {
                fail("can not purchase in editor");
            }
        }

        public void Initialize(IItemConfig config) {
            GameObject go = new GameObject("PaymentService<TencentPayService>");
            co = go.AddComponent<TencentPayServiceCommunicateObject>();
            UnityEngine.Object.DontDestroyOnLoad(go);
            if (Application.platform != RuntimePlatform.WindowsEditor) {
                jc = new AndroidJavaClass("com.renlaro.service.TencentUnipayService");
            }
        }
    }
}
