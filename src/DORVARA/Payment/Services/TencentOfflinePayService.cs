/*
 * Implements the payment service by calling a static method of an Android Java class, with results
 * coming back to a Unity component. Initialize creates a GameObject that survives scene loads,
 * adds a component whose two methods receive the success or failure message, and loads the Java
 * class except in the Windows editor. BuyItem stores the success and failure callbacks in static
 * fields and starts the purchase; the component then calls whichever stored callback matches the
 * outcome.
 */
using System;
using UnityEngine;

namespace DORVARA.Payment.Services {
    public class TencentOfflinePayService : IPaymentService
	{
		private string channel;
		private string offerID;
        private string gameId;
        private string gameName;
        /// <summary>
        /// Static so the component, which holds no reference to this service, can reach them; a
        /// newer BuyItem overwrites the callbacks of any earlier one still pending.
        /// </summary>
        private static Action callback;
		private static string company = String.Empty;
        private static AndroidJavaClass jc;
        private static Action<string> failCallback;

        public TencentOfflinePayService(string channel, string offerId, string gameName) {
            this.channel = channel;
            this.offerID = offerId;
            // The game id is taken from the offer id, so both carry the same value.
            this.gameId = offerId;
            this.gameName = gameName;
        }

        private TencentOfflinePayServiceCommunicateObject co;

        private class TencentOfflinePayServiceCommunicateObject : MonoBehaviour {

            private void TencentOfflinePaySuccess(string msg) {
                Debug.Log("Pay success.");
                if (TencentOfflinePayService.callback != null) {
                    TencentOfflinePayService.callback();
                }
            }

            private void TencentOfflinePayFail(string errmsg) {
				Debug.LogWarning("purchase fail width code:" + errmsg);
				if (TencentOfflinePayService.failCallback != null) {
                    TencentOfflinePayService.failCallback(errmsg);
                }
            }
        }

        public void BuyItem(Item item, Action<Item> succ, Action<string> fail) {
            // Only the Windows editor is excluded; every other platform goes to the Java call,
            // which needs Initialize to have created jc.
            if (Application.platform != RuntimePlatform.WindowsEditor) {
				callback = () => { succ(item); };
				failCallback = fail;
                // The second argument prefixes ItemIntId with "00", so 7 becomes "007" and 12
                // becomes "0012"; Price is formatted by ToString in the current culture.
                jc.CallStatic("Unity_tencenterOfflinePay", offerID, "00" + item.ItemIntId.ToString(), channel, gameId, gameName, item.ItemId, item.Title, item.Price.ToString(), item.ItemIntId.ToString());
            } else {
                fail("can not purchase in editor");
            }
        }

        public void Initialize(IItemConfig config) {
            GameObject go = new GameObject("PaymentService<TencentOfflinePayService>");
            co = go.AddComponent<TencentOfflinePayServiceCommunicateObject>();
            UnityEngine.Object.DontDestroyOnLoad(go);
            if (Application.platform != RuntimePlatform.WindowsEditor) {
                jc = new AndroidJavaClass("com.renlaro.service.TencentOfflineUnipayService");
            }
        }

		/// <summary>
		/// Asks the Java class once and caches the answer; an empty answer is asked for again on
		/// the next call, and in the Windows editor the empty string is returned.
		/// </summary>
		public static string PayCompany()
		{
			if (Application.platform != RuntimePlatform.WindowsEditor && company == String.Empty)
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.renlaro.service.TencentOfflineUnipayService");
				company = jc.CallStatic<string>("Unity_tencenterOfflinePayCompany");
			}
			return company;
		}
    }
}
