// Stand-in for the Java class com.renlaro.service.TencentOfflineUnipayService (Tencent offline billing SDK on the phone;
// Android device and billing service not available here). A pay call answers unpaid: TencentOfflinePayFail(code) to
// the TencentOfflinePayService's kept object on the next frame. Only a test's own AnswerPaidForTest(true) makes the
// next pay call answer TencentOfflinePaySuccess.
using UnityEngine;

namespace Android
{
    [JavaClass("com.renlaro.service.TencentOfflineUnipayService")]
    public class TencentOfflineUnipayService
    {
        public const string ObjectName = "PaymentService<TencentOfflinePayService>";
        // result code the billing SDK reports when the user leaves the pay page without paying
        public const string UnpaidCode = "-2";

        static bool answerPaid;

        public static void AnswerPaidForTest(bool paid)
        {
            answerPaid = paid;
        }

        public static void Unity_tencenterOfflinePay(string offerId, string payCode, string channel, string gameId,
            string gameName, string itemId, string title, string price, string itemIntId)
        {
            Debug.Log("[TencentOfflineUnipayService] Unity_tencenterOfflinePay " + offerId + " " + payCode + " " + channel +
                " " + gameId + " " + gameName + " " + itemId + " " + title + " " + price + " " + itemIntId);
            if (answerPaid) {
                answerPaid = false;
                Host.UnitySendMessage(ObjectName, "TencentOfflinePaySuccess", itemId);
            } else {
                Host.UnitySendMessage(ObjectName, "TencentOfflinePayFail", UnpaidCode);
            }
        }

        public static string Unity_tencenterOfflinePayCompany()
        {
            Debug.Log("[TencentOfflineUnipayService] Unity_tencenterOfflinePayCompany -> " + Device.PayCompany);
            return Device.PayCompany;
        }
    }
}
